/*
 * Base for GeneralGameManager states; every hook defaults to false or does nothing, so a state
 * overrides only the operations it handles.
 */
using UnityEngine;

public abstract class GameState<T> : State<T>
{
    public virtual bool ReloadLevel() { return false; }
    public virtual bool LoadScene(string scene, string level) { return false; }
    public virtual bool BuildScene() { return false; }
    public virtual bool SaveGame() { return false; }
    public virtual void ChangeToState(string sState) { }
    public virtual void UpdateUI() { }
    public virtual bool LoadDataFromServer() { return false; }
}
