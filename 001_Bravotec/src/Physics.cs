using UnityEngine;

public class Physics : MonoBehaviour
{
    //Returns ONLY X and Y of the vector in case Your game is in 2D
    public static Vector2 ElasticCollisionEntities(MovingEntity2D A, MovingEntity2D B)
    {
        // One-dimensional elastic collision formula applied per axis: A's velocity after hitting
        // B. With equal masses the first term is 0 and A takes B's velocity.
        return (A.ENTITY_MASS - B.ENTITY_MASS) / (A.ENTITY_MASS + B.ENTITY_MASS) * A.ENTITY_VELOCITY + 2 * B.ENTITY_MASS / (A.ENTITY_MASS + B.ENTITY_MASS) * B.ENTITY_VELOCITY;
    }
    /// <summary>
    /// Returns the unit direction from B's bounds centre toward A's; with equal centres the vector
    /// stays zero.
    /// </summary>
    public static Vector2 CollisionBetweenCircles(CircleCollider2D A, Collider2D B)
    {
        Vector2 toReturn = B.bounds.center - A.bounds.center;
        Vector2 v = toReturn * -1;
        v.Normalize();
        return v;

    }
}
