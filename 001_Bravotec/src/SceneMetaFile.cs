/*
 * Serializable per-scene data adding sounds and the fame required to unlock.
 */
using Bravotec.Generics;
[System.Serializable]
public class SceneMetaFile : MyMetaFile
{
    public GeneralData.GSSound[] sounds;
    public int fameToUnlock;

}
