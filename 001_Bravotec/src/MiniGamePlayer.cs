/*
 * Drives a drag-to-kick mini game. Start builds a hidden arrow and measures the reach used to
 * scale shots, SelectNextBall activates a random ball, and the touch handlers aim the arrow only
 * while that ball's Rigidbody2D is kinematic. OnRelease starts the "Kick" animation and sets
 * lockShoot. KickBall then frees the ball, applies the stored direction and clears the lock. Once
 * the ball is non-kinematic, touch input is ignored until something makes it kinematic again.
 */
using UnityEngine;

/// <summary>
/// This class determines the behaviour of the Player
/// </summary>
[RequireComponent (typeof(BoxCollider2D))]
public class MiniGamePlayer : MyObject {

    public Transform _arrowPoint;

    public Transform _ballPoint;

    /// <summary>
    /// Reach of a full-power drag, measured in Start from the ball point to the top-centre world
    /// point of the camera; OnDragg divides by it to get a force fraction from 0 to 1.
    /// </summary>
    private float fMaxDistance;

    /// <summary>
    /// Aim from the last accepted drag, taken relative to the player's position with negative
    /// components clamped to zero; KickBall turns it into the ball's force.
    /// </summary>
    private Vector3 vec3TargetDir;

    private GameObject objArrow;

    public GameObject[] objBall;

    private Rigidbody2D mRigidbdyBall;

    private MiniGameBall mBall;

    private Arrow mArrow;

    private int indexBall = -1;

    private Animator mAnimator;

    /// <summary>
    /// Set from release until KickBall runs, so a second release cannot retrigger the animation
    /// mid-kick.
    /// </summary>
    private bool lockShoot;

    public static bool isVictory = false;

    public override void Start ()
    {
        base.Start ();

        // Root-level parent for the spawned arrow, so the arrow does not move with this object's
        // transform.
        GameObject _helper = new GameObject ("_Helper");

        // Without an arrow point, the arrow is spawned at the prefab's own position and a warning
        // is logged.
        if (_arrowPoint == null) {
            objArrow = Instantiate (Resources.Load ("Kick_Arrow"))  as GameObject;
            objArrow.transform.SetParent (_helper.transform);
            Debug.LogWarning (this.gameObject.name + " reference to object arrowPoint is lost");
        } else {
            Vector3 _pos = _arrowPoint.transform.position;
            objArrow = Instantiate (Resources.Load ("Kick_Arrow"), new Vector3(_pos.x, _pos.y, _pos.z), Quaternion.identity) as GameObject;
            objArrow.transform.SetParent (_helper.transform);
        }

        Vector2 _screenCenter = Camera.main.pixelRect.center;
        // Doubling the centre's y gives the top edge when the pixel rect starts at y = 0; on a
        // 1080-high screen, centre 540 becomes 1080.
        _screenCenter.y *= 2.0f;

        Vector3 _center = Camera.main.ScreenToWorldPoint (_screenCenter);
        // Multiplying by zero drops the depth, so only x and y enter the distance.
        _center.z *= 0.0f;
        fMaxDistance = Vector2.Distance (_center, _ballPoint.position);

        mArrow = objArrow.GetComponent<Arrow> ();
        objArrow.SetActive (false);

        // Balls start hidden and kinematic, and kinematic is the state the input handlers require
        // before aiming.
        foreach (GameObject g in objBall) {
            g.GetComponent<Rigidbody2D> ().isKinematic = true;
            g.GetComponent<CircleCollider2D> ().enabled = true;
            g.SetActive (false);
        }

        mAnimator = this.GetComponent<Animator> ();
    }

    public void SelectNextBall()
    {
        // Integer Random.Range excludes its upper bound, so the index is 0 to 5 and objBall needs
        // at least six entries.
        indexBall = Random.Range (0, 6);
        mBall = objBall [indexBall].GetComponent<MiniGameBall> ();
        mRigidbdyBall = objBall [indexBall].GetComponent<Rigidbody2D> ();

        objBall [indexBall].GetComponent<SpriteRenderer> ().enabled = true;
        mBall.gameObject.SetActive (true);

    }

    public override void OnTouch (Vector2 pos)
    {

        // The arrow is shown only for a selected, active, still-kinematic ball while no kick is
        // pending.
        if (mRigidbdyBall == null || !mRigidbdyBall.isKinematic || !mBall.gameObject.activeSelf || this.lockShoot) {
            return;
        }

        objArrow.SetActive (true);
    }

    public override void OnDragg (Vector2 pos)
    {
        base.OnDragg (pos);

        if (mRigidbdyBall == null || !mRigidbdyBall.isKinematic) {
            return;
        }

        if (this.lockShoot) {
            return;
        }

        // Drags to the left of the player are ignored, which leaves the previous aim in place.
        if (pos.x < this.transform.position.x) {
            return;
        }

        objArrow.SetActive (true);

        // Direction is taken from the player's position, but power comes from the distance to the
        // ball point.
        Vector3 _direction = new Vector3 (pos.x, pos.y, 0.0f) - new Vector3 (this.transform.position.x, this.transform.position.y, 0.0f);
        float _distance = Vector2.Distance (_ballPoint.position, pos);

        // Clamping keeps the aim to the right and up; a drag to the lower right becomes purely
        // horizontal.
        if (_direction.y < 0) {
            _direction.y = 0;
        }

        if (_direction.x < 0) {
            _direction.x = 0;
        }

        objArrow.transform.rotation = MathfConverter.GetRotationInBaseToPosition (objArrow.transform.rotation, _direction.y, _direction.x, Vector3.forward);

        vec3TargetDir = _direction;

        if (_distance > fMaxDistance) {
            _distance = fMaxDistance;
         }
        
        // With fMaxDistance 6, a drag 3 units from the ball point gives 0.5, and anything beyond 6
        // gives 1.
        float _percent = _distance / fMaxDistance;
        mArrow.AssignForceIndicator (_percent);
    }

    public override void OnRelease (Vector2 pos)
    {
        base.OnRelease (pos);

        if (mRigidbdyBall == null || !mRigidbdyBall.isKinematic) {
            return;
        }

        if (this.lockShoot) {
            return;
        }

        // The kick is deferred: the trigger starts the animation and KickBall applies the force
        // later, with lockShoot blocking input in between.
        objArrow.SetActive (false);
        mArrow.AssignForceIndicator (0);
        mAnimator.SetTrigger ("Kick");

        this.lockShoot = true;

    }

    public void PlaySound()
    {
        SoundManager.GetInstance ().Play ("ball_kick");
    }

    public void KickBall()
    {

        SoundManager.GetInstance().Play("VoiceGio");

        // Making the body dynamic lets physics move it, and it also makes the aiming handlers
        // return early until the body is kinematic again.
        mRigidbdyBall.isKinematic = false;
        this.lockShoot = false;
        mBall.AssignDirectionForce (MathfConverter.convertTo (vec3TargetDir));
    }

    public void IsEndOfGame()
    {
        Respawn ();
    }
    
    /// <summary>
    /// Only the current ball is reset; before any ball is selected this does nothing.
    /// </summary>
    public override void Respawn()
    {
        if (this.mBall != null) {
            this.mBall.Respawn ();
        }
        
        
    }

}
