using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bravotec;
using Bravotec.Server;
using Bravotec.Encryption;
using static Bravotec.Generics.GeneralData;

/// <summary>
/// Central game state: every character, scene and level is kept in dicAllObjects by name, and this
/// class also tracks ball stock, score and stars for the level being played.
/// </summary>
public class LevelGameManager : MonoBehaviour {
    public Dictionary<string, GUTUObject> dicAllObjects;				// link al diccionario con todos los objetos compiled
	
	private UIManager UIManagerReference;
	private int CurrentLevelScore;

	public List<GameObject> LevelObjects;
	public string[] AllCharactersNames;
    public string CharacterSelected;
	public string SceneSelected;
	public string LevelSelected;
    public bool ExitLevel;
    public GameObject Locations;
    private Bravotec.Server.ServerCall.ServerCallWithReturn serverCall;
    private string EncryptScore;

	private GamePlayer player;

	private int LevelGameScore;
	private int LevelTotalBalls;
	private int LevelUsedBalls;
	private int LevelScoreDamage;
	public int LevelFinalScore;

	private Dictionary<string, BallObject> dicGameBalls;
	private Dictionary<string, BallObject> dicGameBallsCopy;
	
	private Dictionary<int, Transform> dicObjectsInScene;
	private GameObject _scene;
	private GameObject _objects;
	private GameObject _player;
	
	private UGameLevel currentLevel;

	// Todos los bloqueos
	private bool bLockBallGUI;											// si esta bloqueado
	private bool bLockWin;												// si ya gano y que no puedo tirar mas pelotas despues de ganar
	private bool bLockFailed;											// si ya perdio y que no puede seguir tirando



//----------------------------//
//	~*~ Manager Singleton ~*~ //
//----------------------------//
static LevelGameManager mInstance_LevelGameManager = null;
/// <summary>
/// Finds or creates "_MasterGame" and caches the component on it. DontDestroyOnLoad is applied only
/// when the object is created here. Begin runs once per cached instance, and ParseManager attaches
/// to the same object.
/// </summary>
public static LevelGameManager GetInstance(){
	if(mInstance_LevelGameManager == null){
		GameObject go = GameObject.Find ("_MasterGame");
		if(go == null){
			go = new GameObject("_MasterGame");
			DontDestroyOnLoad(go);
		}
		mInstance_LevelGameManager = go.GetComponent<LevelGameManager>();
		if(mInstance_LevelGameManager == null){
			mInstance_LevelGameManager = go.AddComponent<LevelGameManager>();
		}
		mInstance_LevelGameManager.Begin();			// se inicializa todo valor basura y esas cosas
	}
	return mInstance_LevelGameManager;
}


    public UIManager UI_MANAGER_REFERENCE {
        get {
            return UIManagerReference;
        }
    }

    /// <summary>
    /// Rebuilds dicAllObjects from scratch. Each list is split on commas and line breaks, so
    /// "a,b\r\nc" gives "a","b","","c", and the empty entries are skipped. Characters, scenes and
    /// levels share one dictionary, so a name repeated anywhere makes Add throw.
    /// </summary>
    protected void Begin(){
		dicAllObjects = new Dictionary<string, GUTUObject>();											// diccionario orden para cargar los binarios

        //  Load Characters
		string arrC = TXTLoader.LoadTxtGame("Character_json");												// extrae del JSON
		if(arrC == string.Empty) Debug.LogError("Something wrong reading Character: Rowan");
		char[] delimC = new char[]{',','\r','\n'};
		// The raw split array is kept, empty entries included; IsCharacterUnloked matches names
		// against it.
		string [] charactersC = AllCharactersNames = arrC.Split(delimC);
		for(int i = 0; i < charactersC.Length; i++){
			if(charactersC[i] == string.Empty || charactersC[i] == null || charactersC[i] == string.Empty) continue;
			UCharacter c = new UCharacter();
			c.Load(charactersC[i],true);
			if (c == null) Debug.LogError("Something wrong reading Character binaries: Rowan");
			SaveInDictionarys(c.characterName, c);
		}

		// Load Scenes
		arrC = TXTLoader.LoadTxtGame("Scene_json");
		if(arrC == string.Empty) Debug.LogError("Something wrong reading Scene: Rowan");
		charactersC = arrC.Split(delimC);
		for(int i = 0; i < charactersC.Length; i++){
			if(charactersC[i] == string.Empty || charactersC[i] == null || charactersC[i] == string.Empty) continue;
			UGameScene c = new UGameScene();
			c.Load(charactersC[i],true);
			SaveInDictionarys(c.sceneName, c);
		}

		// Load Levels
		arrC = TXTLoader.LoadTxtGame("Level_json");
		if(arrC == string.Empty) Debug.LogError("Something wrong reading Levels: Rowan");
		charactersC = arrC.Split(delimC);
		for(int i = 0; i < charactersC.Length; i++){
			if(charactersC[i] == string.Empty || charactersC[i] == null) continue;
			UGameLevel c = new UGameLevel();
			c.Load(charactersC[i],true);
			SaveInDictionarys(c.levelName, c);
		}
	}
	/// <summary>
	/// Keys come from the loaded object's own name, not from the list entry. A duplicate key throws
	/// ArgumentException.
	/// </summary>
	private void SaveInDictionarys(string objName, UnlockableObject uobject){
		GUTUObject c = new GUTUObject();
		c.unlockedType = uobject.GetUnlockType();
		c.unlockedObject = uobject;
		if (c == null) Debug.Log("ERRO GRABANDO ALGO NULO  WTF??");
		dicAllObjects.Add(objName, c);
	}

	/// <summary>
	/// Only Complete objects are replayed. isUpdate true skips the early returns, so their cascades
	/// run again.
	/// </summary>
	public void UnlockWhenNewUpdate(string name){														// se supone es para cuando se baje data nueva se actualice por si hay algo
		if(dicAllObjects.ContainsKey(name)){
			UnlockState uState = dicAllObjects[name].unlockedObject.enumObjectState;
			if(uState == UnlockState.Complete){															// si esta completado lo desbloquea y lo completa otra vez
				// Order matters: unlock sets the state to Unlocked, and the complete call that
				// follows brings it back to Complete.
				UnlockObjectsWhenUnlock(name, true);
				UnlockObjectsWhenComplete(name, true);
			}
		}
	}

    /// <summary>
    /// Moves the object one step: Blocked to Unlocked, Unlocked to Complete. Complete replays both
    /// steps. An unknown name only logs.
    /// </summary>
    public void UnlockOrCompleteUObject(string name)
    {
        if (dicAllObjects.ContainsKey(name))
        {																								// checkea el estado del objeto que recibe
            switch (dicAllObjects[name].unlockedObject.enumObjectState)
            {
				case UnlockState.Blocked:
                    {
						UnlockObjectsWhenUnlock(name);													// Hace el unlock del objeto dentro de su unlockvariable, le cambia estado y sigue con los unlock objects
						break;
					}
				case UnlockState.Unlocked:
                    {
						UnlockObjectsWhenComplete(name);												// Hace el unlock del objeto dentro de su completevariable, le cambia estado y sigue con los unlock objects
						break;
					}
				case UnlockState.Complete:
                    {
						UnlockObjectsWhenUnlock(name, true);											// Lo unlockea despues de eso lo completa tambien
						UnlockObjectsWhenComplete(name, true);
						break;
					}
            }
        }
        else
        {
            Debug.LogError("Object to find doesnt exist: Rowan");										// le faltan datos al estado, probablemente este mal el JSON o el binario
        }
    }

	/// <summary>
	/// Shows the new-character popup when the name is in AllCharactersNames. It relies on
	/// UIManagerReference, which is set in LoadLevel.
	/// </summary>
	private void IsCharacterUnloked(string name)
	{
		for(int i = 0; i < AllCharactersNames.Length; i++) {
			if(AllCharactersNames[i] == name) {
				UIManagerReference.PopUpNewCharacterUnlocked.SetActive (true);
				break;
			}
		}
	}

	/// <summary>
	/// Returns early if the object is already unlocked, unless isUpdate is set. Cascaded calls pass
	/// isUpdate false, so dependents that are already unlocked stop the recursion.
	/// </summary>
	private void UnlockObjectsWhenUnlock(string name,bool isUpdate = false){
		if(dicAllObjects[name].unlockedObject.IS_LOCKED == false && isUpdate == false){					// si esta unlocked y no viene del check update, no hace nada
			return;
		}
        
		IsCharacterUnloked (name);
		dicAllObjects[name].unlockedObject.IS_LOCKED = false;											// desbloquea
        dicAllObjects[name].unlockedObject.enumObjectState = UnlockState.Unlocked;
        StartCoroutine(SaveUObject(name));                             									// lo guarda
		// In each entry, unlockedType is used as the dictionary key and unlockedObject as the
		// target state. Every key must exist or the lookup throws.
		for(int i = 0; i < dicAllObjects[name].unlockedObject.nextToUnlockWhenUnlocked.Length; i++){		// desbloquea o completa todo lo que se abre con el unlock
			switch (dicAllObjects[name].unlockedObject.nextToUnlockWhenUnlocked[i].unlockedObject){
				case UnlockState.Unlocked:
				{
					UnlockObjectsWhenUnlock(dicAllObjects[name].unlockedObject.nextToUnlockWhenUnlocked[i].unlockedType);
					break;
				}
				case UnlockState.Complete:
				{
					UnlockObjectsWhenComplete(dicAllObjects[name].unlockedObject.nextToUnlockWhenUnlocked[i].unlockedType);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Mirrors UnlockObjectsWhenUnlock for the complete step. It stops at objects already completed
	/// unless isUpdate is set.
	/// </summary>
	private void UnlockObjectsWhenComplete(string name,bool isUpdate = false){
		if(dicAllObjects[name].unlockedObject.IS_COMPLETED == true && isUpdate == false){				// si ya esta completado y no viene del check update, no hace nada
			return;
		}
        IsCharacterUnloked(name);
		dicAllObjects[name].unlockedObject.IS_COMPLETED = true;											// lo completa
		dicAllObjects[name].unlockedObject.enumObjectState = UnlockState.Complete;
		StartCoroutine(SaveUObject(name));																// lo guarda
		for(int i = 0; i < dicAllObjects[name].unlockedObject.nextToUnlockWhenComplete.Length; i++){		// desbloquea o completa todo lo que se abre con el complete
			switch (dicAllObjects[name].unlockedObject.nextToUnlockWhenComplete[i].unlockedObject){
				case UnlockState.Unlocked:
				{
					UnlockObjectsWhenUnlock(dicAllObjects[name].unlockedObject.nextToUnlockWhenComplete[i].unlockedType);
					break;
				}
				case UnlockState.Complete:
                    {
                        UnlockObjectsWhenComplete(dicAllObjects[name].unlockedObject.nextToUnlockWhenComplete[i].unlockedType);
						break;
					}
			}
		}
	}
	/// <summary>
	/// The Save call runs synchronously when StartCoroutine is called, before the first yield. The
	/// cast must match unlockedType or it throws InvalidCastException.
	/// </summary>
	private IEnumerator SaveUObject(string name){														// guarda el objeto que sea
		switch (dicAllObjects[name].unlockedType) 
		{				
			case UnlockType.Character: { ((UCharacter)dicAllObjects[name].unlockedObject).Save (name, true); break;}
			case UnlockType.Achievement: { ((UAchievement)dicAllObjects[name].unlockedObject).Save (name, true);break;}
			case UnlockType.Level: { ((UGameLevel)dicAllObjects[name].unlockedObject).Save (name, true);break;}
			case UnlockType.Scene: { ((UGameScene)dicAllObjects[name].unlockedObject).Save (name, true);break;}
			case UnlockType.None: {break;}
		}
		yield return null;
	}


	public int LEVEL_SCORE_DAMAGE {
		get{
			return LevelScoreDamage;
		}
		set{ 
			LevelScoreDamage = value;
		}
	}

	/// <summary>
	/// The setter accumulates: assigning 1 twice leaves 2. It has no getter, and resets write the
	/// field directly.
	/// </summary>
	public int LEVEL_USED_BALLS {																		// solo suma las bolas usadas
		set{
			LevelUsedBalls += value;
		}
	}

	//Start Loading the objects inside the scene game		
    public void LoadLevel(string sceneName= "", string levelName = "") {
		GamePlayer.isVictory = false;																	// regulador de la camara
		if (UIManagerReference == null) {
			UIManagerReference = GameObject.Find ("_UIManager").GetComponent<UIManager>();
		}
		UIManagerReference.ActivateLevelOverlay ();
		if (dicGameBalls == null) {
			dicGameBalls = new Dictionary<string,BallObject>();
		} else {
			dicGameBalls.Clear ();
		}
        // If levelName is not a key, only the overlay and the ball dictionary are touched.
        if (dicAllObjects.ContainsKey(levelName))
        {
            currentLevel = (UGameLevel)dicAllObjects[levelName].unlockedObject;
            currentLevel.Load(levelName, true);
            LevelSelected = currentLevel.levelName;
            SceneSelected = currentLevel.SceneToUse;
            CharacterSelected = currentLevel.CharacterToUse;
            // SceneToUse must be a key holding a UGameScene. Ambience that is already playing is
            // not restarted.
            foreach (GSSound GS in ((UGameScene)dicAllObjects[currentLevel.SceneToUse].unlockedObject).sounds)			// this is the music of the scene we are playing
            {
                if (GS._type == "ambience" &&
                    !SoundManager.GetInstance().IsSoundPlaying(GS._name))
                {
                    SoundManager.GetInstance().Play(GS._name,true,false);
                }
            }
			// dicGameBalls holds the level's own BallObject instances, so play changes
			// currentLevel.arrBallObject directly. The copies keep the starting quantities for
			// ReloadLevel. Ball names must be unique.
			dicGameBallsCopy = new Dictionary<string, BallObject>();									// este fragmento es para calcular el score, que solo el tiro cuenta si usa bolas que tenia inicialmente
			LevelUsedBalls = 0;
			LevelTotalBalls = 0;
			LevelGameScore = 0;
			LevelScoreDamage = 0;
			LevelFinalScore = 0;
			
			foreach (BallObject ball in currentLevel.arrBallObject) {
				BallObject copy = new BallObject();
				if(ball._active){
					copy._quantity = ball._quantity;
					// Only active balls count toward the total. For example, active Normal 3 and
					// Bomb 2 plus inactive Beach 5 gives 5.
					LevelTotalBalls += ball._quantity;
				}else{
					copy._quantity = 0;
				}
				copy._name = ball._name;
				dicGameBalls.Add(ball._name, ball);
				
				dicGameBallsCopy.Add(copy._name, copy);
			}
			
			// The containers are reused if they exist. UnloadScene recreates them empty before the
			// next load.
			_scene = GameObject.Find ("_Scene");														// Crea objetos vacios para centralizar las partes del nivel
			if (_scene == null) {
				_scene = new GameObject("_Scene");
				_scene.AddComponent<StreetGolObjects>();
			}
			_objects = GameObject.Find ("_Objects");
			if (_objects == null) {
				_objects = new GameObject("_Objects");
				_objects.AddComponent<StreetGolObjects>();
			}
			_player = GameObject.Find ("_Player");
			if (_player == null) {
				_player = new GameObject("_Player");
				_player.AddComponent<StreetGolObjects>();
				// The start position is applied only when the container is created here.
				_player.transform.position = new Vector3(-7f,-2.62f,0f);
			}
			if (dicObjectsInScene == null)
				dicObjectsInScene = new Dictionary<int, Transform>();
			dicObjectsInScene.Clear();
            LevelObjects = new List<GameObject>();
			foreach (ObjectSaver objectSaver in currentLevel.ObjectsSaver) {							// este fragmento es para cargar los objetos de la escena y que esten en las posiciones deacuerdo con las que se salvaron
				GameObject preObject = Instantiate(Resources.Load(objectSaver.name)) as GameObject;
				preObject.transform.position = new Vector2(objectSaver.posX,objectSaver.posY);
				preObject.layer = objectSaver.layer;
				preObject.transform.localRotation = new Quaternion(objectSaver.rotX,objectSaver.rotY,objectSaver.rotZ,objectSaver.rotW);
				// Instantiate appends "(Clone)", so "Cone(Clone)" becomes "Cone".
				preObject.name = preObject.name.Remove(preObject.name.IndexOf('('));
				MaterialObject mObject = preObject.GetComponent<MaterialObject>();						// this is used by the end of the level to calculate the points
				if(mObject){
					// Sums scorePointsHP of every loaded MaterialObject. This sum is the base that
					// damage is later subtracted from.
					LevelGameScore += mObject.scorePointsHP;
				}
				// Objects with any other parent name stay at the scene root.
				if(objectSaver.ParentName == "_Scene"){
					preObject.transform.SetParent(_scene.transform);
				}else if(objectSaver.ParentName == "_Objects"){
					preObject.transform.SetParent(_objects.transform);
				}
				
				LevelObjects.Add(preObject);
			}
			
			// A prefab must exist at "CharactersPref/" followed by CharacterToUse.
			GameObject gp = Instantiate(Resources.Load("CharactersPref/"+currentLevel.CharacterToUse)) as GameObject;	// todo esto es el spawner del player al comenzar
			
			gp.transform.SetParent(_player.transform);
			gp.transform.localPosition = Vector3.zero;
			gp.name = gp.name.Remove(gp.name.IndexOf('('));
			
			player = gp.GetComponent<GamePlayer>();
			
			if (player != null) {
				player.Respawn ();
			}
			
			
			UIManagerReference.UpdateUI ();																// update de la canasta de bolas
			UIManagerReference.ClearOverlay ();
			GetInstance ().LOCK_BALLS_GUI = false;														// desbloquea la canasta de bolas al cargar un nivel
			GeneralGameManager.GetInstance().GetGeneralManagerState().ChangeToState("COREGAME");
		}
	}
    
	public void ReloadLevel()
	{
        AdsManager.GetInstance().ShowChartboostInterstitial(AdLocation.RESTART);						// Interstitial de chartboost cuando se reinicia
        // The ad call comes before the win check, so it also runs when the reload is refused.
        if (bLockWin == true) {																			// bloquea el spam de reinicio despues de ganar
			return;
		}
		
		LevelUsedBalls = 0;																				// las bolas gastadas anteriormente no cuentan
		LevelTotalBalls = 0;
		LevelScoreDamage = 0;																			// el score se resta de lo ganado durante el nivel y si no se limpia llega negativo
		LevelFinalScore = 0;
		
		GamePlayer.isVictory = false;																	// restarea la camara
		
		UIManagerReference.ActivateLevelOverlay();														// Activa el overlay para que no se vean los items moviendose al revivir
		
		CurrentLevelScore = 0;
		
		// Quantities are restored from the starting copies. A ball activated during play has a
		// copy of 0, so it returns to 0 while staying active.
		foreach (var ball in dicGameBalls.Values) {														// revive las bolas para utilizar
			ball._quantity = dicGameBallsCopy[ball._name]._quantity;
			LevelTotalBalls += ball._quantity;
		}
		
		foreach (GameObject obj in LevelObjects) {														// el respawn de todos los objetos, bolardos, set pieces, iconos a destruir etc
			MyObject myObject = obj.GetComponent<MyObject>();
			if (myObject) {
				myObject.Respawn();
				// Every object with MyObject is expected to carry a Rigidbody2D.
				myObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			}
		}
		
		player.Respawn();																				// respawn del player en la posicion inicial
		
		UIManagerReference.UpdateUI();																	// update de la canasta de bolas
		UIManagerReference.ClearOverlay();
		GetInstance ().LOCK_FAILED_POPUP = false;														// si pierde una vez, se resetea y puede perder de nuevo.
	}

	/// <summary>
	/// DestroyImmediate is needed so the following Find calls miss the old containers. A deferred
	/// Destroy would leave them findable this frame, and they would be reused.
	/// </summary>
	public void UnloadScene()																			// destruye los fragmentos de los niveles
	{
		GameObject.DestroyImmediate (_player);
		GameObject.DestroyImmediate (_scene);
		GameObject.DestroyImmediate (_objects);
		GameObject.DestroyImmediate (GameObject.Find ("_Helper"));
		
		_scene = GameObject.Find ("_Scene");
		if (_scene == null) {
			_scene = new GameObject("_Scene");
			_scene.AddComponent<StreetGolObjects>();
		}
		_objects = GameObject.Find ("_Objects");
		if (_objects == null) {
			_objects = new GameObject("_Objects");
			_objects.AddComponent<StreetGolObjects>();
		}
		_player = GameObject.Find ("_Player");
		if (_player == null) {
			_player = new GameObject("_Player");
			_player.AddComponent<StreetGolObjects>();
			_player.transform.position = new Vector3(-7f,-2.62f,0f);
		}
        // Frees assets left unreferenced by the destroyed level.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
	}

	public bool IsScoreEnough(int score){
		if (score >= currentLevel.scoreToWinLevel)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Stars by balls used against total: at or under 1/3 gives 3, at or under 2/3 gives 2,
	/// otherwise 1. With 9 balls, 3 used gives 3 stars, 6 gives 2, 7 gives 1. With a total of 0, 3
	/// stars are given.
	/// </summary>
	public void Win(){
		if (IsScoreEnough (CurrentLevelScore)) {														// si se gano el nivel haciendo el checkeo del puntaje minimo
			int starCount = 0;																			// calcula las estrellas segun con cuantas bolas paso el nivel
			if(LevelUsedBalls <= LevelTotalBalls/3f){
				starCount = 3;
			}else if(LevelUsedBalls > LevelTotalBalls/3f && LevelUsedBalls <= 2f*LevelTotalBalls/3f){
				starCount = 2;
			}else{
				starCount = 1;
			}
			// For example, 500 base minus 120 damage is 380, and with 2 stars that gives 760. The
			// result is negative if damage exceeds the base.
			int preScore = LevelGameScore - LevelScoreDamage;											// calculo del puntaje del nivel ganado
			this.LevelFinalScore = preScore*starCount;
            StoreManager.GetInstance().GAME_SCORE += LevelFinalScore;
			StoreManager.GetInstance().SaveScore();
			// Sends the accumulated GAME_SCORE, not this level's score.
			StablishConnetcionToServer(StoreManager.GetInstance().GAME_SCORE.ToString());	            // Envia el puntaje encriptado al server
            UIManagerReference.GameCompleted();
            
		} else {
            UIManagerReference.GameFailed();															// no calificaste puntaje minimo
        }
	}

    private void StablishConnetcionToServer(string Score)
    {
        //Encrypt score before you send it
        Encryption encrypt = new Encryption();
        // The score is DES-encrypted with the project constant before it goes into the form.
        EncryptScore = encrypt.DESEncrypt(Score, Bravotec.Constants.Game.BravotecProjectSC);
        // The handler stays subscribed only until OnServerCall removes it.
        serverCall += OnServerCall;
		WWWForm form = new WWWForm();
		form.AddField("USER_ID", UserPlayerManager.mIDIdentifier);
		form.AddField("SCORE", EncryptScore);
		form.AddField(Bravotec.Constants.Game.TASK, "SAVE_SCORE");
        Bravotec.Server.ServerCall.GetInstance().CallServerAndWaitForString(Bravotec.Constants.Game.SERVER_TEST, form, serverCall);
    }

	void OnServerCall(Bravotec.Server.ServerMesagge msg, string text) {
        // Unsubscribes first, so each request gets one callback. Empty text returns before the
        // success log.
        serverCall -= OnServerCall;
		switch (msg) {
		case Bravotec.Server.ServerMesagge.Complete: {
				Debug.Log("Milo: "+text);  
				if(string.IsNullOrEmpty(text))
					return;
				Debug.Log("Milo: Character Buy Success");
			break;}															
		case Bravotec.Server.ServerMesagge.Incomplete: {
				Debug.Log("Rowan: Something went wrong with the connection");
				break;}															
		}
	}

	/// <summary>
	/// UnloadScene must run first, because LoadLevel reuses any containers it finds.
	/// </summary>
	public void LoadNextLevel()
	{
		UnloadScene();																					// destruye los fragmentos de los niveles
        UGameLevel nextLevel = (UGameLevel)dicAllObjects[currentLevel.NextLevelToLoad].unlockedObject;
        foreach (GSSound GS in ((UGameScene)dicAllObjects[nextLevel.SceneToUse].unlockedObject).sounds)			// this is the music of the scene we are playing
		{
			if (GS._type == "ambience" &&
				!SoundManager.GetInstance().IsSoundPlaying(GS._name))
			{
                    // Stops everything if any ambience of the next scene is not already playing.
                    // When the next scene's ambience is already running, the music carries over.
                    SoundManager.GetInstance().StopAllSounds();
			}
		}
		LoadLevel(string.Empty, currentLevel.NextLevelToLoad);											// carga el siguiente nivel y reinicia todo
	}

	/// <summary>
	/// The popup is skipped while LOCK_FAILED_POPUP is set. ReloadLevel clears it.
	/// </summary>
	public void DetectEndOfLevel(){																		// si es el fin del juego muestra el popup de perder
		if (player.IsEndOfGame ()) {
			if(LOCK_FAILED_POPUP == true)
				return;
            UIManagerReference.GameFailed();
        }
    }

	public void UpdateBallQuantity(BallType ballType){													// actualiza la cantidad de bolas en la canasta cuando se utilizan
		string objectKey = string.Empty;
		// A type with no case leaves the key empty, so nothing changes.
		switch (ballType) {
		case BallType.Beach:{objectKey = "Beach Ball";break;	}
		case BallType.Bomb:{objectKey = "Bomb Ball";break;}
		case BallType.Bowling:{objectKey = "Bowling Ball";break;}
		case BallType.Normal:{objectKey = "Normal Ball";break;}
		case BallType.Rugby:{objectKey = "Rugby Ball";break;}
		case BallType.Soccer:{objectKey = "Soccer Ball";break;}
		}
		if (dicGameBalls!=null && dicGameBalls.ContainsKey (objectKey)) {
			dicGameBalls[objectKey]._quantity += -1;
			UIManagerReference.UpdateUI();
		}
	}

	/// <summary>
	/// Returns -1 for an unknown ball or before any level has loaded, and 0 for an inactive ball.
	/// </summary>
	public int GetBallQuantity(string ballName){														// obtiene la cantidad de bolas
		if (dicGameBalls!=null && dicGameBalls.ContainsKey (ballName)) {
			if(dicGameBalls[ballName]._active)
				return dicGameBalls[ballName]._quantity;
			else
				return 0;
		}
		return -1;
	}

	/// <summary>
	/// Activating an inactive ball replaces its stored quantity with amount. Unknown names are
	/// ignored.
	/// </summary>
	public void AddStorageBalls(string ballName, int amount){											// agrega bolas a la canasta
		if (dicGameBalls!=null && dicGameBalls.ContainsKey (ballName)) {
			if(dicGameBalls[ballName]._active)
				dicGameBalls[ballName]._quantity += amount;
			else{
				dicGameBalls[ballName]._active = true;
				dicGameBalls[ballName]._quantity = 0 + amount;
			}
		}
	}


	/// <summary>
	/// Only quantity is checked here. At zero or below, the store opens instead.
	/// </summary>
	public void AssignBall(string ballName){															// le pasa al player el tipo de bola que selecciono
		if (bLockBallGUI == true) {
			return;
		}
		
		if (dicGameBalls.ContainsKey (ballName)) {
			if(dicGameBalls[ballName]._quantity > 0){
				if(player != null){
					player.SelectBallWithName(dicGameBalls[ballName]._type);
				}
			}else {
                UIManagerReference.StoreWindowRef.OpenStore();
			}
		}
	}

	public bool LOCK_BALLS_GUI {
		get{
			return bLockBallGUI;
		}set{if(bLockBallGUI != value)
				bLockBallGUI = value;}
	}

	public bool LOCK_WIN_ANIM {
		get{
			return bLockWin;
		}set{if(bLockWin != value)
				bLockWin = value;}
	}

	public bool LOCK_FAILED_POPUP{
		get{
			return bLockFailed;
		}set{if(bLockFailed != value)
				bLockFailed = value;}
	}


	/// <summary>
	/// The lookup key is SceneName plus CharacterSelected, for example "Beach" and "Hero" give
	/// "BeachHero". The padlock stays on unless a matching Scene entry is unlocked, and every child
	/// must have a SelectableScene.
	/// </summary>
	public void UpdateScenesAtMap(){
        for (int i = 0; i < Locations.transform.childCount;i++ )
        {
            SelectableScene scene = Locations.transform.GetChild(i).GetComponent<SelectableScene>();
            scene.PadLock.SetActive(true);
            if (dicAllObjects.ContainsKey(scene.SceneName + CharacterSelected))
            {
                
                if (dicAllObjects[scene.SceneName + CharacterSelected].unlockedType != UnlockType.Scene)
                    continue;
                UGameScene unlockedScene = dicAllObjects[scene.SceneName + CharacterSelected].unlockedObject as UGameScene;
                scene.isLocked = unlockedScene.IS_LOCKED;
                if (!unlockedScene.IS_LOCKED)
                    scene.PadLock.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Saves every entry with the flag false, unlike SaveUObject.
    /// </summary>
    public void SaveAllUnlockableObjects()
    {
        foreach (KeyValuePair<string, GUTUObject> e in dicAllObjects)
        {
            switch (e.Value.unlockedType)
            {
            case UnlockType.Character: { ((UCharacter)dicAllObjects[e.Key].unlockedObject).Save(e.Key, false); break; }
            case UnlockType.Achievement: { ((UAchievement)dicAllObjects[e.Key].unlockedObject).Save(e.Key, false); break; }
            case UnlockType.Level: { ((UGameLevel)dicAllObjects[e.Key].unlockedObject).Save(e.Key, false); break; }
            case UnlockType.Scene: { ((UGameScene)dicAllObjects[e.Key].unlockedObject).Save(e.Key, false); break; }
            case UnlockType.None: {break;}
            }
        }
    }

    /// <summary>
    /// Deletes saved binaries and all PlayerPrefs, sound volumes included, then rebuilds the
    /// dictionary through Begin.
    /// </summary>
    public void ResetGameProgression() {
        if (System.IO.Directory.Exists(Bravotec.Constants.Game.PersistentBinaryFileCharacterPath))
        {
            System.IO.Directory.Delete(Bravotec.Constants.Game.PersistentBinaryFileCharacterPath, true);
        }
        if (System.IO.Directory.Exists(Bravotec.Constants.Game.PersistentBinaryFileLevelPath))
        {
            System.IO.Directory.Delete(Bravotec.Constants.Game.PersistentBinaryFileLevelPath, true);
        }
        if (System.IO.Directory.Exists(Bravotec.Constants.Game.PersistentBinaryFileScenePath))
        {
            System.IO.Directory.Delete(Bravotec.Constants.Game.PersistentBinaryFileScenePath, true);
        }
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Begin();
    }

}
