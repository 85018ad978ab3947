/*
 * Runs the mini game's title menu. Buttons swap which screen object is active, while login,
 * registration and the leaderboard each post a WWWForm through ServerCall, with user fields
 * DES-encrypted under Game.BravotecProjectSC. Each request adds its handler to serverCall just
 * before sending, and the handler removes itself when the reply arrives. A handler decrypts the
 * reply and compares it with result constants from Game. Registration takes two round trips, email
 * validation and then registration, and a successful login or registration stores the credentials
 * and changes to RestScene with CoreMiniGame as UNITY_SCENE.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Bravotec.Server;
using Bravotec.Constants;
using Bravotec.Encryption;
using System.Collections.Generic;
using MiniJSON;

public class MiniGameTitleScreenUI : MonoBehaviour {

	public GameObject TitleScreen;
	public GameObject AboutEventScreen;
	public Text TitleEventText;
	public Text DescriptionEventText;
	
	public GameObject EventRegisterScreen;
	
	public GameObject LeaderboardScreen;
	
	public GameObject LogInScreen;
	public InputField RegisterUserName;
	public InputField RegisterEmail;
	public InputField RegisterPassword;
	public InputField RegisterPasswordConfirmation;
	public InputField LogInUserName;
	public InputField LogInPassword;
	
	public GameObject GenericPopUp;
	public Text GenericPopUpText;

    /// <summary>
    /// Delegate passed to ServerCall; it holds whichever response handlers are waiting for a reply.
    /// </summary>
    private ServerCall.ServerCallWithReturn serverCall;

    /// <summary>
    /// Display rows filled by index from the leaderboard reply; there must be at least as many as
    /// the entries the server returns.
    /// </summary>
    public List<RankingObject> RankingObjects;
	
	private Encryption cryp = new Encryption();
	
	public void OpenAboutEvent()
	{
        SoundManager.GetInstance().Play("button_location");
		TitleEventText.text = UserPlayerManager.GetInstance().Mini_Game_Event.Title;
		DescriptionEventText.text = UserPlayerManager.GetInstance().Mini_Game_Event.Desc;
		TitleScreen.SetActive(false);
		AboutEventScreen.SetActive(true);
	}
	
	public void OpenEventLogIn()
	{
        // A stored username skips the login form and goes straight to the scene change.
        if (UserPlayerManager.GetInstance().USERNAME != string.Empty)
        {
            GeneralGameManager.GetInstance().UNITY_SCENE = "CoreMiniGame";
            GeneralGameManager.GetInstance().ChangeToUnityScene("RestScene");
			
            return;
        }
		
		SoundManager.GetInstance().Play("button_location");
        LogInScreen.SetActive(true);
		AboutEventScreen.SetActive(false);
		TitleScreen.SetActive(false);
	}
	
	public void OpenEventRegister()
	{
		SoundManager.GetInstance().Play("button_location");
		EventRegisterScreen.SetActive(true);
		AboutEventScreen.SetActive(false);
	}
	
	public void GoToTitleScreen()
	{
		SoundManager.GetInstance().Play("button_location");
		// Hides every sub-screen that may be open, whichever one the back button came from, before
		// showing the title screen.
		if(AboutEventScreen.activeInHierarchy)
		{
			AboutEventScreen.SetActive(false);
		}
		
		if(EventRegisterScreen.activeInHierarchy)
		{
			EventRegisterScreen.SetActive(false);
		}
		
		if(LeaderboardScreen.activeInHierarchy)
		{
			LeaderboardScreen.SetActive(false);
		}
		
		if(LogInScreen.activeInHierarchy)
		{
			LogInScreen.SetActive(false);
		}

		TitleScreen.SetActive(true);
	}

	/// <summary>
	/// TextKey is a LanguageManager key, so the popup shows localized text.
	/// </summary>
	public void OpenGenericPopUp(string TextKey)
	{
		GenericPopUpText.text = LanguageManager.GetInstance().GetText(TextKey);
		GenericPopUp.SetActive(true);
	}
	
	public void CloseGenericPopUp()
	{
		GenericPopUp.SetActive(false);
	}

    public void LogIn()
	{
		// Empty fields are rejected locally, without a server call.
		if(LogInUserName.text==string.Empty || LogInPassword.text == string.Empty)
		{
			OpenGenericPopUp("EMPTY_FIELDS_ALERT");
			return;
		}
		
        // The handler is subscribed before sending so the reply finds it; OnLogIn unsubscribes
        // itself first.
        serverCall += OnLogIn;
        WWWForm _form = new WWWForm();
        _form.AddField(Game.TASK, Game.LOGIN);
        _form.AddField(Game.USER_NAME, cryp.DESEncrypt(LogInUserName.text, Game.BravotecProjectSC));
        _form.AddField(Game.PASSWORD, cryp.DESEncrypt(LogInPassword.text, Game.BravotecProjectSC));
        
        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, _form, serverCall);
    }

    void OnLogIn(ServerMesagge msg, string text)
    {
        // Removing the handler before acting keeps later replies to other requests from running it
        // again.
        serverCall -= OnLogIn;

        switch (msg)
        {
            case ServerMesagge.Complete:
				string result = string.Empty;
                cryp.Decrypt(text, Game.BravotecProjectSC, out result);
				
				// A reply that decrypts to neither SUCCESS nor FAIL leaves the screen unchanged.
				if(string.Compare(result, Game.SUCCESS)==0)
				{
                    UserPlayerManager.GetInstance().USERNAME = LogInUserName.text;
                    UserPlayerManager.GetInstance().PASSWORD = LogInPassword.text;
                    GeneralGameManager.GetInstance().UNITY_SCENE = "CoreMiniGame";
                    GeneralGameManager.GetInstance().ChangeToUnityScene("RestScene");
					// The fields are cleared only after their values have been copied into
					// UserPlayerManager.
					LogInPassword.text = string.Empty;
					LogInUserName.text = string.Empty;
				}
				else if(string.Compare(result, Game.FAIL)==0)
				{
					OpenGenericPopUp("USER_INCORRECT_ALERT");
				}
				
                break;

            case ServerMesagge.Error:
                OpenGenericPopUp("CONNECTION_ERROR_ALERT");
                break;
        }
    }

    public void Register()
	{
		// All four fields must be non-empty, and the password must match its confirmation, before
		// the email is checked on the server.
		if(RegisterUserName.text == string.Empty || RegisterEmail.text == string.Empty || RegisterPassword.text == string.Empty || RegisterPasswordConfirmation.text == string.Empty)
		{
			OpenGenericPopUp("EMPTY_FIELDS_ALERT");
			return;
		}
		
		if(RegisterPassword.text != RegisterPasswordConfirmation.text)
		{
			OpenGenericPopUp("PASSWORD_MISMATCH_ALERT");
			return;
		}
		
		serverCall += OnValidateEmail;
        WWWForm _form = new WWWForm();
        _form.AddField(Game.TASK, Game.VALIDATE_EMAIL);
        _form.AddField(Game.EMAIL, cryp.DESEncrypt(RegisterEmail.text, Game.BravotecProjectSC));
        
        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, _form, serverCall);
    }
	
	void OnValidateEmail(ServerMesagge msg, string text)
	{
		serverCall -= OnValidateEmail;
		
		switch(msg)
		{
			case ServerMesagge.Complete:
			string result = string.Empty;
			cryp.Decrypt(text, Game.BravotecProjectSC, out result);
			
			// Only a validated email leads to the second request; FAIL shows the invalid-email
			// popup instead.
			if(string.Compare(result, Game.SUCCESS)==0)
			{
				SentInfoToRegister();
			}
			else if(string.Compare(result, Game.FAIL)==0)
			{
				OpenGenericPopUp("INVALID_EMAIL_ALERT");
				return;
			}
			break;

			case ServerMesagge.Error:
			OpenGenericPopUp("CONNECTION_ERROR_ALERT");
			break;
		}
	}
	
	void SentInfoToRegister()
	{
		serverCall += OnRegister;
        WWWForm _form = new WWWForm();
        _form.AddField(Game.TASK, Game.REGISTER);
        // The identifier from UserPlayerManager is sent as-is, unlike the encrypted fields.
        _form.AddField(Game.USER_ID, UserPlayerManager.mIDIdentifier);
        _form.AddField(Game.USER_NAME, cryp.DESEncrypt(RegisterUserName.text, Game.BravotecProjectSC));
        _form.AddField(Game.EMAIL, cryp.DESEncrypt(RegisterEmail.text, Game.BravotecProjectSC));
        _form.AddField(Game.PASSWORD, cryp.DESEncrypt(RegisterPassword.text, Game.BravotecProjectSC));
        
        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, _form, serverCall);
    }

    void OnRegister(ServerMesagge msg, string text)
    {
        serverCall -= OnRegister;

        switch (msg)
        {
            case ServerMesagge.Complete:
				string result = string.Empty;
                cryp.Decrypt(text, Game.BravotecProjectSC, out result);
				
				// Only SUCCESS stores the new account and changes scene. Each duplicate result
				// gets its own popup, and any other reply is ignored.
				if(string.Compare(result, Game.SUCCESS)==0)
				{
					UserPlayerManager.GetInstance().USERNAME = RegisterUserName.text;
					UserPlayerManager.GetInstance().PASSWORD = RegisterPassword.text;
					UserPlayerManager.GetInstance().EMAIL = RegisterEmail.text;
					GeneralGameManager.GetInstance().UNITY_SCENE = "CoreMiniGame";
                    GeneralGameManager.GetInstance().ChangeToUnityScene("RestScene");
					RegisterEmail.text = string.Empty;
					RegisterPassword.text = string.Empty;
					RegisterPasswordConfirmation.text = string.Empty;
					RegisterUserName.text = string.Empty;
				}
				else if(string.Compare(result, Game.USER_ALREADY_EXIST) == 0)
				{
					OpenGenericPopUp("USER_ALREADY_EXIST_ALERT");
				}
				else if(string.Compare(result, Game.EMAIL_ALREADY_EXIST) == 0)
				{
					OpenGenericPopUp("EMAIL_ALREADY_EXIST");
				}
				
                break;

            case ServerMesagge.Error:
                OpenGenericPopUp("CONNECTION_ERROR_ALERT");
                break;
        }

    }

    public void OpenLeaderBoards()
    {
		// The request goes out before the screen opens, so rows appear only when the reply
		// arrives.
		GetLeaderboards();
		SoundManager.GetInstance().Play("button_location");
		TitleScreen.SetActive(false);
		LeaderboardScreen.SetActive(true);        
    }
	
	void GetLeaderboards()
    {
        serverCall += OnGetLeaderboards;
        WWWForm _form = new WWWForm();
        _form.AddField(Game.TASK, Game.SHOW_SCORES);
        _form.AddField(Game.USER_NAME, cryp.DESEncrypt(UserPlayerManager.GetInstance().USERNAME, Game.BravotecProjectSC));
        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, _form, serverCall);
    }

    void OnGetLeaderboards(ServerMesagge msg, string text)
    {
        serverCall -= OnGetLeaderboards;

        switch (msg)
        {
            case ServerMesagge.Complete:
                string result = String.Empty;
                cryp.Decrypt(text, Game.BravotecProjectSC, out result);

                // Expects a JSON array of objects with Rank, UserName and EventScore keys; entry i
                // fills RankingObjects[i].
                List<object> Usernames_List = Json.Deserialize(result) as List<object>;

                for (int rankingInList = 0; rankingInList < Usernames_List.Count; rankingInList++)
                {

                    Dictionary<string, object> dataList = Usernames_List[rankingInList] as Dictionary<string, object>;

                    // An entry with a null UserName leaves its row untouched.
                    if (dataList["UserName"] != null)
                    {
                        RankingObjects[rankingInList].InitializeRanking(Convert.ToString(dataList["Rank"]), Convert.ToString(dataList["UserName"]), Convert.ToString(dataList["EventScore"]));
                        RankingObjects[rankingInList].gameObject.SetActive(true);
                    }
                   
                }

                break;

            case ServerMesagge.Error:
                OpenGenericPopUp("CONNECTION_ERROR_ALERT");
                break;

        }
    }

}
