/*
 * Trigger on the goal that reloads the level on contact with a boundary and starts the victory on
 * contact with a ball.
 */
using UnityEngine;
using Bravotec.Constants;

public class TireWinCollider : MyObject
{

    #region ATTRIBUTES
    public TireWin _tireWin;
    private Ball ball;
    #endregion

    #region INITIALIZER
    public override void Start()
    {
        base.Start();

        if (_tireWin == null)
        {
            Debug.Log("Reference in" + gameObject.name + " do not exist.");
        }
    }
    #endregion

    #region COLLIDER
    public override void OnTriggerStart(Collider2D collider)
    {
        // The two layer checks are independent rather than else-if, so both are tested for every
        // collider.
        if (collider.gameObject.layer == Game.LAYER_BOUNDARY)
        {
            LevelGameManager.GetInstance().ReloadLevel();
        }

        if (collider.gameObject.layer == Game.LAYER_BALL)//Ball Layer Mask
        {

            ball = collider.gameObject.GetComponent<Ball>();

            if(ball == null)
            {
                Debug.Log("Ball object is lost in" + gameObject.name);
                return;
            }

            // A ball that is already being destroyed is ignored, so no victory starts.
            if (ball.IsInDestroyState())
            {
                return;
            }

            // Marks the win and stops the ball, hands the ball to TireWin before starting the
            // victory, then sets LOCK_WIN_ANIM.
            GamePlayer.isVictory = true;
            ball.SleepObject();
            
            _tireWin.ball = ball;
            _tireWin.StartVictoryCondition();
            LevelGameManager.GetInstance().LOCK_WIN_ANIM = true;
        }
    }

    public override void OnTriggerFinish(Collider2D collider)
    {
    }

    #endregion
}
