/*
 * Top-level game controller living on the persistent _MasterGame object. GetInstance finds or adds
 * the component and calls Begin. Begin builds a three-state machine (load, core, idle), switches
 * it to the load state and reports an app-open event to the server. Update forwards each frame's
 * delta time to the state machine. Scene changes go through Application.LoadLevel, either by name
 * or with the scene stored in UNITY_SCENE.
 */
using UnityEngine;

using Bravotec.Constants;
using Bravotec.Security;
using Bravotec.Server;

public class GeneralGameManager : MovingEntity2D
{

    private CoreGame stateCoreGame;
    private LoadGame stateLoadGame;
    private IdleGame stateIdleGame;
    public FSM<string, GeneralGameManager> finiteStateMachine;

	private TutorialState tutorialState = TutorialState.PartA;
 
    private string SceneToLoad;

    private static GeneralGameManager mInstance = null;

	private ServerCall.ServerCallComplete OnAppOpen;

    public static GeneralGameManager GetInstance()
    {
        
        if (mInstance == null)
        {

            GameObject GM = GameObject.Find("_MasterGame");
            if (GM == null)
            {
                GM = new GameObject("_MasterGame");
                DontDestroyOnLoad(GM);
            }

            GeneralGameManager tmpComponent = GM.GetComponent<GeneralGameManager>();

            if (tmpComponent == null)
            {
                mInstance = GM.AddComponent<GeneralGameManager>();
            }
            else
            {
                mInstance = tmpComponent;
            }

            mInstance.Begin();
        }


        return mInstance;

    }
	
	/// <summary>
	/// True only when tutorialState is Complete; the PartA starting value reads as false.
	/// </summary>
	public bool IS_TUTORIAL_COMPLETE
	{
		get
		{	
			switch(tutorialState)
			{
				case TutorialState.Complete:
					
					return true;
				default:
				
					return false;
			}
		} 
	}

    public string UNITY_SCENE
    {
        get { return SceneToLoad; }

        set { SceneToLoad = value; }
    }

    public override void Begin()
    {
		
        base.Begin();
		// Keeps this component's object across scene loads, including when Begin runs on a
		// component that was placed in a scene.
		DontDestroyOnLoad (this);

        if (finiteStateMachine == null)
        {
            GeneralGameManager thisComponent = this;
            stateLoadGame = new LoadGame(ref thisComponent);
            stateCoreGame = new CoreGame(ref thisComponent);
            stateIdleGame = new IdleGame(ref thisComponent);
            // The machine must be assigned before the first ChangeState, because LoadGame.Enter
            // switches state through m_Entity.finiteStateMachine.
            finiteStateMachine = new FSM<string, GeneralGameManager>(this);
            finiteStateMachine.AddState("LOADGAME", stateLoadGame);
            finiteStateMachine.AddState("COREGAME", stateCoreGame);
            finiteStateMachine.AddState("IDLEGAME", stateIdleGame);
            finiteStateMachine.ChangeState("LOADGAME");
        }

		// AppOpen removes itself from OnAppOpen when the server call reports back, so each
		// subscription fires only once.
		OnAppOpen += AppOpen;

		WWWForm response = new WWWForm ();
		
		response.AddField(Game.TASK,Game.OPEN_APP);
		response.AddField(Game.USER_ID,UserPlayerManager.mIDIdentifier);
		
		

		ServerCall.GetInstance ().CallServerWithMessage (Game.SERVER_TEST,response,OnAppOpen);

    }

	void AppOpen(ServerMesagge msg)
	{
		OnAppOpen -=AppOpen;
		switch(msg)
		{
			case ServerMesagge.Complete:
				Debug.Log("app Open");
				break;
			case ServerMesagge.Error:
				break;
			case ServerMesagge.Incomplete:
				break;
		}

	}

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        // Skips frames where Begin has not built the machine yet.
        if (finiteStateMachine != null)
        {
            finiteStateMachine.Update(Time.deltaTime);
        }
    }

    public GameState<GeneralGameManager> GetGeneralManagerState()
    {
        // Returns null when the current state is not a GameState<GeneralGameManager>.
        return (finiteStateMachine.GetActualState as GameState<GeneralGameManager>);
    }  

    public void ChangeToUnityScene(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }

    public void ChangeToUnityScene()
    {
        Application.LoadLevel(UNITY_SCENE);
    }
}
