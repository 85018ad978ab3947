/*
 * Game state that accumulates time while active, passes state changes to the owning manager's
 * state machine and sends scene loads to the level manager, always reporting success.
 */
using UnityEngine;
using Parse;
using Bravotec.Constants;

public class CoreGame : GameState<GeneralGameManager> {

	private float fTimerOfState;

	public CoreGame(ref GeneralGameManager manager)
	{
		m_Entity = manager;
		fTimerOfState = 0f;
	}
	public override void Enter()
	{
	}
	public override void Execute(float delta)
	{
		fTimerOfState += delta;
	}
	public override void Exit()
	{
	}
	public override void ChangeToState(string sState) 
	{				
		m_Entity.finiteStateMachine.ChangeState(sState);
	}
	public override bool LoadScene(string scene = "", string level = "")
	{
		LevelGameManager.GetInstance().LoadLevel(scene,level);
		return true;
	}
}
