/*
 * Opens and closes a menu bar by firing Animator triggers only while layer 0 sits in an idle
 * state, keeping the label and a close overlay matched to that state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenubarAnimations : MonoBehaviour {

    public Animator anim;
    public Text Menutxt;

    public GameObject CloseOverlay;

	// Use this for initialization
	void Start () {
        CloseOverlay.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Animate()
    {
  
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("OpenIDLE"))
        {
            anim.SetTrigger("Close");
            Menutxt.text = "Menu";
            CloseOverlay.SetActive(false);
        }
        // The trigger set above takes effect on a later Animator update, so the state still reads
        // OpenIDLE here and this branch won't reopen the menu.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("NormalIDLE"))
        {
            anim.SetTrigger("Open");
            Menutxt.text = "X";
            CloseOverlay.SetActive(true);
        }
    }

    public void CloseAnimation()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("OpenIDLE"))
        {
            anim.SetTrigger("Close");
            Menutxt.text = "Menu";
            CloseOverlay.SetActive(false);
        }
    }

    public void CloseImmediately()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("OpenIDLE"))
        {
            // Same as CloseAnimation, but fires a separate trigger.
            anim.SetTrigger("CloseImmediately");
            Menutxt.text = "Menu";
            CloseOverlay.SetActive(false);
        }
    }
}
