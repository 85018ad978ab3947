using System;
using UnityEngine;

public class StartObject : MonoBehaviour {
	public string levelName;
	public bool TestLevel;
	
	// Use this for initialization
	void Start () {
		if(TestLevel == false)
			return;
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		GeneralGameManager.GetInstance();
		SoundManager.GetInstance();

		LevelGameManager.GetInstance().LoadLevel(string.Empty, levelName);
		DestroyImmediate(this);
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(TestLevel == true)
			return;
		if(level == 1)
		{
			SoundManager.GetInstance().StopAllSounds();
			LevelGameManager.GetInstance().LoadLevel(LevelGameManager.GetInstance().SceneSelected, LevelGameManager.GetInstance().LevelSelected);

		}
	}
}
