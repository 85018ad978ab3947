/*
 * Serializable unlockable character that saves and loads itself as binary files. Save writes to
 * the persistent character path during play and to the resources path otherwise. When a persistent
 * save exists, Load merges two sources: player progress such as lock, completion, premium and
 * state comes from the save, while store price, fame cost, objects, sounds and unlock chains come
 * from the resources copy. Without a save, Load reads everything from resources.
 */
using System;
using UnityEngine;
using Bravotec.Serialization;
using Bravotec.Constants;
using Bravotec.Interfaces;
using System.IO;

[Serializable]
public class UCharacter : UnlockableObject, IUnlockableType, ISystemSaverLoader
{
	public string characterName;
    public float priceInStore;
    public int fameToUnlock;
    public bool isPremium; 
	
	public UCharacter():base()
	{
		
	}
	
	public override UnlockType GetUnlockType()
	{
		return enumObjectType = UnlockType.Character;
	}
	
	public void Save(string dataName, bool isInGame = false)
    {
        if (isInGame)
        {
            Bravotec.Serialization.SerializeWithBinary<UCharacter>.Save(Bravotec.Constants.Game.PersistentBinaryFileCharacterPath, dataName, this);
        }
        else { Bravotec.Serialization.SerializeWithBinary<UCharacter>.Save(Bravotec.Constants.Game.ResourcesToSaveBinaryFileCharacterPath, dataName, this); }
    }
	
	public void Load (string dataName, bool isInGame = false)
    {
        // gen starts as this and is passed by ref, so the loader may fill this object or swap in
        // another one whose fields are then copied below.
        UCharacter gen = this;
        UCharacter genValuesToLoad = new UCharacter();
        if (isInGame)
        {
            // The file name is path + dataName + extension; only an existing save takes the merged
            // branch.
            if (File.Exists(Game.PersistentBinaryFileCharacterPath + dataName + Game.binaryFileType))
            {
                SerializeWithBinary<UCharacter>.PersistentLoad(Game.PersistentBinaryFileCharacterPath, dataName, ref gen);
                SerializeWithBinary<UCharacter>.Load(Game.ResourcesToLoadBinaryFileCharacterPath, dataName, ref genValuesToLoad);

                IS_LOCKED = gen.isLocked;
                IS_COMPLETED = gen.isCompleted;
                characterName = gen.characterName;
                // GetUnlockType also writes Character into gen, so this always yields Character.
                enumObjectType = gen.GetUnlockType();
                fameToUnlock = genValuesToLoad.fameToUnlock;
                objects = genValuesToLoad.objects;
                priceInStore = genValuesToLoad.priceInStore;
                sounds = genValuesToLoad.sounds;
                nextToUnlockWhenUnlocked = genValuesToLoad.nextToUnlockWhenUnlocked;
                nextToUnlockWhenComplete = genValuesToLoad.nextToUnlockWhenComplete;
                isPremium = gen.isPremium;
                enumObjectState = gen.enumObjectState;
                return;

            }
            Bravotec.Serialization.SerializeWithBinary<UCharacter>.Load(Bravotec.Constants.Game.ResourcesToLoadBinaryFileCharacterPath, dataName, ref gen);
        }
        else { Bravotec.Serialization.SerializeWithBinary<UCharacter>.Load(Bravotec.Constants.Game.ResourcesToLoadBinaryFileCharacterPath, dataName, ref gen); }

        // Stops with a log when the loader left gen null, keeping the current field values.
        if(gen == null) {
            UnityEngine.Debug.Log("dat error");
            return;
        }
        IS_LOCKED = gen.isLocked;
        IS_COMPLETED = gen.isCompleted;
        characterName = gen.characterName;
        enumObjectType = gen.GetUnlockType();		
        fameToUnlock = gen.fameToUnlock;
        objects = gen.objects;
        priceInStore = gen.priceInStore;
        sounds = gen.sounds;
        nextToUnlockWhenUnlocked = gen.nextToUnlockWhenUnlocked;
        nextToUnlockWhenComplete = gen.nextToUnlockWhenComplete;
        isPremium = gen.isPremium;
        enumObjectState = gen.enumObjectState;
    }
	
}
