/*
 * Extension helpers that move between 2D and 3D vectors, add the x and y of one vector onto
 * another, and build a rotation that points along a direction.
 */
using UnityEngine;

public static class MathfConverter  {

    /// <summary>
    /// The result is taken from the second argument only.
    /// </summary>
    public static Vector2 convertTo(this Vector3 v, Vector3 v3)
    {
        return new Vector2( v3.x, v3.y );
    }
    /// <summary>
    /// Drops z, so (1,2,5) becomes (1,2).
    /// </summary>
    public static Vector2 convertTo(this Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }
    public static Vector3 convertTo(this Vector2 v2)
    {
        return new Vector3(v2.x, v2.y, 0);
    }
    public static Vector2 sum(this Vector2 v2, Vector3 v3)
    {
        v2.x += v3.x;
        v2.y += v3.y;

        return v2;
    }
    public static Vector3 sum(this Vector3 v3, Vector2 v2)
    {
        v3.x += v2.x;
        v3.y += v2.y;
        // z is forced to 0, so (1,2,5) plus (3,4) gives (4,6,0).
        v3.z = 0;

        return v3;
    }
    public static Quaternion GetRotationInBaseToPosition(this Quaternion q, float y, float x, Vector3 axis)
    {
        // Atan2 returns radians and the factor turns them into degrees, so y=1 and x=1 give a 45
        // degree turn about axis.
        float result = Mathf.Atan2(y, x) * 180 / Mathf.PI;
        return Quaternion.AngleAxis(result, axis);
    }
    public static void GetMaxDistanceFrom(this Transform trs)
    {
    }
}
