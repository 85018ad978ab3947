using UnityEngine;
using UnityEngine.UI;

public class BallsInfo : MonoBehaviour 
{
    /// <summary>
    /// Ball image reference.
    /// </summary>
    public Image BallImageRef;
    /// <summary>
    /// Ball qunatity.
    /// </summary>
    public Text BallTextRef;
}
