using System;

public enum AdLocation{
	WIN,
	LOOSE,
	RESTART,
	DEFAULT,
}

public enum BallType {
	Normal,
	Soccer,
	Rugby,
	Bowling,
	Bomb,
	Beach,
	All
}

public enum EnumDeceleration
{
	slow = 1,
	normal = 2,
	fast = 3
}

internal interface IBegin
{
	void Begin();
}

internal interface IStart
{
	void Start();
}

[Serializable]
public enum UnlockState{
    Blocked,
    Unlocked,
    Complete
}

[Serializable]
public enum UnlockType{
    Character,
    Scene,
    Level,
    Achievement,
    None
}


public enum VictorySide
{
	up,
	rigth
}
