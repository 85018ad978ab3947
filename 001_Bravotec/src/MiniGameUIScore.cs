/*
 * Floating score text. ExecuteBehaviour moves it, sets its text and plays "Init"; DestroyMyObject
 * detaches it, plays "Destroy" and calls Delete.
 */
using UnityEngine;

public class MiniGameUIScore : MyObject {

	public TextMesh score;

	private Animator myAnimator;

	public override void Begin ()
	{
		if(this.myAnimator == null)
		{
			this.myAnimator = this.GetComponent<Animator>();
		}
	}

	public void ExecuteBehaviour(Vector2 initialPosition, string textToShow)
	{
		this.transform.position = initialPosition;
		score.text = textToShow;
		
		// The Animator is also fetched here in case Begin has not run yet.
		if(this.myAnimator == null)
		{
			this.myAnimator = this.GetComponent<Animator>();
		}

		this.myAnimator.SetTrigger ("Init");
	}

	public void DestroyMyObject()
	{
		this.transform.parent = null;
		this.myAnimator.SetTrigger ("Destroy");

        this.Delete();
	}

}
