/*
 * Localizes a UI Text at Start: it fetches the string for TextID from LanguageManager and writes
 * it into the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLanguageSetter : MonoBehaviour {

    //ID used to find the text to set to the text component
    [Tooltip("ID used to find the text to set to the text component ID used to find the text to set to the text component assigned")]
	public string TextID = string.Empty;
	
	void Start () 
    {
        // An empty ID or a missing Text component is only logged as an error, and the text stays
        // unchanged.
        if (TextID == string.Empty)
        {
            Debug.LogError("Remi: The object " + this.name + " textID has not been set");
        }
        else
        {
            Text t = gameObject.GetComponent<Text>();
            
            if (t)
            {
                t.text = LanguageManager.GetInstance().GetText(TextID);
            }
            else
            {
                Debug.LogError("Remi: The object " + this.name + " has no text component attached");
            }
        }
    }

	
}
