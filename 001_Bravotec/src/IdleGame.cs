/*
 * Idle state of GeneralGameManager: its lifecycle hooks do nothing, and ChangeToState passes a
 * state key such as "COREGAME" to the owner's state machine.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class IdleGame : GameState<GeneralGameManager>
{
    public IdleGame(ref GeneralGameManager manager)
    {
        m_Entity = manager;
    }
    

    public override void Enter()
    {
    }
        
    public override void Execute(float delta)
    {
        
    }

    public override void Exit()
    {
        
    }

    public override void ChangeToState(string sState)
    {
        m_Entity.finiteStateMachine.ChangeState(sState);
    }

    
}
