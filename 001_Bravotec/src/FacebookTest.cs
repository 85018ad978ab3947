using UnityEngine;

public class FacebookTest : MonoBehaviour {

    /// <summary>
    /// This methods initializes event needed to connect and post while a person is in/
    /// </summary>
    public void FacebookBrag()
    {

        if (!FB.IsLoggedIn)
        {
            FacebookManager.GetInstance().FacebookLogIn();
        }

        // Checked again rather than using else; if the login attempt has not completed yet,
        // nothing is posted.
        if(FB.IsLoggedIn)
        {
            FacebookManager.GetInstance().EventBrag();
        }

    }
}
