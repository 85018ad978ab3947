using UnityEngine;

public class CameraControl : MonoBehaviour {


    public float MAXSCALE;

    public float MINSCALE;

    public float zoomScale;

    public float zoomBackPercentage;

    private float initFingerDistance;

    private float initCameraSize;

    private float actualFingerDistance;

    private float proportion;

    /// <summary>
    /// Starts at -1, so before any pinch the camera eases toward the near-minimum size.
    /// </summary>
    private int zoomDistance = -1;

    private float deltaPos;

    // Update is called once per frame
    void Update() {

        //if we have two fingers going on the screen
        if (Input.touchCount == 2) {

            //this condition only triggers one time, when the player put the second finger in the screen
            if (Input.GetTouch(1).phase == TouchPhase.Began) {

                //we store the distance between the fingers
                initFingerDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

                //we store the camera size fot future reference or further calculations
                initCameraSize = Camera.main.orthographicSize;

            }

            // distance between the fingers in the actual frame
            actualFingerDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

            //we get the proportion of how much the fingers moved to calculate how much we have to shrink the camera
            deltaPos = actualFingerDistance / initFingerDistance - 1;

            //the closer the fingers the more the camera has to shrink or the biggest the distance more the camera has to enlarge
            proportion = 1 / (1 + deltaPos * zoomScale);

            // we change the camera size according to the fingers distance and normalize the result between the minimun and maximum camera size setted
            Camera.main.orthographicSize = Mathf.Clamp(proportion * initCameraSize, MINSCALE, MAXSCALE);

            //check if the camera are zooming or defocusing
            if (Camera.main.orthographicSize == MAXSCALE)
            {
                zoomDistance = 1;
            }
            else if (Camera.main.orthographicSize == MINSCALE) 
            {
                zoomDistance = -1;
            }
            else
	        {
	            zoomDistance = 0;
	        }

        }
        else if (zoomDistance == 1 ) 
        { 
            //here if the fingers are separed to the maximum lerp the camera size to a zoom back from the maximum zoom
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, MAXSCALE - MAXSCALE * zoomBackPercentage * 0.01f, Time.deltaTime * 10f);
        }
        else if (zoomDistance == -1) 
        {
            //here if the fingers are very close together to the minimun lerp the camera size to a zoom were is still pretty close to the object.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, MINSCALE + MAXSCALE * 0.05f, Time.deltaTime * 10f);
        }

    }// end of update
}
