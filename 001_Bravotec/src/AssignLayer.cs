using UnityEngine;

public class AssignLayer : MonoBehaviour 
{
    /// <summary>
    /// Layer to assign.
    /// </summary>
    public int LayerToAssign;

    /// <summary>
    /// Start hook function.
    /// </summary>
    void Start()
    {
        // Layer indices run from 0 to 31; the layer is set once, at Start.
        gameObject.layer = LayerToAssign;
    }

}
