/*
 * Moves a 2D object every frame using the force gathered in its SteeringBehaviors2D. Start creates
 * that steering object and caches the transform. Update divides the force by mass, turns it into
 * velocity and caps the speed, then moves the transform and updates heading, side and, optionally,
 * rotation. Calculate clears the force each time it is read, so force added through the steering
 * object lasts one frame.
 */
using UnityEngine;

public class MovingEntity2D : MyObject 
{
	#region ATTRIBUTES
	
	protected Vector2 mVecVelocity; // Velocidades en el plano X,Y
	
	protected Vector2 mVecHeading; // Orientacion de la entidad en el sistema actual
	
	/// <summary>
	/// Perpendicular to the heading, turned a quarter turn clockwise: heading (1,0) gives side
	/// (0,-1).
	/// </summary>
	protected Vector2 mVecSide; 
	
	public float mfMass;
	
	public float mfMaxSpeed;

	[HideInInspector]
	public float mfMaxForce;

	public float mfMaxTurnRate;
    public bool mbConstantVelocity;
    public bool mbNormalizeConstantVelocity;
    public bool mbRotateToDirection;

    private bool mbIsActive = false;
    
	private Vector3 HelperVec;
   
    private Vector2 vecHelperPos;

    private Transform mTrsOwn;
    
	protected Vector2 mTarget;
	#endregion
    
	#region SteeringBehavior 
	public SteeringBehaviors2D mSteerBehavior;

	#region Accessors
    public float ENTITY_MAX_SPEED { get { return mfMaxSpeed; } }

    public float ENTITY_MASS { get { return mfMass; } }

    public float ENTITY_MAX_FORCE { get { return mfMaxForce; } }

    public float ENTITY_MAX_TURN_RATE { get { return mfMaxTurnRate; } }

	public Vector2 ENTITY_VELOCITY { get { return mVecVelocity; } }

    public Vector2 ENTITY_HEADING { set { mVecHeading = value; } get { return mVecHeading; } }

    public Vector2 ENTITY_POSITION { get { vecHelperPos.x = transform.position.x; vecHelperPos.y = transform.position.y; return vecHelperPos; } }

    public Vector2 ENTITY_ACTUALTARGET { get { return mTarget; } }

    /// <summary>
    /// Rotates the right vector by the z angle, which reduces to (cos, sin, 0); at z = 90 degrees
    /// the result is about (0,1,0).
    /// </summary>
    public Vector3 GET_FORWARD_VECTOR
    {
        get {
            
            float fAngle = transform.eulerAngles.z * Mathf.Deg2Rad;
            float fSin = Mathf.Sin(fAngle);
            float fCos = Mathf.Cos(fAngle);
            return new Vector3(Vector3.right.x * fCos - Vector3.right.y * fSin,
                               Vector3.right.x * fSin + Vector3.right.y * fCos, 0);
        }
    }

    public bool ENTITY_CONSTANTVELOCITIY { get { return mbConstantVelocity; } }
	#endregion

	#endregion

	#region SOLIDBODY_METHODS
	void Start () 
	{
		StartEntityMovement();
	}
	
	// Update is called once per frame
	void Update () 
	{
        UpdateEntityMovement(Time.deltaTime);
	}
    
    /// <summary>
    /// Setup runs only while no steering object exists. If mSteerBehavior is already set,
    /// mbIsActive stays false and UpdateEntityMovement never moves the entity.
    /// </summary>
    protected void        StartEntityMovement()
    {
        if (mSteerBehavior == null)
        {
            MovingEntity2D entity = this;
            mSteerBehavior = new SteeringBehaviors2D(ref entity);

            mTrsOwn = transform;

            HelperVec = new Vector3(0, 0, 0);
            mbIsActive = true;
        }
    }
    
    /// <summary>
    /// Setea la velocidad de la entidad a 0 no retorna ningun valor
    /// </summary>
	protected			void		ZeroVelocity() 	
	{ 
		mVecVelocity = Vector2.zero;
	}

    /// <summary>
    /// Actuliza la posicion del vehiculo aplicando la física, la suavidad en la manuguenia, 
    /// la aceleracion, etc...
    /// </summary>
    /// <param name="time"></param>
	protected			void		UpdateEntityMovement(float time)
	{
        if (!mbIsActive)
            return;
		
		Vector2 steeringForce = mSteerBehavior.Calculate();
				
		Vector2 acceleration =  steeringForce / mfMass;
        
		// With constant velocity, the force accumulates into the existing velocity. Otherwise
		// velocity is rebuilt each frame from that frame's force alone, so with no force the
		// entity stops.
		if(mbConstantVelocity) { mVecVelocity += acceleration * time; }
		else					{ mVecVelocity = acceleration * time; }

		Truncate(ref mVecVelocity, mfMaxSpeed);

		HelperVec.x = mVecVelocity.x * time;
		HelperVec.y = mVecVelocity.y * time;

        mTrsOwn.position += HelperVec;
        
        // Heading and side change only while the entity moves, so a stopped entity keeps its last
        // heading.
        if (mVecVelocity.magnitude > 0.00001f)
        {        
			
			mVecHeading = mVecVelocity.normalized;
			
			mVecSide.x = mVecHeading.y;
			
			mVecSide.y = -mVecHeading.x;
		}
        
		// Resets the speed to 1 after the move, so the next frame's acceleration adds to a
		// unit-length velocity.
		if(mbConstantVelocity && mbNormalizeConstantVelocity) mVecVelocity.Normalize();


        // Atan2 gives the heading angle; heading (0,1) yields 90 degrees about the z axis.
        if (mbRotateToDirection && mVecHeading != Vector2.zero )
        {
            // Stuff on how to properly shmuve and turn a VS2
            float angleRot = Mathf.Atan2(mVecHeading.y, mVecHeading.x) * Mathf.Rad2Deg;

            transform.rotation = Quaternion.AngleAxis(angleRot, Vector3.forward);
        }
	}

    /// <summary>
    /// Clamps the length first: with max 5, the vector (6,8) of length 10 becomes (3,4). The
    /// per-axis checks then cap any component still above max.
    /// </summary>
    private void Truncate(ref Vector2 vec, float max)
    {
        if (vec.magnitude > max)
        {
            vec = vec.normalized * max;
        }

        if (vec.x > max)
        {
            vec.x = max;
        }

        if (vec.y > max)
        {
            vec.y = max;
        }
    }

    #endregion

}
