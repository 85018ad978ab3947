using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlnoBex{
	public enum EvraniaMessage{
		ConnectionComplete,
		NoConnection,
	}

	public delegate EvraniaMessage EvraniaConnection(EvraniaMessage message);

	public class EvraniaSDK:MonoBehaviour {

		const string EvraniaURL = "";

		//Singleton Instance
		//============================
		static EvraniaSDK mInstance = null;
		public static EvraniaSDK GetInstance()
		{
			//If mInstance is null
			if( mInstance == null )
			{
				//Create the new GameObject
				GameObject g = new GameObject("EvraniaSDK");
				
				//Add and Store the UnitySingleton Component
				mInstance = g.AddComponent<EvraniaSDK>();
				
				//Set the GameObject to DontDestroyOnLoad( persisted ) 
				DontDestroyOnLoad(mInstance);
				// Begin runs once, only on the call that creates the instance; later GetInstance
				// calls return the stored object without running it again.
				mInstance.Begin();
			}
			return mInstance;
		}
		
		//============================

		//Starts the sdk
		private void Begin(){

		}
		public void StartEvrania(string developerId, EvraniaConnection belnetroConnectionEvent){
			// The coroutine runs on this persistent object, so the request survives scene loads.
			StartCoroutine(CStartEvrania(developerId,  belnetroConnectionEvent));
		}

		//Sends the developerId to the server and reports whether the connection succeeded
		IEnumerator CStartEvrania(string developerID, EvraniaConnection connection){
			WWWForm f = new WWWForm ();
			f.AddField ("DevID", developerID);

			WWW w = new WWW (EvraniaURL, f);
			yield return w;

			// Any non-null error, including a failed request, gives NoConnection; the reply body
			// is never read.
			if (w.error == null) {
				// The callback is optional; a null delegate skips the report, and its returned
				// value is ignored.
				if (connection != null)
					connection (EvraniaMessage.ConnectionComplete);
			} else {
				if (connection != null)
					connection (EvraniaMessage.NoConnection);

			}


		}



	}
}
