using UnityEngine;

public class JobBehavior : BaseThread {

	private MonoBehaviour mono;
	private AsyncOperation async;
	// Use this for initialization
	public override void Start ()
	{
	base.Start();
		mono = new MonoBehaviour();
	}
	
	public void LoadLevel(string level)
	{
		async = Application.LoadLevelAsync(level);
	}

	public void Mine()
	{
		Debug.Log("Entering");

	}

	public bool LevelIsReady()
	{
		return false;
	}

	public float ProgressLevelDone()
	{
		return 0;
	}

	public void ActivateScene()
	{
		OnFinished();
	}

	protected override void OnFinished ()
	{
	}

	protected override void ThreadFunction ()
	{
		base.ThreadFunction();
	}

}
