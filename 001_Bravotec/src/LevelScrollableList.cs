/*
 * Fills a scroll view with one entry for each level whose character and scene match the current
 * selection, and steps its scrollbar. The first call builds the list. Later calls destroy the
 * entries made before and build the list again, so it follows changes to the selection or to level
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelScrollableList : MonoBehaviour {

    public GameObject SelectableLevelPrefab;

    /// <summary>
    /// Entries created by the last population; null until the first call.
    /// </summary>
    private List<GameObject> Levels;

    public UnityEngine.UI.Scrollbar scrollbarRef;

	public void PopulateScrollableList () {
        if (Levels == null)//to avoid the list to be populated over and over again :{}
        {
            Levels = new List<GameObject>();
            // Only objects of level type count, and for them unlockedObject is read as a level.
            foreach (KeyValuePair<string, Bravotec.Generics.GeneralData.GUTUObject> item in LevelGameManager.GetInstance().dicAllObjects)
            {
                if (item.Value.unlockedType == UnlockType.Level)
                {
                    UGameLevel GameLevel = item.Value.unlockedObject as UGameLevel;
                    if (GameLevel.CharacterToUse == LevelGameManager.GetInstance().CharacterSelected && GameLevel.SceneToUse == LevelGameManager.GetInstance().SceneSelected)
                    {
                        GameObject go = GameObject.Instantiate(SelectableLevelPrefab) as GameObject;
                        SelectableLevel sl = go.GetComponent<SelectableLevel>();
                        // The level name becomes both the object name and the entry's own name
                        // field.
                        go.name = sl.LevelName = GameLevel.levelName;
                        go.transform.SetParent(GetComponent<UnityEngine.UI.ScrollRect>().content);
                        // Resets the scale that SetParent may change when it keeps the world
                        // transform.
                        go.transform.localScale = new Vector3(1, 1, 1);
                        sl.LevelNumber.text = GameLevel.LevelIndex.ToString();
                        // Only turns the padlock off and the check mark on; otherwise the prefab's
                        // own state stays.
                        if (!GameLevel.IS_LOCKED)
                            sl.PadLock.SetActive(false);
                        if (GameLevel.IS_COMPLETED)
                            sl.CheckMark.SetActive(true);
                        Levels.Add(go);
                    }
                }
            }
        }
        else
        {
            foreach (GameObject obj in Levels)
            {
                // Destroyed at once so old entries do not remain in the content during this
                // rebuild.
                DestroyImmediate(obj);
            }
            Levels = new List<GameObject>();
            foreach (KeyValuePair<string, Bravotec.Generics.GeneralData.GUTUObject> item in LevelGameManager.GetInstance().dicAllObjects)
            {
                if (item.Value.unlockedType == UnlockType.Level)
                {
                    UGameLevel GameLevel = item.Value.unlockedObject as UGameLevel;
                    if (GameLevel.CharacterToUse == LevelGameManager.GetInstance().CharacterSelected && GameLevel.SceneToUse == LevelGameManager.GetInstance().SceneSelected)
                    {
                        GameObject go = GameObject.Instantiate(SelectableLevelPrefab) as GameObject;
                        SelectableLevel sl = go.GetComponent<SelectableLevel>();
                        go.name = sl.LevelName = GameLevel.levelName;
                        go.transform.SetParent(GetComponent<UnityEngine.UI.ScrollRect>().content);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        sl.LevelNumber.text = GameLevel.LevelIndex.ToString();
                        if (!GameLevel.IS_LOCKED)
                            sl.PadLock.SetActive(false);
                        if (GameLevel.IS_COMPLETED)
                            sl.CheckMark.SetActive(true);
                        Levels.Add(go);
                    }
                }
            }
        }
        
	}
	
    /// <summary>
    /// true moves the bar up by a tenth and false moves it down; a step happens only while the
    /// value is short of that end.
    /// </summary>
    public void MoveScrollRect (bool direction)
    {
        if (direction)
        {
            if (scrollbarRef.value < 1)
                scrollbarRef.value += 0.1f;
        }
        else
        {
            if (scrollbarRef.value > 0)
                scrollbarRef.value -= 0.1f;
        }
	}
}
