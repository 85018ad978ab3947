/*
 * Tracks whether an unlockable item is locked and completed, and lists the objects, sounds and
 * next items to unlock when it is unlocked or completed.
 */
using Bravotec.Constants;
using Bravotec.Generics;

[System.Serializable]
public class UnlockableObject
{

	protected UnlockType enumObjectType;
	public UnlockState enumObjectState;
	public GeneralData.GUSBObject[] objects;
	public GeneralData.GSEUObject[] nextToUnlockWhenUnlocked;
	public GeneralData.GSEUObject[] nextToUnlockWhenComplete;
	public GeneralData.GSSound[] sounds;
	protected bool isLocked = true;
	protected bool isCompleted =false;


	//this constructor MUST NEVER SET OBJECT TYPE, IT MUST BE SET BY THE CHILDREN CLASS
	public UnlockableObject(){
		this.isLocked = true;
		this.isCompleted = false;
		// A new item starts Blocked, locked and not completed.
		this.enumObjectState = UnlockState.Blocked;

	}

	public virtual UnlockType GetUnlockType(){ return enumObjectType; }
	public virtual UnlockState GetUnlockState(){ return enumObjectState; }

	public bool IS_LOCKED{ 
		get{ return isLocked;} 
		// Setting false also moves the state to Unlocked; setting true leaves enumObjectState
		// unchanged.
		set{ 
			isLocked = value; 
			if (!isLocked)
			{
				enumObjectState = UnlockState.Unlocked;
			}
		}
	}
	public bool IS_COMPLETED{ 
		get{ return isCompleted;} 
		set{ isCompleted = value; }
	}
    
	
   
    
}
