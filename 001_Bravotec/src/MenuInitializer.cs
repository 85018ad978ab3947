/*
 * Sets up the main menu when its scene starts: it wakes the shared managers, plays the menu song
 * and shows the stored score. If no event data is cached, it asks the server; the answer is
 * decrypted, parsed as JSON, stored in the user manager, and then the event buttons are shown.
 * When the menu scene loads again after a level is left, it reopens level selection, refreshes the
 * map and both scrollable lists, and restores the selected character's name, background and bio.
 */
using UnityEngine;
using UnityEngine.UI;
using Bravotec.Constants;
using Bravotec.Generics;
using Bravotec.Server;
using Bravotec.Encryption;
using System.Collections.Generic;
using System;
using MiniJSON;

public class MenuInitializer : MonoBehaviour {
    public CharacterScrollableList CharacterSLRef;
    public LevelScrollableList LevelSLRef;
    public GameObject TitleScreen;
    public GameObject LevelSelectionScreen;
    public GameObject Locations;
    public UnityEngine.UI.Text TotalScore;
    public GameObject EventButtons;

    /// <summary>
    /// Holds the one pending reply handler; it is subscribed just before each request and removed
    /// when the reply arrives.
    /// </summary>
    private ServerCall.ServerCallWithReturn GetEventFromServer;

	// Use this for initialization
	void Start () {
        AdsManager.GetInstance();
        // We need to change this environment variable so json deserial serializes the objects into arrays properly
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        GeneralGameManager.GetInstance();
        SoundManager.GetInstance().StopAllSounds();
        SoundManager.GetInstance().Play("main-song", true, false);
        TotalScore.text = StoreManager.GetInstance().GAME_SCORE.ToString();

        // Cached event info from an earlier visit skips the server request and shows the buttons
        // at once.
        if (UserPlayerManager.GetInstance().Mini_Game_Event == null)
        {
            AskServerForEvents();
        }
        else
        {
            EventButtons.SetActive(true);
        }
    }

    private void AskServerForEvents()
    {
        GetEventFromServer += OnServerCall;

        WWWForm form = new WWWForm();
        form.AddField(Game.TASK, Game.EVENT_AVAILIBLE);

        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, form, GetEventFromServer);
    }
    /// <summary>
    /// Runs once per request; an Error answer asks again a second later, so a server that keeps
    /// failing is asked once a second while the menu is open.
    /// </summary>
    private void OnServerCall(ServerMesagge msg, string text)
    {
        // Unsubscribing first means each retry from AskServerForEvents adds exactly one handler
        // again instead of stacking them.
        GetEventFromServer -= OnServerCall;

        switch (msg)
        {
            case ServerMesagge.Complete:
                Encryption e = new Encryption();
                string txtTest;
                // The server text is decrypted with the project key before parsing; txtTest
                // receives the plain JSON.
                e.Decrypt(text, Game.BravotecProjectSC, out txtTest);

                Debug.Log(txtTest);

                // The top-level JSON value is cast to a dictionary; a null result leaves the
                // buttons hidden and stores nothing.
                Dictionary<string, object> eventInfo = (Dictionary<string, object>)MiniJSON.Json.Deserialize(txtTest);

                if (eventInfo != null)
                {
                    EventButtons.SetActive(true);
                    
                    UserPlayerManager.GetInstance().SetMiniGameEventInfo(eventInfo);
                }
                break;
            case ServerMesagge.Error:
                // The retry is found by its method name string, so renaming AskServerForEvents
                // must also update this text.
                Invoke("AskServerForEvents", 1f);
                break;
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // Only scene 0 with ExitLevel set means a return from a level; clearing the flag keeps
        // this from running again on the next load.
        if (level == 0 && LevelGameManager.GetInstance().ExitLevel)
        {
            LevelGameManager.GetInstance().ExitLevel = false;
            LevelSelectionScreen.SetActive(true);
            TitleScreen.SetActive(false);
            LevelSLRef.PopulateScrollableList();


            // The map objects are handed to the manager before UpdateScenesAtMap runs.
            LevelGameManager.GetInstance().Locations = Locations;
            LevelGameManager.GetInstance().UpdateScenesAtMap();

            CharacterSLRef.PopulateScrollableList();
            CharacterSLRef.AboutCharacterNameText.text = LevelGameManager.GetInstance().CharacterSelected;
            // Picks the background sprite whose name matches the selected character; if none
            // matches, the sprite is left unchanged.
            for (int i = 0; i < CharacterSLRef.AboutCharacterBackgrounds.Length; i++)
            {
                if (CharacterSLRef.AboutCharacterBackgrounds[i].name == LevelGameManager.GetInstance().CharacterSelected)
                {
                    CharacterSLRef.AboutCharacterBackgroundImage.sprite = CharacterSLRef.AboutCharacterBackgrounds[i];
                    break;
                }
            }
            CharacterSLRef.AboutCharacterBIOText.text = LanguageManager.GetInstance().GetText(LevelGameManager.GetInstance().CharacterSelected);
        }
    }
  
}
