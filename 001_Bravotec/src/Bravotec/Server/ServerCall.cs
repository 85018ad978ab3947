using System;
using UnityEngine;
using System.Collections;
using Bravotec.Encryption;
 
namespace Bravotec.Server
{
	/// <summary>
	/// Server call/connection manager.
	/// This class let us to connect our Game to our server side script in order to store data.
	/// </summary>
	public class ServerCall : MonoBehaviour {
		
		#region CONSTANTS AND VARIABLES
		
		public delegate void ServerCallComplete(ServerMesagge msg);
		public delegate void ServerCallWithReturn(ServerMesagge msg, string text);
		public delegate void ServerCallWithReturnData(ServerMesagge msg, WWW data);
		
		#endregion CONSTANTS AND VARIABLES
		
		#region GET & SET
		
		private static ServerCall mInstance = null;
		public static ServerCall GetInstance()
		{
			if(mInstance == null)
			{
				GameObject go = GameObject.Find("_MasterGame");
				if(go == null)
				{
					go = new GameObject("_MasterGame");
					mInstance = go.AddComponent<ServerCall>();
					DontDestroyOnLoad(go);
				}
				else
				{
					mInstance = go.GetComponent<ServerCall>();
					if(mInstance == null)
						mInstance = go.AddComponent<ServerCall>();
				}
			}
			return mInstance;
		}
		#endregion GET & SET
		
		#region METHODS
		
		
		/// <summary>
        /// Call to a server with a message
        /// </summary>
        /// <param name="url">URL Address.</param>
        /// <param name="msg">WWWForm serverCallComplete.</param>
		public void CallServerWithMessage(string url, WWWForm msg, ServerCallComplete serverCallComplete)
		{
			StartCoroutine(CCallServerWithMessage(url, msg, serverCallComplete));
		}
		/// <summary>
        /// Call to a server with a message
        /// </summary>
        /// <param name="url">URL Address.</param>
        /// <param name="msg">WWWForm serverCallComplete.</param>
		public void CallServerWithMessage(string url, WWWForm msg, Action<ServerMesagge> serverCallComplete)
		{
			StartCoroutine(CCallServerWithMessage(url, msg, serverCallComplete));
		}
		/// <summary>
		/// Coroutine to Call to a server with a message
		/// </summary>
		/// <param name="url">URL Address.</param>
		/// <param name="msg">WWWForm serverCallComplete.</param>
		/// <param name="serverCallComplete">Call the seerver delegate.</param>
		private IEnumerator CCallServerWithMessage(string url, WWWForm msg, Action<ServerMesagge> serverCallComplete)
		{		
			WWW www = new WWW(url, msg); 
			yield return www;
			
			if(www.error == null) 
			{ 				
				if(serverCallComplete != null)
				{
					Debug.Log(www.text);
					serverCallComplete(ServerMesagge.Complete);
				}
				
			}				
			else if(serverCallComplete != null)
			{ 				
				serverCallComplete(ServerMesagge.Error); 			
			} 				
			yield return null;
		}
		
		/// <summary>
		/// Coroutine to Call to a server with a message
		/// </summary>
		/// <param name="url">URL Address.</param>
		/// <param name="msg">WWWForm serverCallComplete.</param>
		/// <param name="serverCallComplete">Call the seerver delegate.</param>
		private IEnumerator CCallServerWithMessage(string url, WWWForm msg, ServerCallComplete serverCallComplete)
		{		
			WWW www = new WWW(url, msg); 
			yield return www;
			
			if(www.error == null) 
			{ 				
				if(serverCallComplete != null)
				{
					Debug.Log(www.text);
					serverCallComplete(ServerMesagge.Complete);
				}
				
			}				
			else if(serverCallComplete != null)
			{ 				
				serverCallComplete(ServerMesagge.Error); 			
			} 				
			yield return null;
		}
		
		/// <summary>
		/// Call to a server with a message
		/// </summary>
		/// <param name="url">URL Address.</param>
		/// <param name="msg">WWWForm serverCallComplete.</param>
		/// <param name="serverWithMessage">Call the condition.</param>
		public void CallServerAndWaitForString(string url, WWWForm msg, ServerCallWithReturn serverWithMessage)
		{
			StartCoroutine(CCallServerAndWaitForString(url, msg, serverWithMessage));
		}
		/// <summary>
		/// Coroutine to Call to a server with a message
		/// </summary>
		/// <param name="url">URL Address.</param>
		/// <param name="msg">WWWForm serverCallComplete.</param>
		/// <param name="serverWithMessage">Call the condition.</param>
		private IEnumerator CCallServerAndWaitForString(string url, WWWForm msg, ServerCallWithReturn serverWithMessage)
		{		
			WWW www = new WWW(url, msg); 
			yield return www;
			
			if(www.error == null) 
			{ 
				if(serverWithMessage != null)
					serverWithMessage(ServerMesagge.Complete, www.text);
			}				
			else if(serverWithMessage != null)
				serverWithMessage(ServerMesagge.Error, www.error); 				
			yield return null;
		}
		
		/// <summary>
		/// Call to a server with a message
		/// </summary>
		/// <param name="url">URL Address.</param>
		/// <param name="msg">WWWForm serverCallComplete.</param>
		/// <param name="serverWithMessage">Call the condition.</param>
		public void CallServerAndWaitForData(string url, WWWForm msg, ServerCallWithReturnData serverWithMessage)
		{
			StartCoroutine(CCallServerAndWaitForData(url, msg, serverWithMessage));
		}
		
		/// <summary>
		/// Coroutine to call the server and wait for the data
		/// </summary>
		/// <param name="url">URL Address.</param>
		/// <param name="msg">WWWForm serverCallComplete.</param>
		/// <param name="serverWithMessage">Call the condition.</param>
		private IEnumerator CCallServerAndWaitForData(string url, WWWForm msg, ServerCallWithReturnData serverWithMessage)
		{		
			WWW www = new WWW(url, msg); 
			yield return www;
			
			if(www.error == null) 
			{ 
				if(serverWithMessage != null)
					serverWithMessage(ServerMesagge.Complete, www);
			}				
			else if(serverWithMessage != null)
				serverWithMessage(ServerMesagge.Error, null); 				
			yield return null;
		}
		
		#endregion METHODS
	}
}
