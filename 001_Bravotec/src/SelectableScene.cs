/*
 * Handles a click on a map entry: unless locked, stores the scene name joined with the selected
 * character in the shared manager, refreshes the level list, then swaps the map screen for level
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableScene : MonoBehaviour 
{
	public GameObject PadLock;
	public string SceneName;
	public bool isLocked = true;
	public GameObject MapScreen;
	public GameObject SelectLevelScreen;
	public LevelScrollableList ScrollListRef;

	public void OnClick()
	{
		if(isLocked)
			return;

		LevelGameManager.GetInstance().SceneSelected = SceneName + LevelGameManager.GetInstance().CharacterSelected;  
		// Runs only after SceneSelected has been set.
		ScrollListRef.PopulateScrollableList();

		MapScreen.SetActive(false);
		SelectLevelScreen.SetActive(true);
	}

}
