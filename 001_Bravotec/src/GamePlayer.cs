/*
 * Runs the kicking player of a level. It shows one of six ball objects, turns touch input into an
 * aim arrow and a force reading, and launches the chosen ball. Start sets up the arrow and the
 * drag range, then polls WaitForBallsInformation until the level manager has ball counts. From
 * then on arrayBallCounter holds the balls left per type in the order Normal, Soccer, Beach,
 * Rugby, Bowling, Bomb, and indexBall points into both it and objBall. A shot runs OnTouch,
 * OnDragg, OnRelease and then KickBall, and lockShoot blocks new input between the release and the
 * kick.
 */
using UnityEngine;

[RequireComponent( typeof( BoxCollider2D ) )]
public class GamePlayer : MyObject {

    #region PUBLIC
    public Transform _arrowPoint;
    public Transform _ballPoint;
    public GameObject[] objBall;
    //  END
    #endregion

    #region PRIVATE
    private float fMaxDistance;
    
    /// <summary>
    /// Last clamped drag offset from the player; KickBall turns it into the launch direction.
    /// </summary>
    private Vector3 vec3TargetDir;

    private GameObject objArrow;
    private int[] arrayBallCounter;

    //  Normal
    private Rigidbody2D mRigidbdyBall;
    private Ball mBall;
    private Arrow mArrow;
    private Animator mAnimator;

    /// <summary>
    /// Index into arrayBallCounter and objBall; it equals 6 when no type has balls left.
    /// </summary>
    private int indexBall;

    /// <summary>
    /// Set when the user picks a ball type, so SelectNextBall keeps that type while it still has
    /// balls.
    /// </summary>
    private bool userSelectBall = false;
    /// <summary>
    /// True from a release until KickBall runs; touch, drag and release are ignored meanwhile.
    /// </summary>
    private bool lockShoot = false;
    //  END
    #endregion

    #region FUNCTIONS
    public static bool isVictory = false;


    public override void Start( )
    {
        base.Start();
        // Every arrow instance made here is parented under this new object.
        GameObject temporalLevelContainer = new GameObject("_Helper");
        //  Obtenemos la magnitud de lanzamiento, se hace
        //  en el Start para que ya haga tenido tiempo de obtener
        //  todas las propiedades de la pantalla

        //  Hacemos el setup de la flecha porque esta dependera de la
        //  referencia de la flecha
        if( _arrowPoint == null)
        {
            // Without a reference point the arrow keeps the position stored in the resource.
            objArrow = Instantiate( Resources.Load("Kick_Arrow") ) as GameObject;
            objArrow.transform.SetParent( temporalLevelContainer.transform );
            Debug.LogWarning( gameObject.name + " reference to object arrowPoint is lost");
		}
        else
        {
            Vector3 vec3ItemPosition = _arrowPoint.transform.position;
            objArrow = Instantiate( Resources.Load("Kick_Arrow"), new Vector3( vec3ItemPosition.x, vec3ItemPosition.y, vec3ItemPosition.z), Quaternion.identity ) as GameObject;
            objArrow.transform.SetParent( temporalLevelContainer.transform );
        }
        
        //  Si se produce un cambio en la pantalla el valor tambien cambia.
        Vector2 vec2Pos = Camera.main.pixelRect.center;			
		// Doubling the centre's y gives the top-centre of the screen; a 800x600 rect at the origin
		// has centre (400, 300), which becomes (400, 600).
		vec2Pos.y *= 2;
		Vector3 vec3 = Camera.main.ScreenToWorldPoint( vec2Pos );
		vec3.z *= 0f;
        // Full-force drag length: the world distance from the ball point to the top-centre of the
        // screen, computed at runtime so it follows the screen size.
        fMaxDistance = Vector2.Distance( vec3, _ballPoint.position );
        
        //  Obtener componente
        mArrow = objArrow.GetComponent<Arrow>();

        objArrow.SetActive( false );

        // Six slots, one per ball type; objBall needs at least six entries, since later loops
        // index it up to 5.
        arrayBallCounter = new int[6];
        foreach (GameObject item in objBall)
        {
            // Balls wait kinematic and hidden until one is selected and kicked.
            item.GetComponent<Rigidbody2D>().isKinematic = true;
            item.GetComponent<CircleCollider2D>().enabled = true;
            item.SetActive( false );
        }

        mAnimator = GetComponent<Animator>();
        // Polls every 0.2 s because the ball counts may not be ready yet.
        InvokeRepeating("WaitForBallsInformation", 0.2f, 0.2f);
        
    }

    public void WaitForBallsInformation()
    {
        int TOTAL_NORMAL_BALLS = LevelGameManager.GetInstance().GetBallQuantity("Normal Ball");
        // A negative normal-ball count means the counts are not ready; the repeating invoke tries
        // again.
        if (TOTAL_NORMAL_BALLS < 0)
            return;
        int TOTAL_SOCCER_BALLS = LevelGameManager.GetInstance().GetBallQuantity("Soccer Ball");
        int TOTAL_RUGBY_BALLS = LevelGameManager.GetInstance().GetBallQuantity("Rugby Ball");
        int TOTAL_BOWLING_BALLS = LevelGameManager.GetInstance().GetBallQuantity("Bowling Ball");
        int TOTAL_BOMB_BALLS = LevelGameManager.GetInstance().GetBallQuantity("Bomb Ball");
        int TOTAL_BEACH_BALLS = LevelGameManager.GetInstance().GetBallQuantity("Beach Ball");

        if (arrayBallCounter == null)
            return;

        // Stored order differs from fetch order: slot 2 is Beach and slot 3 Rugby, matching
        // SelectBallWithName.
        arrayBallCounter[0] = TOTAL_NORMAL_BALLS;
        arrayBallCounter[1] = TOTAL_SOCCER_BALLS;
        arrayBallCounter[2] = TOTAL_BEACH_BALLS;
        arrayBallCounter[3] = TOTAL_RUGBY_BALLS;
        arrayBallCounter[4] = TOTAL_BOWLING_BALLS;
        arrayBallCounter[5] = TOTAL_BOMB_BALLS;

        indexBall = 0;

        // Finds the first type with balls left; counts {0, 0, 3, 0, 0, 0} give 2.
        foreach (int item in arrayBallCounter)
        {
            if (item > 0)
                break;
            indexBall++;
        }

        for (int i = 0; i < arrayBallCounter.Length; i++)
        {
            objBall[i].GetComponent<SpriteRenderer>().enabled = false;
            objBall[i].SetActive(false);
        }

        // Polling stops only after the counts are stored; Respawn starts it again.
        CancelInvoke("WaitForBallsInformation");
        LevelGameManager.GetInstance().UI_MANAGER_REFERENCE.UpdateUI();

        SelectNextBall();
    }

    /**
     *  this function is to Select the current ball
     */
    public bool SelectNextBall()
    {
        // Returns true only when every count is zero, which IsEndOfGame reports as the end. A
        // pending static victory flag is consumed instead: it is cleared, no ball is shown and
        // false is returned.
        if (isVictory)
        {
            isVictory = !isVictory;
            return false;
        }
        else
        {
            if (userSelectBall)
            {
                // The user's pick is shown again while it has balls; once it runs out, selection
                // falls back to the first type with balls.
                if (arrayBallCounter[indexBall] > 0)
                {
                    mBall.GetComponent<SpriteRenderer>().enabled = true;
                    objBall[indexBall].SetActive(true);
                    return false;
                }
                userSelectBall = false;
            }
            indexBall = 0;
            foreach (int item in arrayBallCounter)
            {
                if (item > 0)
                    break;
                indexBall++;
            }
            // Reached when every slot is zero; mBall keeps its last value.
            if (indexBall == arrayBallCounter.Length)
                return true;
            mBall = objBall[indexBall].GetComponent<Ball>();
            mRigidbdyBall = objBall[indexBall].GetComponent<Rigidbody2D>();
            mBall.GetComponent<SpriteRenderer>().enabled = true;
            objBall[indexBall].SetActive(true);
        }
        return false;
    }

    /**
     *  this function is to Select the ball with name select
     */
    public void SelectBallWithName(BallType balltype)
    {
        // Precondition: mBall was set by an earlier selection, since it is hidden here first. A
        // type outside the six cases keeps the current index.
        userSelectBall = true;
        mBall.GetComponent<SpriteRenderer>().enabled = false;
        objBall[indexBall].SetActive(false);
        switch (balltype)
        {
            case(BallType.Normal):
                indexBall = 0;
            break;
            case (BallType.Soccer):
                indexBall = 1;
            break;

            case (BallType.Beach):
                indexBall = 2;
                break;

            case (BallType.Rugby):
                indexBall = 3;
                break;

            case (BallType.Bowling):
                indexBall = 4;
                break;

            case (BallType.Bomb):
                indexBall = 5;
                break;
        }
        mBall = objBall[indexBall].GetComponent<Ball>();
        mRigidbdyBall = objBall[indexBall].GetComponent<Rigidbody2D>();
        mBall.GetComponent<SpriteRenderer>().enabled = true;
        objBall[indexBall].SetActive(true);
    }

    /**
     *  this function is to Start Drag a current ball
     */
    public override void OnTouch( Vector2 pos )
    {
        // The arrow shows only for a ball that is still kinematic, so a ball in flight cannot be
        // aimed.
        if( mRigidbdyBall != null && mRigidbdyBall.isKinematic && mBall.gameObject.activeSelf && !lockShoot )
        {
            objArrow.SetActive( true );
        }
    }

    /**
     *  this function is to DRAG a current ball
     */
    public override void OnDragg( Vector2 pos )
    {
        base.OnDragg(pos);

        // Drags left of the player are ignored, so the ball can only be aimed forward.
        if ( mRigidbdyBall == null || !mRigidbdyBall.isKinematic || lockShoot || pos.x < transform.position.x )
            return;

        //  Uso del vector3 para darle un pulla a la flecha para que mire en la dirección
        //  que está siendo arrastrada
        // Se le pone el 0f fifo para determinar el 2d del vector3 desde la posición 0 del
        // objeto
        Vector3 difference = new Vector3( pos.x, pos.y, 0f ) - new Vector3( transform.position.x, transform.position.y, 0f );

        // Obtenemos la distancia en el que está siendo arrastrada.
        float distance = Vector2.Distance( _ballPoint.position, pos );
        // Negative components are clamped to zero, keeping the aim between straight right and
        // straight up.
        if(difference.y < 0)
            difference.y = 0;
        if(difference.x < 0)
            difference.x = 0;
        objArrow.transform.rotation = MathfConverter.GetRotationInBaseToPosition( objArrow.transform.rotation, difference.y, difference.x, Vector3.forward );
        vec3TargetDir = difference;
        //  Asignamos la distancia que sale desde el ball point por el otro extremo.
        if( distance > fMaxDistance )
            distance = fMaxDistance;

        // Force fraction from 0 to 1. With fMaxDistance 5, a drag of 2.5 gives 0.5 and a drag of 7
        // is capped to 1. Here it only feeds the arrow indicator.
        float forceMagnitude = distance / fMaxDistance;
        mArrow.AssignForceIndicator( forceMagnitude );
    }

    /**
     *  this function is to Release a current ball
     */
    public override void OnRelease( Vector2 pos )
    {
        base.OnRelease(pos);
        if ( mRigidbdyBall == null || !mRigidbdyBall.isKinematic || lockShoot )
            return;
        // The ball is not launched here; lockShoot blocks further input until KickBall clears it.
        objArrow.SetActive( false );
        mArrow.AssignForceIndicator( 0f );
        mAnimator.SetTrigger("Kick");
        lockShoot = true;
    }

    public void PlaySound()
    {
        SoundManager.GetInstance().Play("ball_kick", false, false);
    }

    public void KickBall()
    {
        // Plays every sound of type "Scream" from the selected character.
        foreach (Bravotec.Generics.GeneralData.GSSound gssound in (LevelGameManager.GetInstance().dicAllObjects[LevelGameManager.GetInstance().CharacterSelected].unlockedObject as UCharacter).sounds)
        {
            if (gssound._type == "Scream")
            {
                SoundManager.GetInstance().Play(gssound._name, false, false);
            }
        }
        LevelGameManager.GetInstance().LEVEL_USED_BALLS = 1;
        LevelGameManager.GetInstance().LOCK_BALLS_GUI = true;
        // Uses up one ball of the current type before releasing it.
        arrayBallCounter[indexBall]--;
        // Leaving kinematic hands the ball to physics, and the isKinematic checks in the input
        // handlers then reject it.
        mRigidbdyBall.isKinematic = false;
        lockShoot = false;
        // The direction comes from the last drag; a release without a drag reuses the stored
        // value, which is zero at first.
        mBall.AssignDirectionForce(MathfConverter.convertTo(vec3TargetDir));
        LevelGameManager.GetInstance().UI_MANAGER_REFERENCE.UpdateUI();
    }

    public bool IsEndOfGame()
    {
        // Also shows the next ball when one is left.
        return SelectNextBall();
    }

    public override void Respawn()
    {
        // Re-reads the ball counts from the level manager, which also reselects a ball.
        InvokeRepeating("WaitForBallsInformation", 0.2f, 0.2f);
        userSelectBall = false;
        if (mBall != null)
        {
            mBall.Respawn();
        }
    }
    //  END
    #endregion
}
