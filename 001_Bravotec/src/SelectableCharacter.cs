/*
 * Handles a click on a character. A locked non-premium character ignores it, and a locked premium
 * one opens the buy popup. An unlocked character becomes LevelGameManager's selected character,
 * plays its scream sounds and switches to the about screen.
 */
using UnityEngine;
using UnityEngine.UI;
using static Bravotec.Generics.GeneralData;

public class SelectableCharacter : MonoBehaviour {

	public string CharacterName;
	public bool isLock;
	public bool isPremium;
	public Text CharacterNameText;
	public Image Flag;
	public GameObject Skull;
	public Image Character;
	public Image Lock;
	public GameObject AboutCharacterScreen;
	public Image AboutCharacterBackground;
	public Sprite AboutCharacterSprite;
	public Text AboutCharacterName;
	public Text AboutCharacterBIO;
	public GameObject CharacterSelectionScreen;
	public BuyCharacterPopUp BuyCharacterPopUpRef;
	
	public void OnClick()
	{
		if(isLock && !isPremium)
		{
			return;
		}
		
		if(isLock && isPremium)
		{
			BuyCharacterPopUpRef.OpenCharacterPopup(CharacterName);
			return;
		}


		LevelGameManager.GetInstance().CharacterSelected = CharacterName;
		
        // The lookup uses the name just stored and casts the entry's unlockedObject to UCharacter;
        // every sound typed "Scream" is played.
        foreach (GSSound sc in ((UCharacter)LevelGameManager.GetInstance().dicAllObjects[LevelGameManager.GetInstance().CharacterSelected].unlockedObject).sounds)
        {
            if (sc._type == "Scream")
            {
                SoundManager.GetInstance().Play(sc._name);
            }
        }

        AboutCharacterBackground.sprite = AboutCharacterSprite;
        AboutCharacterName.text = CharacterName;
        AboutCharacterBIO.text = LanguageManager.GetInstance().GetText(CharacterName);
		AboutCharacterScreen.SetActive(true);
		CharacterSelectionScreen.SetActive(false);

		// This runs after CharacterSelected is set, so it sees the new choice.
		LevelGameManager.GetInstance().UpdateScenesAtMap();
		

	}
}
