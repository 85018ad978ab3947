using UnityEngine;

public class Arrow : MonoBehaviour {

    /// <summary>
    /// Arrow fill.
    /// </summary>
    public GameObject _objArrowFill;

    /// <summary>
    /// The mat arrow transparency material
    /// </summary>
    private Material matArrowTransparency;

    /// <summary>
    /// Start hook function.
    /// </summary>
    public void Start()
    {
        if(_objArrowFill == null)
        {
            Debug.LogError("Reference of " + gameObject.name + " ObjArrowFill");
        }
        // The material is cached once so that AssignForceIndicator does not look it up on every
        // call.
        matArrowTransparency = _objArrowFill.GetComponent<SpriteRenderer>().material;
    }


    /// <summary>
    /// Method in charge of assigning the amount of force to be shown to the player on the shooting arrow mechanic
    /// </summary>
    /// <param name="amount">arrow fill amount</param>
    public void AssignForceIndicator(float amount)
    {
        // Fetched here as well in case this runs before Start.
        if(matArrowTransparency == null)
        {
            matArrowTransparency = _objArrowFill.GetComponent<SpriteRenderer>().material;
        }
        // Reading .material gives this renderer its own instance, so setting _Offset changes only
        // this arrow.
        matArrowTransparency.SetFloat("_Offset", amount);
    }

}
