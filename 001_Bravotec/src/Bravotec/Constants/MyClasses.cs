/*
 * Holds a generic finite state machine, a helper that frees memory before a scene change, and the
 * shared constants for keys, tags, paths and physics layers. FSM keeps its states in a dictionary
 * by key. The first non-null state added becomes current. ChangeState runs Exit on the current
 * state and Enter on the new one, and Update passes the frame time to the current state's Execute.
 * GameCleaner acts once from Start: it forces a garbage collection and unloads unused assets, with
 * short waits between, then asks GeneralGameManager to switch scenes. Game's constants are read by
 * the store, serialization and collision code.
 */
using UnityEngine;
using System.Collections;
using Bravotec.Generics;
using Bravotec.Serialization;
using System.Collections.Generic;
using System;

/// <summary>
/// CLASE FSM PARA EL CONTROL DE LOS ESTADOS
/// </summary>

/// <summary>
/// Clase para el manejo de la logica que contienen los estados
/// </summary>
#region FSM
public class FSM<KeyValue,EntityState>
{
	/// <summary>
	/// Maps each key to its state. AddState keeps the first state stored under a key and ignores
	/// any later one.
	/// </summary>
	private Dictionary<KeyValue,State<EntityState>> dicStrStates;
	
	private EntityState    m_entity;
    private State<EntityState> m_actualState;
    private State<EntityState> m_lastState;

    public FSM(EntityState entity)
	{
		m_entity = entity;
		dicStrStates = new Dictionary<KeyValue, State<EntityState>>();
	}

    public EntityState GetEntity
    {
        get { return m_entity; }
    }
    public State<EntityState> GetActualState
    {
        get
        {
            return m_actualState;
        }
    }

    public State<EntityState> GetLastState
    {
        get
        {
            return m_lastState;
        }
    }
    /// <summary>
    /// Implementa el cambio de estado atraves del sistema de FSM
    /// </summary>
    /// <typeparam name="newState"></typeparam>
	public void ChangeState(KeyValue newState)
	{
        State<EntityState> tempState;
		if(dicStrStates.TryGetValue(newState,out tempState))
		{
            if (tempState != null)
            {
                m_lastState = m_actualState;
                m_lastState.Exit();
                m_actualState = tempState;
            }	
            m_actualState.Enter();
		}
    }
	
    /// <summary>
    /// Metodo para añadir un estado al diccionario de estados
    /// </summary>
    /// <param name="value"></param>
    /// <param name="state"></param>
	public void AddState(KeyValue value, State<EntityState> state)
	{
		if(m_actualState == null)
		{
			m_actualState = state;
		}
		
		if(dicStrStates.ContainsKey(value))
		{
			return;
		}
		
		dicStrStates.Add(value, state);
	}

	
	
	/// <summary>
	/// delta is passed unchanged to Execute; with no current state the frame is skipped.
	/// </summary>
	public 	void		Update(float delta)
	{
		if(m_actualState != null)
		{
			m_actualState.Execute(delta);
		}
	}
	
}
#endregion

#region CleanGarbage
public class GameCleaner : MonoBehaviour
{
    // Use this for initialization
	void Start () 
	{
        StartCoroutine(CleanAllInGarbage());
	}

    /// <summary>
    /// Each step is separated by a 0.25 second wait, so the scene change is requested about half a
    /// second after Start.
    /// </summary>
    private IEnumerator CleanAllInGarbage()
    {
        System.GC.Collect();
        yield return new WaitForSeconds(0.25f);
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.25f);
        GeneralGameManager.GetInstance().ChangeToUnityScene();
    }
}
#endregion

#region Constants
namespace Bravotec.Constants
{
    public class Game
    {
        #region UpdateVersion
        public static readonly int UPDATE_VERSION       = 0;
        public static readonly int NEXT_UPDATE_VERSION  = 1;
        #endregion
        #region PersistantData
        /// <summary>
        /// These are the keys under which login details are stored, not the values themselves.
        /// </summary>
        public static readonly string USER_NAME = "USER_NAME";
        public static readonly string PASSWORD  = "PASSWORD";
        public static readonly string EMAIL     = "EMAIL";
        #endregion
        #region Tags

        /// <summary>
        /// Tag comparisons only succeed if these strings match tags defined in the project exactly.
        /// </summary>
        public const string MINI_GAME_PLAYER_TAG = "MiniGame Player";
        public const string MINI_GAME_UI_TAG = "MiniGame UI";
        public const string MINI_GAME_TIRE_TAG = "MiniGame TireWin";

        #endregion
        #region Scenes
        public const string MASTER_GAME = "_MasterGame";
        #endregion
        #region ProtectorID

        public static readonly string BravotecProjectSC = "MBuild1.";
        #endregion
        #region Namings

        public const string BALL_NORMAL     = "Normal Ball";
        public const string BALL_SOCCER     = "Soccer Ball";
        public const string BALL_BEACH      = "Beach Ball";
        public const string BALL_BOWLING    = "Bowling Ball";
        public const string BALL_BOMB       = "Bomb Ball";
        public const string BALL_RUGBY      = "Rugby Ball";

        /// <summary>
        /// Endpoint the store window posts its forms to. The strings below are form field names and
        /// values; for example, TASK is set to OPEN_STORE and sent together with USER_ID.
        /// </summary>
        public static readonly string SERVER_TEST = "http://www.game-backend.example/StreetGolGoldEdition/ClientConnection.php";
        public static readonly string USER_ID = "USER_ID";
        public static readonly string SUCCESS = "SUCCESS";
        public static readonly string FIRST_CONNECTION = "FIRST_CONNECTION";

        public static readonly string DEVICE_MODEL = "DEVICE_MODEL";
        public static readonly string DEVICE_NAME = "DEVICE_NAME";
        public static readonly string DEVICE_OS = "DEVICE_OS";
        public static readonly string DEVICE_RAM = "DEVICE_RAM";
        public static readonly string DEVICE_VIDEO_RAM = "DEVICE_VIDEO_RAM";

        public static readonly string LOCATION = "SET_LOCATION";
        public static readonly string LONGITUDE = "LONGITUDE";
        public static readonly string LATITUDE = "LATITUDE";

        public static readonly string USER_EXISTS = "USER_EXISTS";
        public static readonly string CREATE_USER = "CREATE_USER";
        public static readonly string TASK = "TASK";

        public static readonly string OPEN_STORE = "STORE_OPEN";
        public static readonly string OPEN_APP = "APP_OPEN";
        public static readonly string EVENT_AVAILIBLE = "EVENT_AVAILIBLE";

        public static readonly string USERNAME_EXISTS = "USERNAME_EXISTS";
        public static readonly string LOGIN = "LOGIN";
        public static readonly string FAIL = "FAIL";

        public static readonly string REGISTER = "REGISTER";
        public static readonly string USER_ALREADY_EXIST = "USER_ALREADY_EXIST";
        public static readonly string EMAIL_ALREADY_EXIST = "EMAIL_ALREADY_EXIST";
        public static readonly string VALIDATE_EMAIL = "VALIDATE_EMAIL";

        public static readonly string SHOW_SCORES = "SHOW_SCORES";
        #endregion
        #region VectorConstants
        public static readonly Vector3 VECTOR_GAMEORIGIN = new Vector3(-100, 0, 0);
        #endregion
        #region Fileserializer

        /// <summary>
        /// SerializeWithBinary appends this extension when saving and when reading persistent
        /// files. Unity imports .bytes files as TextAssets, which is how Load reads them back from
        /// Resources.
        /// </summary>
        public static readonly string binaryFileType = ".bytes";
        public static readonly string metaFileType = ".meta";

        /// <summary>
        /// Built from Application.persistentDataPath when the class is first initialized, so the
        /// value stays fixed for the run. Each path ends with a slash because callers append a file
        /// name directly.
        /// </summary>
        public static readonly string PersistentBinaryFileLevelPath = Application.persistentDataPath + "/Level/";
        public static readonly string PersistentBinaryFileScenePath = Application.persistentDataPath + "/Scene/";

        public static readonly string PersistentBinaryFileCharacterPath = Application.persistentDataPath + "/Characters/";

        /// <summary>
        /// These paths are relative to a Resources folder and have no extension, which is the form
        /// Resources.Load expects.
        /// </summary>
        public static readonly string ResourcesToLoadBinaryFileLevelPath = "Level/";
        public static readonly string ResourcesToLoadBinaryFileScenePath = "Scene/";

        public static readonly string ResourcesToLoadBinaryFileCharacterPath = "Characters/";

        /// <summary>
        /// Editor project paths that match the Resources load paths above, so files saved here can
        /// later be read through Load.
        /// </summary>
        public static readonly string ResourcesToSaveBinaryFileLevelPath = "Assets/Resources/Level/";
        public static readonly string ResourcesToSaveBinaryFileScenePath = "Assets/Resources/Scene/";

        public static readonly string ResourcesToSaveBinaryFileCharacterPath = "Assets/Resources/Characters/";


        public static readonly string LANGUAGES_PATH = "Languages/";

        public static readonly string SPANISH_PATH = "Spanish";
        public static readonly string ENGLISH_PATH = "English";

        #endregion


        #region PhysicCollideLayers

        //PELOTA
        public const uint LAYER_BALL = 8;

        //PLAYER
        public const uint LAYER_PLAYER = 9;


        // EXPLOSION DE PELOTA
        public const uint LAYER_EXPLOSION = 10;


        /// <summary>
        /// Compared against GameObject.layer in the collision handlers; each value is a Unity layer
        /// index.
        /// </summary>
        public const uint LAYER_FLOOR = 11;

        /// <summary>
        /// TireWinCollider reloads the level when its trigger touches this layer.
        /// </summary>
        public const uint LAYER_BOUNDARY = 12;

        #region ASTEROIDS
        // NAVE
        public const uint LAYER_SHIP = 8;


        // ASTEROIDE
        public const uint LAYER_ASTEROID = 9;


        /// <summary>
        /// The asteroid layers reuse indices 8 to 12; for example, LAYER_SHIP and LAYER_BALL are
        /// the same layer, and which name applies depends only on the scene in use.
        /// </summary>
        public const uint LAYER_LASER = 10;


        public const uint LAYER_ENEMYSHIP = 11;

        public const uint LAYER_BOUNDARIES = 12;
        #endregion
        #endregion
    }
}
#endregion
