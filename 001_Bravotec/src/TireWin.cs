/*
 * Drives the goal object's shine and victory animations. Start waits two seconds and fires Shine;
 * the ShineEnd_Event animation event waits three more seconds and shines again, so the cycle
 * repeats. StartVictoryCondition plays the win chime and animation and hides the ball.
 * EndAnimation hands control back to the ball, and Respawn restores the starting transform.
 */
using UnityEngine;
using System.Collections;

public class TireWin : MyObject
{
    #region ATTRIBUTES
    public GameObject ArrowTutorial;
    
    
    public Animator _animVictory;
    private Animator _ownAnimator;
    /// <summary>
    /// Assigned by TireWinCollider before StartVictoryCondition, which depends on it.
    /// </summary>
    [HideInInspector]
    public Ball ball;

    /// <summary>
    /// Stored as a Vector2, so Respawn puts the object back at z = 0.
    /// </summary>
    private Vector2 InitialPosition;
    private Quaternion InitialRotation;
    #endregion

    #region INITIALIZER
    public override void Start()
    {
        _ownAnimator = GetComponent<Animator>();
        StartCoroutine(ShineBehavior());
        InitialPosition = gameObject.transform.position;
        InitialRotation = gameObject.transform.rotation;
        // The optional tutorial arrow is shown for six seconds and then hidden.
        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);
            StartCoroutine(TutorialArrow());
        }
    }

    private IEnumerator ShineBehavior()
    {
        yield return new WaitForSeconds(2.0f);
        _ownAnimator.SetTrigger("Shine");
    }

    private IEnumerator Idle()
    {
        yield return new WaitForSeconds(3);
        StartCoroutine(ShineBehavior());
    }
    private IEnumerator TutorialArrow()
    {
        yield return new WaitForSeconds(6);
        ArrowTutorial.SetActive(false);
    }
    #endregion

    #region EVENTS
    /// <summary>
    /// Automatado cuando termina un Animatior con la funcion ShineBehavior
    /// </summary>
    public void ShineEnd_Event()
    {
        StartCoroutine(Idle());
    }
    #endregion
    #region VICTORY_CONDITION
    public void StartVictoryCondition()
    {
        StopCoroutine(Idle());
        StopCoroutine(ShineBehavior());
        SoundManager.GetInstance().Play("score_chimes",false,false);
        _animVictory.SetTrigger("Win");
        ball.GetComponent<SpriteRenderer>().enabled = false;
    }

    public void EndAnimation()
    {
        ball.VictoryConditionAccomplished();
    }
    #endregion
    #region Respawn
    public override void Respawn()
    {
        StartCoroutine(ShineBehavior());
        gameObject.transform.position = InitialPosition;
        gameObject.transform.rotation = InitialRotation;
    }
    #endregion
}
