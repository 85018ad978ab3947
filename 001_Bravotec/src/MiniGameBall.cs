/*
 * Drives one ball in the mini game. AssignDirectionForce stores a launch force scaled by
 * _materialForce, and that force is applied at the first collision. The same collision starts a
 * _lifeTime countdown, after which the ball is destroyed and a failed shot is reported to the
 * mini-game level. After that first contact, touching the player or entering the boundary trigger
 * also starts the Destroy animation. Respawn resets the ball, hides it and asks the level to
 * continue.
 */
using UnityEngine;
using System.Collections;
using Bravotec.Constants;

[RequireComponent(typeof(CircleCollider2D))]
public class MiniGameBall : MyObject {

    public int ballScoreValue;
    public string soundHitByPlayer;
    public string soundHitFloor;
    public BallType _ballType;
    public float _materialForce;
    public float _lifeTime;

    //  De acuerdo a la configuración del balon será difícil de romper los 
    //  objetos.
    public int _forceOfImpact = 1;

    //  De acuerdo a la configuración del balon será difícil de romper los 
    //  objetos.
    public int _forceOfExplosion = 2;

    //  Configura si la fuerza explotara por cada impacto
    public bool _oneImpact;

    /// <summary>
    /// Set once the Destroy animation has started; ImpactForce and IsInDestroyState read it.
    /// </summary>
    private bool bIsIDestroyAnim;

    /// <summary>
    /// The first contact applies the stored force; later contacts only check for the player.
    /// </summary>
    private bool bFirstCollision = false;

    private Vector2 mVec2Force;
    private Vector2  mInitialPosition;
    private Quaternion mInitialRotation;
    private Rigidbody2D mRigidBody;
    private CircleCollider2D mCollider;
    [HideInInspector]
    public Animator mAnimator;

	public override void Start ()
    {
        base.Start();
        mRigidBody = gameObject.GetComponent<Rigidbody2D>();
        mAnimator = gameObject.GetComponent<Animator>();
        mCollider = GetComponent<CircleCollider2D>();

        // Zero until AssignDirectionForce runs, so a first collision before it adds no force.
        mVec2Force = new Vector2(0, 0);
        mInitialPosition = transform.position;
        mInitialRotation = transform.rotation;
	}

    public override void OnTriggerStart(Collider2D collider)
    {
        //  if the collider trigger is the death zone kill me
        if (collider.gameObject.layer == Game.LAYER_BOUNDARY)
        {
            mAnimator.SetTrigger("Destroy");
            bIsIDestroyAnim = true;
            return;
        }
    }

    public override void OnCollisionStart(Collision2D collision)
    {
        base.OnCollisionStart(collision);
        if (collision.gameObject.layer == Game.LAYER_FLOOR)
            SoundManager.GetInstance().Play(soundHitFloor, false, true);
        if (bFirstCollision)
        {
            if (collision.gameObject.layer == Game.LAYER_PLAYER)
            {
                mAnimator.SetTrigger("Destroy");
                bIsIDestroyAnim = true;
            }
            return;
        }
        bFirstCollision = true;
        mRigidBody.AddForce(mVec2Force);
        StartCoroutine(DestroyBall());
    }

    IEnumerator DestroyBall()
    {
        yield return new WaitForSeconds(_lifeTime);
        bIsIDestroyAnim = true;
        mAnimator.SetTrigger("Destroy");
        BaseManager<MiniGameLevel>.GetInstance().FailScore();
    }

    public bool IsInDestroyState()
    {
        return bIsIDestroyAnim;
    }
    //  Función para obtener la fuerza de impacto de la bola que se
    //  esta lanzando
    public int ImpactForce()
    {
        if (bIsIDestroyAnim)
            return _forceOfExplosion;
        return _forceOfImpact;
    }


    public void FirstImpactBehavior()
    {
        // A one-impact ball starts its Destroy animation on its first hit.
        if (_oneImpact)
        {
            mAnimator.SetTrigger("Destroy");
            bIsIDestroyAnim = true;
        }
    }

    // Recibe la dirección en la que fue liberada.
    public void AssignDirectionForce(Vector2 direction)
    {
        // Stored for the first collision, not applied here.
        mVec2Force = direction * _materialForce;
        SoundManager.GetInstance().Play(soundHitByPlayer, false, false);
    }


    public void SleepObject()
    {
        mCollider.enabled = false;
    }

    public void EventRespawn()
    {
        Respawn();
    }

    public override void Respawn()
    {
        bIsIDestroyAnim = false;
        bFirstCollision = false;
        // Kinematic again so it waits until it is launched.
        mRigidBody.isKinematic = true;
        mCollider.enabled = true;
        transform.position = mInitialPosition;
        transform.rotation = mInitialRotation;
        // Deactivating also stops a running DestroyBall countdown.
        gameObject.SetActive(false);
        BaseManager<MiniGameLevel>.GetInstance().ContinueMiniGame();
    }

    public void PlayDestroySound()
    {
        // Silent once SleepObject has disabled the collider.
        if (mCollider.enabled)
        {
            SoundManager.GetInstance().Play("ball_explotion", false, false);
        }
    }
}
