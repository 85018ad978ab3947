using System;
using UnityEngine;
using Bravotec.Encryption;

namespace Bravotec.Security
{
	/// <summary>
	/// Class for storing int and string value to PlayerPrefs after encrypting it
	/// </summary>
	public static class SecurePlayerPrefs
	{		
		/// <summary>
		/// Encrypt the value and save it under the hashed key
		/// </summary>
		/// <param name="key">Key to save as</param> 
		public static void SetString (string key, string value, string password)
		{			
			Encryption.Encryption encryption = new Encryption.Encryption();	
			
			string mKey = Encryption.Encryption.GenerateMD5(key);
			string mValue = encryption.DESEncrypt(value, password);
			
			PlayerPrefs.SetString (mKey, mValue);
		}

		public static string GetString (string key, string password)
		{
			string mKey = Encryption.Encryption.GenerateMD5(key);
			
			if (PlayerPrefs.HasKey(mKey))
			{
				Encryption.Encryption encryption = new Encryption.Encryption();
				string mEncriptedString = PlayerPrefs.GetString(mKey);
				string mString = null;
				encryption.Decrypt(mEncriptedString, password, out mString);
				return mString;
			}
			else
			{
				return string.Empty;
			}
		}

		public static string GetString (string key, string defaultValue, string password)
		{		
			bool exists = HasKey(key);
			if(exists == true)
				return GetString(key, password);	
			else
				return defaultValue;
		}

		public static void SetInt (string key, int value, string password)
		{			
			Encryption.Encryption encryption = new Encryption.Encryption();	
			
			string mKey = Encryption.Encryption.GenerateMD5(key);
			string mValue = encryption.DESEncrypt(value.ToString(), password);
			
			PlayerPrefs.SetString (mKey, mValue);
		}

		public static int GetInt (string key, string password)
		{
			string mKey = Encryption.Encryption.GenerateMD5(key);
			
			if (PlayerPrefs.HasKey(mKey))
			{
				Encryption.Encryption encryption = new Encryption.Encryption();
				string mEncriptedInteger = PlayerPrefs.GetString(mKey);
				string mString = null;
				encryption.Decrypt(mEncriptedInteger, password, out mString);
				return Convert.ToInt32(mString);
			}
			else
			{
				return -1;
			}
		}

		public static int GetInt (string key, int defaultValue,  string password)
		{		
			bool exists = HasKey(key);
			if(exists == true)
				return GetInt(key, password);	
			else
				return defaultValue;
		}
		
		/// <summary>
		/// Check whether the key already exists
		/// </summary>	
		/// <param name="key">Key to check</param> 
		/// <returns> True if key exists</returns>
		public static bool HasKey(string key)
		{		
			string mKey = Encryption.Encryption.GenerateMD5(key);
			return PlayerPrefs.HasKey(mKey);
		}
	}
}
