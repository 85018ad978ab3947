using UnityEngine;
using System.IO;
using Bravotec.Generics;
using System;

/// <summary>
///  Multi purpose TXT loader, saver and finder. MUST have Unity 3.2 or higher
///  DO NOT FORGET WRITE : using System.Collections;
///  DO NOT FORGET WRITE : using System.Collections.Generic;
///  DO NOT FORGET WRITE : using System.IO;
///  DO NOT FORGET WRITE : using Bravotec.Constants; 
///  To the SAVING PROCESS:
///      - use TXTLoader.SaveTxt
///      - When opening a file you MUST SAVE, you open it by using the method TXTLoader.LoadTxtdatapath, as the 1st argument use TXTLoader.SaveTxt
///      IMPORTANT: REMEMBER TO USE YOUR OWN FOLDER PATH!, replace the last argument with your own
///
///  To the LOADING PROCESS:
///      - use TXTLoader.LoadTxtEditor to load in editor mode
///      - use TXTLoader.LoadTxtGame to load in game mode
///      - All the txt MUST be stored in the resources folder, use a subfolder to save your own
///      
/// </summary>
public class TXTLoader
{


    /// <summary>
    ///  Operative system: ALL
    ///  Load the txt that saveTxt stored in Resources under the dataPath, the whole text as a monolith
    ///  Return an empty string when the file does not exist
    /// </summary>
    
    public static string LoadTxtEditor(string fileName)
    {

        Debug.Log(Application.persistentDataPath);
        Debug.Log(Application.dataPath);
        Debug.Log(Application.absoluteURL);
        string resSaving = Application.dataPath + "/Resources/" + fileName + ".txt";
#if UNITY_WEBGL && !UNITY_EDITOR
			BravotecStorageLib.BravotecPlayerPrefs.SetString("MapDataToCall", fileName);
			return "error";
			
		#endif
        Debug.Log(resSaving);
        string txt = string.Empty;
        if (!File.Exists(resSaving))
        {
            return txt;
        }

        using (StreamReader reader = new StreamReader(resSaving))
        {
            txt = reader.ReadToEnd();
        }
        if (txt == null)
        {
            return string.Empty;
        }
        return txt;

    }

    public static string LoadTxtGame(string fileName)
    {

        TextAsset reader = Resources.Load(fileName) as TextAsset;

        if (reader == null)
        {

            return string.Empty;
        }

        return reader.text;
    }
    public static string LoadRelativeTxt(string fileName, string subPath)
    {
        TextAsset reader = new TextAsset();
        UnityEngine.Object[] objects = Resources.LoadAll(subPath);

        if (objects == null)
        {
            return null;
        }
        foreach (UnityEngine.Object currentObject in objects)
        {
            if (currentObject.name == fileName)
            {
                reader = currentObject as TextAsset;

                return reader.text;
            }
        }



        return null;



    }
    public static void saveTxt(string fileName, string toSave)
    {
#if UNITY_WEBGL && !UNITY_EDITOR
			
			BravotecStorageLib.BravotecPlayerPrefs.SetString(File_Path.SAVE_NAME, toSave);
			return;
		#endif

        string path = Directory.GetCurrentDirectory();
        path += "/Assets/Resources/" + fileName + ".txt";
        //persistentDataPath giving problem in S5
        using (StreamWriter saver = File.CreateText(path))
        {
            saver.WriteLine(toSave);
        }
    }
    public static void saveRelativeTxt(string subpath, string fileName, string toSave)
    {
#if UNITY_WEBGL && !UNITY_EDITOR
			
			BravotecStorageLib.BravotecPlayerPrefs.SetString(File_Path.SAVE_NAME, toSave);
			return;
		#endif
        string path = Directory.GetCurrentDirectory();
        if (subpath != null)
        {
            path += "/Assets/Resources/" + subpath + fileName + ".txt";
        }
        else
        {
            path += "/Assets/Resources/" + fileName + ".txt";
        }
        //persistentDataPath giving problem in S5
        using (StreamWriter saver = File.CreateText(path))
        {
            saver.WriteLine(toSave);
        }
    }

    public static bool Exists(string toFind)
    {
        TextAsset reader = Resources.Load(toFind) as TextAsset;
        if (reader != null)
        {
            return true;
        }
        return false;

    }

    public static bool ExistsLevelMap(string toFind)
    {
        UnityEngine.Object[] objects = Resources.LoadAll("MapLevels");

        if (objects == null)
        {
            return false;
        }
        foreach (UnityEngine.Object currentObject in objects)
        {
            if (currentObject.name == toFind)
            {

                return true;
            }
        }
        return false;
    }

}
