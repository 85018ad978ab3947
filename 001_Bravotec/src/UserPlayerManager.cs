using System;
using System.Collections.Generic;
using Bravotec.Constants;
using Bravotec.Encryption;
using Bravotec.Routines;
using Bravotec.Security;
using Bravotec.Server;
using UnityEngine;

public class UserPlayerManager : MonoBehaviour {
	public MiniGameEvent Mini_Game_Event;
	
	public static string mIDIdentifier;
	private bool isInternalSaveActive = false;
	private bool isNewInformationSaved;
	
	private Bravotec.Server.ServerCall.ServerCallWithReturn serverCall;
	private Bravotec.Server.ServerCall.ServerCallWithReturn serverCallCharacter;
	
	private string EncryptCharacterName;
	public static float Latitude;
	public static float Longitude;
	public static bool isLocationLoaded = false;
	
	private Bravotec.Server.ServerCall.ServerCallComplete DelOnLocationSended;
	
	private static UserPlayerManager mInstance = null;
	public static UserPlayerManager GetInstance()
	{
		if(mInstance == null)
		{
			GameObject go = GameObject.Find("_MasterGame");
			if(go == null)
			{
				go = new GameObject("_MasterGame");
				DontDestroyOnLoad(go);
			}
			mInstance = go.AddComponent<UserPlayerManager>();
			mInstance.Begin();
		}
		return mInstance;
	}
	
	private bool IS_INTERNAL_SAVE_ACTIVE{
		get{
			return isInternalSaveActive;
		}
	}
	
	public string USERNAME{
		get{
			return SecurePlayerPrefs.GetString(Game.USER_NAME, string.Empty, Game.BravotecProjectSC);		
		}
		set{
			SecurePlayerPrefs.SetString(Game.USER_NAME, value, Game.BravotecProjectSC);		
		}
	}
	
	public string PASSWORD{
		get{
			return SecurePlayerPrefs.GetString(Game.PASSWORD, string.Empty, Game.BravotecProjectSC);			
		}
		set{
			SecurePlayerPrefs.SetString(Game.PASSWORD, value, Game.BravotecProjectSC);			
		}
	}
	
	public string EMAIL{
		get{
			return SecurePlayerPrefs.GetString(Game.EMAIL, string.Empty, Game.BravotecProjectSC);			
		}
		set{
			SecurePlayerPrefs.SetString(Game.EMAIL, value, Game.BravotecProjectSC);			
		}
	}
	
	protected void Begin()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			isInternalSaveActive = true;
			StartCoroutine(WaitForConnection());
		}	
		else
		{
			StablishConnetcionToServer();
		}
		
		if(SecurePlayerPrefs.GetInt("UpdateVersion", Game.UPDATE_VERSION, Game.BravotecProjectSC) == Game.UPDATE_VERSION)
		{
			char[] delimiterChars = { ',', '\r', '\n' };

			string info = TXTLoader.LoadTxtGame("Level_json");
			string[] texts = info.Split(delimiterChars);
			
			foreach(string t in texts)
			{
				if(t == string.Empty || t == null)
					continue;

				LevelGameManager.GetInstance().UnlockWhenNewUpdate(t);
			}

			SecurePlayerPrefs.SetInt("UpdateVersion", Game.NEXT_UPDATE_VERSION, Game.BravotecProjectSC);
		}
	}
	
	private System.Collections.IEnumerator WaitForConnection()
	{
		yield return new WaitForInternetConnection();
		if(isNewInformationSaved)
		{
			isNewInformationSaved = false;
		}
		isInternalSaveActive = false;
		StablishConnetcionToServer();
	}
	
	private void StablishConnetcionToServer()
	{
		string IDIdentifier 	= Game.USER_ID;
		string uniqueID 	= SystemInfo.deviceUniqueIdentifier;	
		Encryption encryption = new Bravotec.Encryption.Encryption();
		mIDIdentifier		= encryption.DESEncrypt(uniqueID, Game.BravotecProjectSC);
		
		serverCall += OnServerCall;
		
		WWWForm form = new WWWForm();                        
		
		form.AddField(IDIdentifier, mIDIdentifier);
		form.AddField(Game.TASK, Game.USER_EXISTS);
		
		ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, form, serverCall);
	}
	
	private void OnServerCall(ServerMesagge msg, string text)
	{
		serverCall -= OnServerCall;
		switch(msg)
		{
		case ServerMesagge.Complete:
			Debug.Log("Robin: "+text);
			if(string.IsNullOrEmpty(text))
				return;
			
			Encryption encryption = new Encryption();
			string _successText = null;
			encryption.Decrypt(text, Game.BravotecProjectSC, out _successText);
			
			if(string.Compare(_successText, Game.SUCCESS) == 0)
			{
				for(int i = 0; i < LevelGameManager.GetInstance().AllCharactersNames.Length; i++)
				{
					if(LevelGameManager.GetInstance().dicAllObjects.ContainsKey(LevelGameManager.GetInstance().AllCharactersNames[i]))
					{
						UCharacter _character = (UCharacter)LevelGameManager.GetInstance().dicAllObjects[LevelGameManager.GetInstance().AllCharactersNames[i]].unlockedObject;
						if(_character.isPremium && _character.IS_LOCKED)
						{
							AskServer(_character.characterName);
						}
					}
				}
				Debug.Log("Robin: Success");
			}
			else
				if(string.Compare(_successText, Game.FIRST_CONNECTION) == 0)
			{
				Debug.Log("Robin: First Connection");
				string projectPassword = Game.BravotecProjectSC;
				
				string deviceModel 		= SystemInfo.deviceModel;
				deviceModel 			= encryption.DESEncrypt(deviceModel, projectPassword);
				
				string deviceName 		= SystemInfo.deviceName;
				deviceName 				= encryption.DESEncrypt(deviceName, projectPassword);
				
				string deviceOS 		= SystemInfo.operatingSystem;
				deviceOS 				= encryption.DESEncrypt(deviceOS, projectPassword);
				
				string deviceRam 		= Convert.ToString(SystemInfo.systemMemorySize);
				deviceRam 				= encryption.DESEncrypt(deviceRam, projectPassword);
				
				string deviceVideoRam 	= Convert.ToString(SystemInfo.graphicsMemorySize);
				deviceVideoRam 			= encryption.DESEncrypt(deviceVideoRam, projectPassword);
	
				serverCall += OnServerCall;
				
				WWWForm form = new WWWForm();
				form.AddField(Game.TASK, Game.CREATE_USER);
				form.AddField(Game.USER_ID, mIDIdentifier);
				form.AddField(Game.DEVICE_MODEL, deviceModel);
				form.AddField(Game.DEVICE_NAME, deviceName);
				form.AddField(Game.DEVICE_OS, deviceOS);
				form.AddField(Game.DEVICE_RAM, deviceRam);
				form.AddField(Game.DEVICE_VIDEO_RAM, deviceVideoRam);
				
				ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, form, serverCall);
				
				GetLocation();
			}
			else
			{
				Debug.Log("Jordan: Something went wrong with the Success");
			}
			break;
			
		case ServerMesagge.Incomplete:
			Debug.Log("Jordan: Something went wrong with the connection");
			break;
		}
	}
	
	private void AskServer(string CharacterName)
	{
		Encryption encryption = new Encryption();
		EncryptCharacterName = encryption.DESEncrypt(CharacterName, Game.BravotecProjectSC);
		serverCallCharacter += OnServerCallCharacter;

		WWWForm form = new WWWForm();

		form.AddField("USER_ID", mIDIdentifier);
		form.AddField("CHARACTER_NAME", EncryptCharacterName);
		form.AddField(Game.TASK, "GET_CHARACTER");

		ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, form,serverCallCharacter);
	}
	
	private void OnServerCallCharacter(ServerMesagge msg, string text)
	{
		serverCallCharacter -= OnServerCallCharacter;
		switch(msg)
		{
		case ServerMesagge.Complete:
			Debug.Log("Casey: "+text);
			if(string.IsNullOrEmpty(text))
				return;

			Encryption encryption = new Encryption();
			string _successText = null;
			encryption.Decrypt(text, Game.BravotecProjectSC, out _successText);

			if(_successText != "0")
			{
				UnlockCharacters(_successText);
			}

			Debug.Log("Casey: Character Buy Success");
			break;
			
		case ServerMesagge.Incomplete:
			Debug.Log("Jordan: Something went wrong with the connection");
			break;
		}
	}
	
	private void UnlockCharacters(string CharacterName)
	{
			LevelGameManager.GetInstance().dicAllObjects[CharacterName].unlockedObject.IS_LOCKED = false;
			LevelGameManager.GetInstance().dicAllObjects[CharacterName].unlockedObject.enumObjectState = UnlockState.Unlocked;
			((UCharacter)LevelGameManager.GetInstance().dicAllObjects[CharacterName].unlockedObject).Save(CharacterName, true);
	}
	
	public void GetLocation() {
		isLocationLoaded = false;
		StartCoroutine(IGetLocation(SetLocation));
	}

	void SetLocation(float latitude, float longitude) {
		Latitude = latitude;
		Longitude = longitude;
		isLocationLoaded = true;

		SendLocationToServer();
	}

	public System.Collections.IEnumerator IGetLocation(Action<float, float> result) {
		if (!Input.location.isEnabledByUser){
			print ("Location Not Enabled");
			yield return new WaitForSeconds (1);
			StartCoroutine(IGetLocation (result));
			yield break;}

		Input.location.Start ();

		int maxWait = 20;
		while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0) {
			yield return new WaitForSeconds (1);
			maxWait--;}

		if (maxWait < 1){
			print ("Timed out");
			StartCoroutine(IGetLocation (result));
			yield break;}

		if (Input.location.status == LocationServiceStatus.Failed){
			print ("Unable to determine device location");
			StartCoroutine(IGetLocation (result));
			yield break;}

		print ("Location: " +
			"Latitude: " + Input.location.lastData.latitude +
			" Longitude: " + Input.location.lastData.longitude);

		result(Input.location.lastData.latitude, Input.location.lastData.longitude);

		Input.location.Stop ();
	}

	private void SendLocationToServer()
	{
		Encryption encryption = new Encryption();
		string latitude 	= encryption.DESEncrypt(Latitude.ToString(), Game.BravotecProjectSC);
		string longitude 	= encryption.DESEncrypt(Longitude.ToString(), Game.BravotecProjectSC);
		
		DelOnLocationSended += OnLocationSended;

		WWWForm form = new WWWForm();
		form.AddField(Game.TASK, Game.LOCATION);
		form.AddField(Game.USER_ID, mIDIdentifier);
		form.AddField(Game.LATITUDE, latitude);
		form.AddField(Game.LONGITUDE, longitude);
		
		ServerCall.GetInstance().CallServerWithMessage(Game.SERVER_TEST, form, DelOnLocationSended);
	}

	private void OnLocationSended(ServerMesagge msg)
	{
		DelOnLocationSended -= OnLocationSended;
		switch(msg)
		{
		case ServerMesagge.Complete:
			Debug.Log("Location Sended");
			break;
			
		case ServerMesagge.Incomplete:
			Debug.Log("Robin: Something went wrong with the connection");
			break;
		}
	}
	public void SetMiniGameEventInfo(Dictionary<string, object> EventInfo)
	{
		Mini_Game_Event = new MiniGameEvent();
		switch(LanguageManager.GetInstance().CURRENT_LANGUAGE){
		case SystemLanguage.Spanish:
			Mini_Game_Event.Title = Convert.ToString(EventInfo["EventTitleSpa"]);
			Mini_Game_Event.Desc = Convert.ToString(EventInfo["EventDescriptionSpa"]);
			break;
		case SystemLanguage.English:
			Mini_Game_Event.Title = Convert.ToString(EventInfo["EventTitleEng"]);
			Mini_Game_Event.Desc = Convert.ToString(EventInfo["EventDescriptionEng"]);
			break;
		default:
			Mini_Game_Event.Title = Convert.ToString(EventInfo["EventTitleEng"]);
			Mini_Game_Event.Desc = Convert.ToString(EventInfo["EventDescriptionEng"]);
			break;
		}
		Mini_Game_Event.GameType = Convert.ToInt32(EventInfo["EventType"]);
		Mini_Game_Event.dateTime = Convert.ToDateTime(EventInfo["ExpirationDate"]);
		Mini_Game_Event.MiniGameDuration = Convert.ToInt32(EventInfo["MiniGameDuration"]);
	}
}
