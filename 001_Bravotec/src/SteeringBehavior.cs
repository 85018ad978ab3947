using UnityEngine;

/// <summary>
/// 3D helpers that return only a unit direction, with no speed.
/// </summary>
public class SteeringBehaviors
{
	public static Vector3 Seek(Vector3 A, Vector3 B)
	{
		return Vector3.Normalize(B - A);
	}
	
	public static Vector3 Flee (Vector3 A, Vector3 B)
	{
		return Vector3.Normalize(A - B);		
	}



}




/// <summary>
/// Forces are added through AddForce and consumed by Calculate, which MovingEntity2D calls once per
/// frame.
/// </summary>
public class SteeringBehaviors2D
{

	private MovingEntity2D mRefEntity;
	
	private Vector2 mVecAccumalteForce;
	private Vector2 mVecHelperPosition;
	
	
	public SteeringBehaviors2D(ref MovingEntity2D AIEntity)
	{
		mRefEntity = AIEntity;
		mVecHelperPosition = new Vector2(0,0);
	}

	#region Manipulantes
	#region GeneralBehaviors
	public Vector2 Seek(Vector2 targetPos)
	{
		// The desired velocity points at the target at max speed. The force is whatever turns the
		// current velocity into it.
		Vector2 desireVelocity = (targetPos - mRefEntity.ENTITY_POSITION).normalized * mRefEntity.ENTITY_MAX_SPEED;

		return desireVelocity - mRefEntity.ENTITY_VELOCITY;
	}

	/// <summary>
	/// Usa la logica del Seek para hacer que vaya a la posicion MANDADA y envie el StreeringForce contrario a este
	/// Asi que hace que huya 
	/// </summary>
	/// <param name="targetPos"></param>
	/// <returns></returns>
	public Vector2 Flee(Vector2 targetPos, bool usePanicDistance = false, float panicDistance = 20)
	{
		// Outside panicDistance it returns no force.
		if(usePanicDistance)
		{
			if(Vector2.Distance(targetPos, mRefEntity.ENTITY_POSITION) > panicDistance)
			{ return Vector2.zero; }
		}

		Vector2 desireVelocity = (mRefEntity.ENTITY_POSITION - targetPos).normalized * mRefEntity.ENTITY_MAX_SPEED;
		
		return desireVelocity - mRefEntity.ENTITY_VELOCITY;
	}

	/// <summary>
	/// Implementa el uso de desaceleracion que requiere cuando va a llegar al objetivo
	/// </summary>
	/// <param name="targetPos"></param>
	/// <param name="deceleration"></param>
	/// <returns></returns>
	public Vector2 Arrive(Vector2 targetPos, EnumDeceleration deceleration)
	{
		Vector2 toTargetVector = targetPos - mRefEntity.ENTITY_POSITION;

		float dist = toTargetVector.magnitude;


		if(dist > 0.0f)
		{
			// speed = dist / (3, 2 or 1) × 0.3, capped at max speed. Example: dist 6 at normal
			// gives 0.9. Any other enum value leaves speed at 0, which brakes to a stop.
			const float AggrigationDuration = 0.3f;

			float speed = 0;
			
			switch(deceleration)
			{
				case EnumDeceleration.slow:
				speed = (dist/3) * AggrigationDuration;
				break;
				
				case EnumDeceleration.normal:
				speed = (dist/2) * AggrigationDuration;
				break;
				
				case EnumDeceleration.fast:
				speed = (dist/1) * AggrigationDuration;
				break;
			}


			speed = Mathf.Min(speed, mRefEntity.ENTITY_MAX_SPEED);

			Vector2 desireVelocity = toTargetVector * speed / dist;
			
			return desireVelocity - mRefEntity.ENTITY_VELOCITY;
		}

		// Already at the target, so no force.
		return Vector2.zero;
	}

	public Vector2 Pursuit(MovingEntity2D entity)
	{
		return Seek(PredictPosition(entity));
	}

	public Vector2 Evade(MovingEntity2D entity)
	{
		return Flee(PredictPosition(entity));
	}

	/// <summary>
	/// Donde estara la entidad: su posicion mas su velocidad por el tiempo de anticipacion
	/// (la distancia entre la velocidad maxima propia mas la velocidad de la entidad)
	/// </summary>
	private Vector2 PredictPosition(MovingEntity2D entity)
	{
		// lookAheadTime = distance / (own max speed + target's speed). Example: 10 apart, max 4,
		// target speed 1 gives 2 s, so the prediction is position + velocity × 2.
		float lookAheadTime = (entity.ENTITY_POSITION - mRefEntity.ENTITY_POSITION).magnitude / (mRefEntity.ENTITY_MAX_SPEED + entity.ENTITY_VELOCITY.magnitude);

		return entity.ENTITY_POSITION + entity.ENTITY_VELOCITY * lookAheadTime;
	}
	#endregion
	#endregion

	#region ForceApplication
	public void AddForce(Vector2 force)
	{
		mVecAccumalteForce += force;
	}

	/// <summary>
	/// Throws away anything accumulated and keeps only this force.
	/// </summary>
	public void AddAndCleanAccumulateForce(Vector2 force)
	{
		mVecAccumalteForce = Vector2.zero;

		mVecAccumalteForce = force;
	}
	#endregion

	#region CAlcular Force
	public Vector2 Calculate()
	{
		Vector2 mVecSteeringForce = mVecAccumalteForce;

		// Clears the accumulator, so every force applies for one frame only.
		mVecAccumalteForce = Vector2.zero;

		return mVecSteeringForce;	
	}
	#endregion
}
