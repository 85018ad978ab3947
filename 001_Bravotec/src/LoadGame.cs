/*
 * Start-up state. Its constructor creates every shared manager through their GetInstance calls and
 * turns on single-object raycasting. This leaves gameLoaded true, so Enter always switches
 * straight to IDLEGAME.
 */
using UnityEngine;

public class LoadGame : GameState<GeneralGameManager>
{

    private bool gameLoaded;

    private float fTimerOfState;

    public LoadGame(ref GeneralGameManager manager)
    {
        m_Entity = manager;

        AdsManager.GetInstance();
        StoreManager.GetInstance();
        LanguageManager.GetInstance();
        LevelGameManager.GetInstance();
        UserPlayerManager.GetInstance();
        InputManager.GetInstance().RaycastSingleObject = true;
		FacebookManager.GetInstance();
		gameLoaded = true;
	}

    public override void Enter()
    {

        if (gameLoaded)
        {


            m_Entity.finiteStateMachine.ChangeState("IDLEGAME");
        }
        
    }
    public override void Execute(float delta)
    {

        // Adds up the time spent in this state from the per-frame delta.
        fTimerOfState += delta;

    }


    public override void Exit()
    {

    }




   

}
