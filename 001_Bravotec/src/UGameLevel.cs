/*
 * Serializable unlockable level that saves and loads itself as binary files. Save targets the
 * persistent level path during play and the resources path otherwise. When a persistent save
 * exists, Load keeps progress from the save (level name, lock, completion, current score, state).
 * It takes layout and rules from the resources copy: scene, character, win score, balls, saved
 * objects, fame cost, next level, menu index and unlock chains. Without a save, every field comes
 * from resources.
 */
using System;
using UnityEngine;
using Bravotec.Serialization;
using Bravotec.Constants;
using Bravotec.Interfaces;
using System.IO;

[Serializable]
public class UGameLevel : UnlockableObject, IUnlockableType, ISystemSaverLoader {
	
    public string levelName;
    public string SceneToUse;
    public string CharacterToUse;
    public int scoreToWinLevel;
    public int CurrentScore;
    public BallObject[] arrBallObject;
    public ObjectSaver[] ObjectsSaver;
    public int fameToUnlock;
    public string NextLevelToLoad;
    //Variable use to correctly display the levels at the menu.
    [Tooltip("Variable use to correctly display the levels at the menu.")]
    public int LevelIndex;
	
	public UGameLevel()
		: base()
	{
		
	}
	
	public override UnlockType GetUnlockType()
	{
		return enumObjectType = UnlockType.Level;
	}
	
	public void Save(string dataName, bool isInGame = false)
    {
        if (isInGame)
        {
            // During play, data goes to the persistent path; otherwise it goes to the resources
            // save path, which Load reads back through the resources load path.
            Bravotec.Serialization.SerializeWithBinary<UGameLevel>.Save(Bravotec.Constants.Game.PersistentBinaryFileLevelPath, dataName, this);
        }
        else { Bravotec.Serialization.SerializeWithBinary<UGameLevel>.Save(Bravotec.Constants.Game.ResourcesToSaveBinaryFileLevelPath, dataName, this); }
    }
	
	public void Load (string dataName, bool isInGame = false)
    {
        // gen aliases this and is passed by ref to the loaders, which may fill it in place or
        // replace it.
        UGameLevel gen = this;
        UGameLevel genValuesToLoad = new UGameLevel();

        if (isInGame)
        {
            // The merged branch runs only when path + dataName + extension exists on disk.
            if (File.Exists(Game.PersistentBinaryFileLevelPath + dataName + Game.binaryFileType))
            {
                SerializeWithBinary<UGameLevel>.PersistentLoad(Game.PersistentBinaryFileLevelPath, dataName, ref gen);
                SerializeWithBinary<UGameLevel>.Load(Game.ResourcesToLoadBinaryFileLevelPath, dataName, ref genValuesToLoad);

                levelName = gen.levelName;
                SceneToUse = genValuesToLoad.SceneToUse;
                CharacterToUse = genValuesToLoad.CharacterToUse;
                // From here on, design values come from genValuesToLoad and progress from gen;
                // mixing them up would reset progress or freeze level data at the moment of
                // saving.
                scoreToWinLevel = genValuesToLoad.scoreToWinLevel;
                IS_LOCKED = gen.isLocked;
                IS_COMPLETED = gen.isCompleted;
                enumObjectType = gen.GetUnlockType();
                objects = genValuesToLoad.objects;
                sounds = genValuesToLoad.sounds;
                nextToUnlockWhenUnlocked = genValuesToLoad.nextToUnlockWhenUnlocked;
                nextToUnlockWhenComplete = genValuesToLoad.nextToUnlockWhenComplete;
                arrBallObject = genValuesToLoad.arrBallObject;
                ObjectsSaver = genValuesToLoad.ObjectsSaver;
                fameToUnlock = genValuesToLoad.fameToUnlock;
                // Score is player progress, so it comes from the save, not from resources.
                CurrentScore = gen.CurrentScore;
                NextLevelToLoad = genValuesToLoad.NextLevelToLoad;
                LevelIndex = genValuesToLoad.LevelIndex;
                enumObjectState = gen.enumObjectState;
                return;

            }
            Bravotec.Serialization.SerializeWithBinary<UGameLevel>.Load(Bravotec.Constants.Game.ResourcesToLoadBinaryFileLevelPath, dataName, ref gen);
        }
        else { Bravotec.Serialization.SerializeWithBinary<UGameLevel>.Load(Bravotec.Constants.Game.ResourcesToLoadBinaryFileLevelPath, dataName, ref gen); }
        // A null load returns silently, leaving the current values.
        if(gen == null) {
            return;
        }
        levelName = gen.levelName;
        SceneToUse = gen.SceneToUse;
        CharacterToUse = gen.CharacterToUse;
        scoreToWinLevel = gen.scoreToWinLevel;
        IS_LOCKED = gen.isLocked;
        IS_COMPLETED = gen.isCompleted;
        enumObjectType = gen.GetUnlockType();
        objects = gen.objects;
        sounds = gen.sounds;
        nextToUnlockWhenUnlocked = gen.nextToUnlockWhenUnlocked;
        nextToUnlockWhenComplete = gen.nextToUnlockWhenComplete;
        arrBallObject = gen.arrBallObject;
        ObjectsSaver = gen.ObjectsSaver;
        fameToUnlock = gen.fameToUnlock;
        CurrentScore = gen.CurrentScore;
        NextLevelToLoad = gen.NextLevelToLoad;
        LevelIndex = gen.LevelIndex;                
        enumObjectState = gen.enumObjectState;
    }
	
	
		
}
