/*
 * Starts a level on click. A locked level is ignored; otherwise its name is stored as
 * LevelSelected, CoreGame is set as UNITY_SCENE and the game changes to RestScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableLevel : MonoBehaviour {
	
	public string LevelName;
	public Text LevelNumber;
	public GameObject PadLock;
	public GameObject CheckMark;
	
	public void OnClick()
	{
        
		if(LevelGameManager.GetInstance().dicAllObjects[LevelName].unlockedObject.IS_LOCKED)
		{
            return;
		}

        SoundManager.GetInstance().Play("button_location");
		LevelGameManager.GetInstance().LevelSelected = LevelName;
        

        GeneralGameManager.GetInstance().UNITY_SCENE = "CoreGame";

        GeneralGameManager.GetInstance().ChangeToUnityScene("RestScene");
    }
}
