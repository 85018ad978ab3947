using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Builds one selectable entry per known character, with premium entries hidden, and switches
/// between the normal and premium sets.
/// </summary>
public class CharacterScrollableList : MonoBehaviour 
{

	//There should be 2 arrays with sprites to poplate the list of selectable characters
	public Sprite[] SelectableCharacters;						// character sprite, placeholder to fill list

	public Sprite[] Flags;										// To Keep track of the Flags to add to the characters on the screen

	public Sprite[] AboutCharacterBackgrounds;					// Array of sprites to show a background related to te characte as we show his about character screen with the description

	public GameObject SelectableCharacterPrefab;				// Character don't have sprtes anymore because diferente players need diferente colors on the list, so
																// the prefab need to be updated to have those images
	public GameObject ParentObject;								// Scrollable List is a gameobject with a horizontal or vertical layoutgroup as a component, everytink with the scrollable property should have
																//	a parent, so the paden should have this component assigned to parent all the selectable characters in case we need them

	private List<GameObject> Characters;						// we will store karacter in this list so we can handle them at any moment (populating I mean)
	public List<GameObject> PremiumCharacters;					// This list will store the 2 special characters for the vip mode

	public GameObject AboutCharacterScreen;                     // To be able to access the reference to activate the about character screen for each character

    public Image AboutCharacterBackgroundImage;					// To be ble to update the "about character screen"
    public Text AboutCharacterNameText;							// To update the character name on the about character screen
    public Text AboutCharacterBIOText;							// To set teh biography text on the en about character screen

	public GameObject Locations;								// need it only for fill the list in locations map

    public Scrollbar scrollbarRef;								//Reference to scroller to scroll the list of characters

	private bool Premium = false;								// boolean to keep track of the state of the list with the premium character listed or not

	public BuyCharacterPopUp BuyCharacterPopUpRef;				// Reference to the buy character pop up

	public Text PremiumButtonText;                              // UI Text script to asign translated car descriptioon to

	/// <summary>
	///  Methos to update our list with a regular amount of select characters
	/// 	This method is called from the _sceneManager 'START' enter event to auto fill the list when we enter the scene
	/// </summary>
    public void PopulateScrollableList()
    {

        // Only logs the store's non-consumable names; the list does not use them.
        PurchasableItem[] items = Unibiller.AllNonConsumablePurchasableItems;

        foreach (PurchasableItem item in items)
        {
            Debug.Log(item.name);
        }
        
		// Entries are created only on the first call; later calls just refresh lock and premium
		// state, so names added to the dictionary afterwards are never listed.
		if (Characters == null)							// if chracters list is not instanciated
        {									// then do it
			Characters = new List<GameObject>();		

			// The Locations reference is handed over only on the first population.
			LevelGameManager.GetInstance ().Locations = Locations;			//Pass reference to Location map

            for (int i = 0; i < LevelGameManager.GetInstance().AllCharactersNames.Length;i++)							// instead of hardcoded list, lets iterate on the array of Characters clients that we create on level game manager
            {

                // Names missing from the dictionary are skipped, so Characters can end up shorter
                // than AllCharactersNames.
                if (LevelGameManager.GetInstance().dicAllObjects.ContainsKey(LevelGameManager.GetInstance().AllCharactersNames[i]))			//This method checks if the dictionary contains the key "CharacterName"
				{
					UCharacter character = (UCharacter)LevelGameManager.GetInstance().dicAllObjects[LevelGameManager.GetInstance().AllCharactersNames[i]].unlockedObject;		// we need to pass an unlocket character to update the info about the character in the list

					GameObject prefab = Instantiate(SelectableCharacterPrefab);								// Instantiate a character prefab to fill the list
					prefab.name = character.characterName;																// assign the right name

					// SetParent keeps world position by default, which can change the scale, hence
					// the reset to 1.
					prefab.transform.SetParent(ParentObject.transform);													// need to asign parent becase was instanciated via script
					prefab.transform.localScale = new Vector3(1, 1, 1);													// scale the object to fit the layout propertly

					InitializeSelectable(prefab.GetComponent<SelectableCharacter>(), character.IS_LOCKED, character.isPremium);	// Method that iz used to fill the character references that we need
																																// like the ones to show about screen

					Debug.Log(character.characterName + " Instantiate");
					Characters.Add(prefab);				// add the freshly prefab created to the list

					if(character.isPremium)
					{
						// PremiumCharacters is only appended to and never cleared here.
						PremiumCharacters.Add(prefab);	// Populate the premium chracters list as well
						// Premium entries start hidden; ShowPremiumCharacters swaps the two sets.
						prefab.SetActive(false);
					}			
				}
				else
				{
					Debug.Log ("Tester: Character does not exist on the dictionary!");
				}
            }

        }
        else                                                                // else, just update the components' references and values
        {
			foreach (GameObject prefab in Characters)
            {

                if(LevelGameManager.GetInstance().dicAllObjects.ContainsKey(prefab.name))
                {

					UCharacter character = (UCharacter)LevelGameManager.GetInstance().dicAllObjects[prefab.name].unlockedObject;

					InitializeSelectable(prefab.GetComponent<SelectableCharacter>(), character.IS_LOCKED, character.isPremium);
                }
            }

        }
    }

	public void ShowPremiumCharacters()
	{

		if (!Premium) 
		{

			for (int i = 0; i < Characters.Count; i++) 
			{
				if (LevelGameManager.GetInstance ().dicAllObjects.ContainsKey (Characters [i].name)) 
				{

					UCharacter character = (UCharacter)LevelGameManager.GetInstance ().dicAllObjects [Characters [i].name].unlockedObject;
					if (character.isPremium) 
					{
						Characters [i].SetActive (true);
					} 
					else 
					{
						Characters [i].SetActive (false);
					}			
				}
			}
				
			// The button shows the set it will switch to, not the current one.
			PremiumButtonText.text = LanguageManager.GetInstance().GetText ("NORMAL_CHARACTERS");
			Premium = true;

		}
		else
		{
			
			for (int i = 0; i < Characters.Count; i++) {
				if (LevelGameManager.GetInstance ().dicAllObjects.ContainsKey (Characters [i].name)) {
					
					UCharacter character = (UCharacter)LevelGameManager.GetInstance ().dicAllObjects [Characters [i].name].unlockedObject;
					if (character.isPremium) {
						Characters [i].SetActive (false);
					
					} else {
						Characters [i].SetActive (true);
					}			
				}
			}

			PremiumButtonText.text = LanguageManager.GetInstance().GetText ("SPECIAL_CHARACTERS");
			Premium = false;
		}
	}

	private void InitializeSelectable(SelectableCharacter character, bool isLocked = true, bool isPremium = false)
	{
		//Initialize the valuables to the Scrollable list 
		character.isLock = isLocked;
		character.isPremium = isPremium;
		character.AboutCharacterScreen = AboutCharacterScreen;													// Add reference to activate the about character screen

		character.AboutCharacterBackground = AboutCharacterBackgroundImage;										// Do the same binding for the background of the about character screen
		
		character.AboutCharacterBIO = AboutCharacterBIOText;													// Bind the biography text with the selectable character

		character.AboutCharacterName = AboutCharacterNameText;													// Binding for the UI text illayer

		character.AboutCharacterBIO = AboutCharacterBIOText;

		// Requires this object to have a parent.
		character.CharacterSelectionScreen = this.gameObject.transform.parent.gameObject;						// parent of the object

		// A chained assignment: the object name sets both CharacterName and the visible label.
		character.CharacterNameText.text = character.CharacterName = character.gameObject.name;				//dont forget to add the character name txt


		if (isLocked)
		{
			for(int y = 0;y < SelectableCharacters.Length;y++)
			{
				if(!isPremium)
				{
					character.Lock.enabled = true;
				}
			}
		}	
			
		if (!isLocked)
		{
			character.Lock.enabled = false;
			character.Character.color = new Color(1, 1, 1);
			for(int y = 0;y < SelectableCharacters.Length;y++)
			{
				if(SelectableCharacters[y].name == character.CharacterName)
				{
					character.Character.sprite = SelectableCharacters[y];
					break;
				}
				else
				{
					character.Lock.enabled = false;
				}
					
			}
		}


		// Only locked premium entries get the buy popup reference and a greyed sprite.
		if (isLocked && isPremium) 
		{
			character.BuyCharacterPopUpRef = this.BuyCharacterPopUpRef;					// Reference to BuyPopUp 

			for(int y = 0;y < SelectableCharacters.Length;y++)
			{
				if(SelectableCharacters[y].name == character.CharacterName)
				{
					character.Character.sprite = SelectableCharacters[y];				///Update the object with the script to desctivate its images
					
					// Toma cualquier color gri 0.3 0.3 0.3
					character.Character.color = new Color(0.3f,0.3f,0.3f);
					break;
				}
			}
		}


		// Country must equal a Flags sprite name exactly, e.g. "IvoryCoast"; SNYDER and LOKO show
		// the skull instead.
		string Country = "";
		if (character.CharacterName == "DANTE") 
			Country = "Mexico";
		
		else if (character.CharacterName == "GIO")				
			Country = "Mexico";
		
		else if (character.CharacterName == "PAUL")				
			Country = "England";
		
		else if (character.CharacterName == "JUNIOR")
			Country= "Brasil";
		
		else if (character.CharacterName == "LEON")
			Country = "Espana";
		
		else if (character.CharacterName == "SARAH")
			Country = "Colombia";
		
		else if (character.CharacterName == "GRANT")
			Country = "USA";
		
		else if (character.CharacterName == "KENJI")
			Country = "Japon";
		
		else if(character.CharacterName == "SNYDER")
		{
			//There is no Flag, use the Skull
			character.Skull.SetActive(true);
			character.Flag.gameObject.SetActive(false);			
		}
		
		else if(character.CharacterName == "LOKO")
		{
			//There is no Flag, use the Skull
			character.Skull.SetActive(true);
			character.Flag.gameObject.SetActive(false);			
		}
		
		else if(character.CharacterName == "DADA")
			Country = "IvoryCoast";
		

		for(int y = 0;y < Flags.Length;y++)
		{
			if(Flags[y].name == Country)
			{
				character.Flag.sprite = Flags[y];

				// A matching flag turns the skull off and the flag on, so a refreshed entry shows
				// the flag.
				if(character.Skull.activeInHierarchy)
				{
					character.Skull.SetActive(false);
				}

				if(!character.Flag.gameObject.activeInHierarchy)
				{
					character.Flag.gameObject.SetActive(true);
				}

				break;
			}
		}


		
		// The about-screen background is matched by character name; if none matches, the previous
		// sprite is kept.
		for(int y = 0;y < AboutCharacterBackgrounds.Length;y++)
		{
			if(AboutCharacterBackgrounds[y].name == character.CharacterName)
			{
				character.AboutCharacterSprite = AboutCharacterBackgrounds[y];
				break;
			}
				
		}
	}

	/// <summary>
	/// ///// METHOD to move the scroller but making sure not to overscrolling it and showing errors
	/// </summary>
	/// <param name="direction">If set to <c>true</c> direction.</param>
    public void MoveScrollRect(bool direction)
    {
        // True scrolls toward value 1, false toward 0.
        if (direction)
        {
            if (scrollbarRef.value < 1)
            {
                // Steps by 0.1; the Scrollbar clamps its value to 0-1, so 0.95 ends at 1 rather
                // than 1.05.
                scrollbarRef.value += 0.1f;
            }
        }
        else
        {
            if (scrollbarRef.value > 0.0f)
            {
                scrollbarRef.value -= 0.1f;
            }
        }
    }
}
