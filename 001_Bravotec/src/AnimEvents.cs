using UnityEngine;

// Simple class to send an event when a (title) animation has finished.

public class AnimEvents : MonoBehaviour {

	public TireWin winParent;					// var to store a reference to win screen

	/// <summary>
	/// The name must match the function named in the animation event, or the event never fires.
	/// </summary>
	public void AnimationEnd(){					// this function is called by animation as event
		winParent.EndAnimation();				// then call method on win screen
	}
}
