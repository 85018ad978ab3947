/*
 * Declares the current level won through the level manager.
 */
using UnityEngine;

public class KillTheLevel : MonoBehaviour {

    public void KillLevel()
    {
        LevelGameManager.GetInstance().Win();
    }
}
