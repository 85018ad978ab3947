/*
 * Loads one JSON file of strings, chosen by device language, into a lookup for localized text by
 * key. On first access, GetInstance finds or creates the component on the persistent _MasterGame
 * object and fills the dictionary. Spanish devices get the Spanish file and all others the English
 * one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Bravotec.Constants;

public class LanguageManager : MonoBehaviour {

	private static LanguageManager mInstance;
	private Dictionary<string,string> LanguageDic;
	private SystemLanguage CurrentLanguage;

	public static LanguageManager GetInstance()
	{
		if(!mInstance)
		{
			InitInstance();
		}
		return mInstance;
	}

	public LanguageManager()
	{
		
	}

	private static void InitInstance()
	{
		GameObject Container = GameObject.Find("_MasterGame");
		if(Container == null)
		{
			Container = new GameObject("_MasterGame");
			DontDestroyOnLoad(Container);
		}
		LanguageManager master = Container.GetComponent<LanguageManager>();
		if(master == null)
		{
			mInstance = Container.AddComponent<LanguageManager>();
		}
		else
		{
			mInstance = master;
		}
		mInstance.Begin();
	}

	private void Begin()
	{
		LanguageDic = new Dictionary<string, string>();
		string txt = string.Empty;
		// Any language other than Spanish falls back to English, and CurrentLanguage records the
		// file actually loaded, not the device setting.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Spanish:
			txt = TXTLoader.LoadTxtGame(Game.LANGUAGES_PATH+Game.SPANISH_PATH);
			CurrentLanguage = SystemLanguage.Spanish;
			break;
		case SystemLanguage.English:
			txt = TXTLoader.LoadTxtGame(Game.LANGUAGES_PATH+Game.ENGLISH_PATH);
			CurrentLanguage = SystemLanguage.English;
			break;
		default:
			txt = TXTLoader.LoadTxtGame(Game.LANGUAGES_PATH+Game.ENGLISH_PATH);
			CurrentLanguage = SystemLanguage.English;
			break;
		}
		// The JSON must be a top-level object; values of any type are stored as strings through
		// Convert.ToString.
		Dictionary<string,object> entries = Json.Deserialize(txt) as Dictionary<string,object>;
		foreach(KeyValuePair<string,object> kv  in entries)
		{
			LanguageDic.Add(kv.Key,Convert.ToString(kv.Value));
		}
	}

	/// <summary>
	/// Missing keys log an error and yield an empty string instead of throwing.
	/// </summary>
	public string GetText(string KEY)
	{
		if(LanguageDic.ContainsKey(KEY))
		{
			return LanguageDic[KEY];
		}
		else
		{
			Debug.LogError("Language Manager.cs: key " + KEY + " not found on the language dictionary, string empty returned");
			return string.Empty;
		}
	}

	public SystemLanguage CURRENT_LANGUAGE { get { return CurrentLanguage; }}
}
