/*
 * Models a breakable object that ball hits wear down through ordered resistance stages. Each hit
 * subtracts the ball's impact force from the current stage and carries any excess into the
 * following stages. Each stage crossed counts as one pending animation step, and passing the last
 * stage marks the object destroyed. MakeTransitions plays those steps on the animator, and Respawn
 * restores the stages, position and rotation.
 */
using UnityEngine;
using System.Collections;
using Bravotec.Constants;

[System.Serializable]
public class ResistenceMaterial
{
    public int maxResistence;
};

//  esta clase es la que heredan todos los objetos estaticos que reciben el golpe de las bolas
public class MaterialObject : MyObject
{
    public bool IS_DESTROYED
    {
        get
        {
            return destroyed;
        }
        set
        {
            destroyed = value;
        }
    }

    public string soundFallToFloor;
    public string soundHitByBall;

    //  esta lista almacena la informacion en orden de la resistencia de material
    public ResistenceMaterial[] _resistence;
    public int scorePointsHP;
    public int scorePointsDamage;


    private int iActualResistance;
    private int iResistanceIndex;

    private Ball ball;
    private Animator animator;
    /// <summary>
    /// Pending "NextAnimation" steps not yet played.
    /// </summary>
    private int enterTimes = 0;
    private bool destroyed = false;
    private Rigidbody2D mRigidBody;
    private Vector2 InitialPosition;
    private Quaternion InitialRotation;

	public override void Start () {
        destroyed = false;
        iResistanceIndex = 0;
        // Start needs at least one stage.
        iActualResistance = _resistence[iResistanceIndex].maxResistence;
        animator = GetComponent<Animator>();
        enterTimes = 0;
        InitialPosition = gameObject.transform.position;
        InitialRotation = gameObject.transform.rotation;
        mRigidBody = GetComponent<Rigidbody2D>();
	}

    public override void OnCollisionStart(Collision2D collision)
    {
        base.OnCollisionStart(collision);
        // Se obtiene el layer del collider, y se obtiene el nombre de este para
        // determinar si es la bola.
        if (collision.gameObject.layer == Game.LAYER_BALL)
        {
            // Damage points are deducted on every ball hit, even after destruction.
            LevelGameManager.GetInstance().LEVEL_SCORE_DAMAGE += -scorePointsDamage;
            if (!destroyed)
            {
                SoundManager.GetInstance().Play(soundHitByBall, false, true);
                ball = collision.gameObject.GetComponent<Ball>();
                ball.FirstImpactBehavior();
                UpdateSprite( ball.ImpactForce() );
                // Plays pending steps every 0.1 s until none are left.
                InvokeRepeating("MakeTransitions", 0f, 0.1f);
            }
        }
    }

    void MakeTransitions()
    {
        if (enterTimes > 0 && !destroyed)
        {
            // Waits while the base layer is in a transition so no step is lost.
            if (!animator.IsInTransition(0))
            {
                animator.SetTrigger("NextAnimation");
                enterTimes--;
            }else
                animator.ResetTrigger("NextAnimation");
        }else
        {
            // Once destroyed, pending steps are dropped and only Destroy fires.
            if(destroyed)
                animator.SetTrigger("Destroy");
            CancelInvoke("MakeTransitions");
            enterTimes = 0;
        }
    }
    //  De acuerdo a la fuerza de impacto este método va a hacer que reciba mas daño
    public void UpdateSprite(int forceImpact)
    {    
        // Example with stages {3, 2} at full strength. A force of 4 leaves -1, adds one step and
        // moves to stage 2 with 2 - 1 = 1 left. A force of 6 crosses both stages, adds a step for
        // each plus one more, and sets destroyed.
        iActualResistance -= forceImpact;

        if (iActualResistance <= 0)
        {
            enterTimes++;
            iResistanceIndex++;
            if (iResistanceIndex > _resistence.Length-1)
            {
                enterTimes++;
                destroyed = true;
            }
            else
            {
                // A hit that lands exactly on zero carries nothing over.
                int iDifference = Mathf.Abs(iActualResistance);
                iActualResistance = _resistence[iResistanceIndex].maxResistence;
                if(iDifference > 0)
                    UpdateSprite( iDifference );
            }
        }
    }

    IEnumerator CallAnimation(string name)
    {
        yield return new WaitForSeconds(0.5f);
        animator.SetTrigger( name );
    }

    public override void Respawn()
    {
        destroyed = false;
        enterTimes = 0;
        iResistanceIndex = 0;
        iActualResistance = _resistence[iResistanceIndex].maxResistence;
        // Stays kinematic while Unload resets the transform at the end of the frame.
        mRigidBody.isKinematic = true;
        animator.SetTrigger("EndLevel");
        StartCoroutine(Unload());
    }

    IEnumerator Unload()
    {
        yield return new WaitForEndOfFrame();
        // Clears leftover velocity before physics resumes.
        mRigidBody.velocity = Vector2.zero;
        gameObject.transform.position = InitialPosition;
        gameObject.transform.rotation = InitialRotation;
        mRigidBody.isKinematic = false;
        animator.ResetTrigger("EndLevel");
        animator.ResetTrigger("Destroy");
    }
}
