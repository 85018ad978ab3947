/*
 * Serializable per-character data holding sounds, store price and the fame required to unlock.
 */
using Bravotec.Generics;
[System.Serializable]
public class CharacterMetaFile : MyMetaFile
{
    public GeneralData.GSSound[] sounds;
    public int priceInStore;
    public int fameToUnlock;

}
