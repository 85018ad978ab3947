using UnityEngine;
using System.Collections;
using Bravotec.Constants;

/// <summary>
/// Only the collider is required; Rigidbody2D and Animator must also be present, since Start
/// fetches them.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class Ball : MyObject 
{
    /// <summary>
    /// Sound hit by player.
    /// </summary>
    public string soundHitByPlayer;

    /// <summary>
    /// Sound hit floor.
    /// </summary>
    public string soundHitFloor;

    /// <summary>
    /// Ball type.
    /// </summary>
    public BallType _ballType;

    /// <summary>
    /// Force of impact ball.
    /// </summary>
    public int _forceOfImpact = 1;
    /// <summary>
    /// Force of impact of explosions that ball.
    /// </summary>
    public int _forceOfExplosion = 2;
    /// <summary>
    /// Material force.
    /// </summary>
    public float _materialForce;
    /// <summary>
    /// Life time of the ball after impact.
    /// </summary>
    public float _lifeTime;
    /// <summary>
    /// One shot one kill.
    /// </summary>
    public bool _oneImpact;

    /// <summary>
    /// Is In Destroy Animation.
    /// </summary>
    private bool bIsIDestroyAnim;
    /// <summary>
    /// Initial Collision by ball.
    /// </summary>
    private bool bFirstCollision;
    /// <summary>
    /// Force Vector.
    /// </summary>
    private Vector2 mVec2Force;
    /// <summary>
    /// Force initial position of ball.
    /// </summary>
    private Vector2 mInitialPosition;
    /// <summary>
    /// Initial rotation of ball.
    /// </summary>
    private Quaternion mInitialRotation;
    /// <summary>
    /// Value Rigidbody of this ball.
    /// </summary>
    private Rigidbody2D mRigidBody;
    /// <summary>
    /// Animator Component.
    /// </summary>
    [HideInInspector]
    public Animator mAnimator;
    /// <summary>
    /// Reference of circle collider.
    /// </summary>
    private CircleCollider2D mCollider;

    /// <summary>
    /// Start hook function.
    /// </summary>
    public override void Start()
    {
        base.Start();
        mRigidBody = gameObject.GetComponent<Rigidbody2D>();
        mAnimator = gameObject.GetComponent<Animator>();
        mCollider = GetComponent<CircleCollider2D>();
        mVec2Force.Set(0, 0);
        // The spawn pose is recorded so that Respawn and victory can put the ball back.
        mInitialPosition = transform.position;
        mInitialRotation = transform.rotation;
    }

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="collision">Reference of Collision</param>
    public override void OnCollisionStart(Collision2D collision)
    {
        base.OnCollisionStart(collision);
        // The floor layer only plays a sound and does not affect destruction.
        if (collision.gameObject.layer == Game.LAYER_FLOOR)
        {
            SoundManager.GetInstance().Play(soundHitFloor, false, true);
        }
        // The first contact applies the stored launch force and starts the lifetime timer; only
        // later hits on the player layer destroy the ball.
        if (bFirstCollision)
        {
            if (collision.gameObject.layer == Game.LAYER_PLAYER)
            {
                mAnimator.SetTrigger("Destroy");
                bIsIDestroyAnim = true;
            }
        }
        else
        {
            bFirstCollision = true;
            // The launch force is applied here on first contact, not in AssignDirectionForce.
            mRigidBody.AddForce(mVec2Force);
            StartCoroutine(DestroyBall());
        }
    }

    /// <summary>
    /// Destroies the ball.
    /// </summary>
    /// <returns>collutine</returns>
    IEnumerator DestroyBall()
    {
        // Fires even if destruction already began through another path, so Destroy may be
        // triggered twice.
        yield return new WaitForSeconds(_lifeTime);
        bIsIDestroyAnim = true;
        mAnimator.SetTrigger("Destroy");
    }

    /// <summary>
    /// Raises the trigger start event.
    /// </summary>
    /// <param name="collider">Collider2D collision.</param>
    public override void OnTriggerStart(Collider2D collider)
    {
        if (collider.gameObject.layer == Game.LAYER_BOUNDARY)
        {
            mAnimator.SetTrigger("Destroy");
            bIsIDestroyAnim = true;
        }
    }

    /// <summary>
    /// Determines whether this instance is in destroy state.
    /// </summary>
    /// <returns><c>true</c> if this instance is in destroy state; otherwise, <c>false</c>.</returns>
    public bool IsInDestroyState()
    {
        return bIsIDestroyAnim;
    }

    /// <summary>
    /// Returns force of impact force of explosion.
    /// </summary>
    /// <returns>Returns the ImpactForce of Explosion force.</returns>
    public int ImpactForce()
    {
        // With the defaults this returns 1 while the ball is intact and 2 once it is destroying.
        if (bIsIDestroyAnim)
            return _forceOfExplosion;
        return _forceOfImpact;
    }

    /// <summary>
    /// First Impact Behavior.
    /// </summary>
    public void FirstImpactBehavior()
    {
        if (_oneImpact)
        {
            mAnimator.SetTrigger("Destroy");
            bIsIDestroyAnim = true;
        }
    }

    /// <summary>
    /// Assigns the direction force.
    /// </summary>
    /// <param name="direction">Direction Vector parameter.</param>
    public void AssignDirectionForce(Vector2 direction)
    {
        // Each call counts as one ball used, even before any force is applied.
        LevelGameManager.GetInstance().UpdateBallQuantity(_ballType);
        // Direction is not normalised here, e.g. (1, 0.5) with a material force of 300 gives (300,
        // 150).
        mVec2Force = direction * _materialForce;
        SoundManager.GetInstance().Play(soundHitByPlayer, false, false);
    }


    /// <summary>
    /// Ons the victory condition accomplished.
    /// </summary>
    public void VictoryConditionAccomplished()
    {
        // Cleared so that the next launch applies its force again on first contact.
        bFirstCollision = false;
        gameObject.SetActive(false);
        // Kept kinematic so the ball does not fall when it is reactivated at its spawn point.
        mRigidBody.isKinematic = true;
        transform.position = mInitialPosition;
        transform.rotation = mInitialRotation;
        LevelGameManager.GetInstance().Win();
    }

    /// <summary>
    /// Sleeps the ball when the ball is being shooted.
    /// </summary>
    public void SleepObject()
    {
        // With the collider off, PlayDestroySound stays silent for this ball.
        mCollider.enabled = false;
    }

    /// <summary>
    /// Event to respawn this ball.
    /// </summary>
    public void EventRespawn()
    {
        Respawn();
    }

    /// <summary>
    /// Respawn this instance.
    /// </summary>
    public override void Respawn()
    {
        // Resets every flag that OnCollisionStart and the destroy paths set, so the next launch
        // behaves like the first.
        bIsIDestroyAnim = false;
        bFirstCollision = false;
        mRigidBody.isKinematic = true;
        mCollider.enabled = true;
        transform.position = mInitialPosition;
        transform.rotation = mInitialRotation;
        gameObject.SetActive(false);
        // The ball GUI is unlocked before the end-of-level check so that check sees it unlocked.
        LevelGameManager.GetInstance().LOCK_BALLS_GUI = false;
        LevelGameManager.GetInstance().DetectEndOfLevel();
    }

    /// <summary>
    /// Plays the destroy sound.
    /// </summary>
    public void PlayDestroySound()
    {
        // A sleeping ball, whose collider is disabled, makes no explosion sound.
        if (mCollider.enabled)
        {
            SoundManager.GetInstance().Play("ball_explotion", false, false);
        }
    }
}
