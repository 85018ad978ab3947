/*
 * Serializable unlockable scene that saves and loads itself as binary files. Save uses the
 * persistent scene path during play and the resources path otherwise. When a persistent save
 * exists, Load keeps lock, completion, scene name and state from it and takes objects, sounds,
 * unlock chains and fame cost from the resources copy. Otherwise it reads all fields from
 * resources.
 */
using System;
using UnityEngine;
using Bravotec.Serialization;
using Bravotec.Constants;
using Bravotec.Interfaces;
using System.IO;

[Serializable]
public class UGameScene : UnlockableObject, IUnlockableType, ISystemSaverLoader {

    public string sceneName;
    public int fameToUnlock;

    public UGameScene()
        : base()
    {}

    public override UnlockType GetUnlockType()
	{
		// Both branches return Scene; the default branch also corrects a stored type that is not
		// Scene.
		switch(enumObjectType)
		{
		
			case UnlockType.Scene:
				return UnlockType.Scene;
				
			default:
				return enumObjectType = UnlockType.Scene;
		}
    }

    public void Save(string dataName, bool isInGame = false)
    {
        if (isInGame)
        {
            Bravotec.Serialization.SerializeWithBinary<UGameScene>.Save(Bravotec.Constants.Game.PersistentBinaryFileScenePath, dataName, this);
        }
        else { Bravotec.Serialization.SerializeWithBinary<UGameScene>.Save(Bravotec.Constants.Game.ResourcesToSaveBinaryFileScenePath, dataName, this); }
    }

    public void Load (string dataName, bool isInGame = false)
    {
        // gen begins as this and is passed by ref, so a loader may fill it in place or hand back
        // another instance.
        UGameScene gen = this;
        UGameScene genValuesToLoad = new UGameScene();

        if (isInGame)
        {
            // Only an existing persistent file at path + dataName + extension takes the merged
            // branch.
            if (File.Exists(Game.PersistentBinaryFileScenePath + dataName + Game.binaryFileType))
            {
                SerializeWithBinary<UGameScene>.PersistentLoad(Game.PersistentBinaryFileScenePath, dataName, ref gen);
                SerializeWithBinary<UGameScene>.Load(Game.ResourcesToLoadBinaryFileScenePath, dataName, ref genValuesToLoad);

                IS_LOCKED = gen.isLocked;
                IS_COMPLETED = gen.isCompleted;
                sceneName = gen.sceneName;
                enumObjectType = gen.GetUnlockType();
                objects = genValuesToLoad.objects;
                sounds = genValuesToLoad.sounds;
                nextToUnlockWhenUnlocked = genValuesToLoad.nextToUnlockWhenUnlocked;
                nextToUnlockWhenComplete = genValuesToLoad.nextToUnlockWhenComplete;
                fameToUnlock = genValuesToLoad.fameToUnlock;
                enumObjectState = gen.enumObjectState;
                return;
            }
            Bravotec.Serialization.SerializeWithBinary<UGameScene>.Load(Bravotec.Constants.Game.ResourcesToLoadBinaryFileScenePath, dataName, ref gen);
        }
        else { Bravotec.Serialization.SerializeWithBinary<UGameScene>.Load(Bravotec.Constants.Game.ResourcesToLoadBinaryFileScenePath, dataName, ref gen); }

        // A null result returns without touching the fields.
        if (gen == null)
        {
            return;
        }
        IS_LOCKED = gen.isLocked;
        IS_COMPLETED = gen.isCompleted;
        sceneName = gen.sceneName;
        // Through GetUnlockType this always resolves to Scene.
        enumObjectType = gen.GetUnlockType();
        objects = gen.objects;
        sounds = gen.sounds;
        nextToUnlockWhenUnlocked = gen.nextToUnlockWhenUnlocked;
        nextToUnlockWhenComplete = gen.nextToUnlockWhenComplete;
        fameToUnlock = gen.fameToUnlock;
        enumObjectState = gen.enumObjectState;
    }
}
