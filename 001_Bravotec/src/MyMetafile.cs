/*
 * Serializable base data holding a name and an object list; levels add unlock fame, score and
 * stars.
 */
using Bravotec.Generics;

[System.Serializable]
public class MyMetaFile
{
    public string name;
    public GeneralData.GUSBObject[] objects;
}
[System.Serializable]
public class LevelMetaFile : MyMetaFile
{
    public int fameToUnlock;
    public int levelScore;
    public int stars;
}
