/*
 * Awards a ball's score when it enters this trigger, and restores the parent's pose on reset. The
 * parent, not this object, is what moves, so Start records the parent's starting position.
 */
using UnityEngine;
using Bravotec.Constants;

public class MiniGameTire : MyObject {

    private MiniGameBall ball;

    public Transform objRef;

    private Vector3 InitialPosition;

    public override void Start ()
    {
        base.Start ();

        InitialPosition = this.transform.parent.position;
        
    }

    public void ResetTire()
    {
        this.transform.parent.position = InitialPosition;
        this.transform.parent.rotation = Quaternion.identity;
    }

    public override void OnTriggerStart (Collider2D collider)
    {
        if (collider.gameObject.layer == Game.LAYER_BALL) {
            ball = collider.gameObject.GetComponent<MiniGameBall>();

            if(ball == null){
                Debug.Log("Ball object is lost in" +  this.gameObject.name);
                return;
            }

            // A ball already in its destroy state adds no score, so the same ball is not counted
            // again.
            if(ball.IsInDestroyState())
                return;

            ball.EventRespawn();

            BaseManager<MiniGameLevel>.GetInstance().AddScore(ball.ballScoreValue, objRef.position);
           
        }
    }

    
}
