using UnityEngine;

public class MMsTART : MonoBehaviour {

	private JobBehavior job;
	// Use this for initialization
	void Start () {
		job = new JobBehavior();
		job.Start();
		job.LoadLevel("Mexico");
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(job.ProgressLevelDone());
		if(job.LevelIsReady())
		{
			job.ActivateScene();
		}
	}
}
