/*
 * Unlockable achievement data with a name, a current score and an unlock score; GetUnlockType
 * stamps and returns Achievement, and the Save and Load bodies are empty.
 */
using Bravotec.Constants;
using Bravotec.Serialization;
using UnityEngine;
using Bravotec.Interfaces;

public class UAchievement : UnlockableObject, IUnlockableType, ISystemSaverLoader 
{
	public string achivementName;
    public int score;
    public int unlockScore;
	
	public UAchievement()
		: base()
	{
		
	}
	
	public override UnlockType GetUnlockType()
	{
		return enumObjectType = UnlockType.Achievement;
	}
	
	public void Save(string dataName, bool isInGame = false)
	{}
	
	public void Load (string dataName, bool isInGame = false)
	{}

}
