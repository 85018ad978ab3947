using UnityEngine;
using UnityEngine.UI;

public class BuyCharacterPopUp : MonoBehaviour 
{

	private string CharacterToBuy;									// string to store the character we're trying to buy

	public Sprite[] CharactersSprites;								// Array with all the characters sprites for populating the list
	public Text TextCharacterName;									//text referenece  to update with the character name
	public Text TextPrice;										    // text referecnce to update with character's price

	public Image CharacterImage;									// image reference to update with the character image
	public Text[] CharacterBuyDescription;                          // variable to quit or diplay hte texts that should appear within the description for each characte

    public void OpenCharacterPopup(string CharacterName)
    {

		CharacterToBuy = CharacterName;								// initialize string to keep track of the character the player wants to buy and to pass as argument when the player is purshasing a character 
		StoreManager.GetInstance ().StablishConnetcionToServer (CharacterName, false);

		// The character name doubles as the store item id, so the two must match.
		PurchasableItem item = Unibiller.GetPurchasableItemById(CharacterToBuy);

		TextCharacterName.text = CharacterName;						// set text to display on the pop up screen with the character name
		TextPrice.text = item.localizedPriceString;					// display the price for the character in this text area

		foreach (Sprite sprt in CharactersSprites) 					// loop in the characters sprites array to find the one that needs to be displayed on the pop up screen
		{
			// Exact name match; if no sprite matches, the previously shown image stays.
			if (string.Compare (sprt.name, CharacterName) == 0) 	
				CharacterImage.sprite = sprt;						// update the image sprite on the pop up screen
		}

		foreach (Text text in CharacterBuyDescription) 
		{
			// Descriptions are found by name, e.g. "GIO" shows "GIOtxt"; every other text is
			// hidden.
			if (string.Compare (text.name, CharacterName + "txt") == 0) 	// compare the names of both objects
			{
				text.gameObject.SetActive (true);						// activate all the texts for the right character
				text.enabled = true;

			}

			else															// Deactivate the rest of them
			{

				text.enabled = false;
				text.gameObject.SetActive (false);

			}
		}

        // A y of 0 shows the panel and -2109 parks it off screen; both offsets must stay in sync.
        gameObject.transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);	// move the panel into view
    }

    public void OnCharacterBuy()
    {
        // If the store is not ready, the tap does nothing and the panel stays open.
        if (Unibiller.Initialised && StoreManager.GetInstance().isUnibillReady)					// check if unibiller is initialized and unibiller is ready to purchase
        {
			// Set before the purchase starts, so it is already in place whatever the purchase
			// triggers.
			StoreManager.GetInstance ().isCharacter = true;											//make teh stuff to know this is character and not coins 
			Unibiller.initiatePurchase(CharacterToBuy, string.Empty);								// make the purchase with the correct character to buy
			gameObject.transform.localPosition = new Vector3(transform.localPosition.x, -2109, 0);	// move the panel out of the way
        }
    }

    public void MoveCharacterPopUp()
    {
        gameObject.transform.localPosition = new Vector3(transform.localPosition.x, -2109, 0);
    }
}
