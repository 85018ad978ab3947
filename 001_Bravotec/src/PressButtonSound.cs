/*
 * Plays the button_location sound through SoundManager when press is called.
 */
using UnityEngine;

public class PressButtonSound : MonoBehaviour {

    public void press()
    {
        SoundManager.GetInstance().Play("button_location", false, false);
    }

}
