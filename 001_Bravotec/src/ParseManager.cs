/*
 * Fetches rows of a Parse table by object id and passes them to a callback as a dictionary of
 * ParseInfo keyed by pack name. GetInstance makes sure a "Parse" prefab exists in the scene and
 * attaches the manager to the shared _MasterGame object. LoadFromParse starts a coroutine that
 * sends one asynchronous query per id, a quarter second apart. Each completion counts itself under
 * a lock on the shared dictionary, and the last one hands that dictionary to the loader.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;

public class ParseManager : MonoBehaviour {

    public delegate void ParseServerLoader(Dictionary<string, ParseInfo> info);

    public delegate void ParseServerSaver();

	private ParseFile file;

	static ParseManager mInstance = null;
	public static ParseManager GetInstance(){
		
		if(mInstance == null){
			if(!GameObject.Find ("Parse")){
				Instantiate(Resources.Load ("Parse") as GameObject);
			}
			GameObject go = GameObject.Find ("_MasterGame");
			if(go == null){
				go = new GameObject("_MasterGame");
				mInstance = go.AddComponent<ParseManager>();
			}else{
				mInstance = go.GetComponent<ParseManager>();
				if(mInstance == null){
					mInstance = go.AddComponent<ParseManager>();
				}
			}	
		}
		return mInstance;
	}

   

    public void LoadFromParse(ParseServerLoader loader, string table, string[] objectId)
    {
        StartCoroutine(GetRealData(loader, table, objectId));
    }

    

	//High Scores Serializables
	private Dictionary<string,ParseInfo> dicInfo;
	private IEnumerator GetRealData(ParseServerLoader loader,string table, string[] objectId){
		dicInfo = new Dictionary<string, ParseInfo> ();
		int answered = 0;
		
		foreach (string id in objectId) {
			Debug.Log(id);
			var query = ParseObject.GetQuery (table);
			
			var task = query.GetAsync (id);
			task.ContinueWith (t => {
				lock (dicInfo) {
					answered++;
					if (t.IsFaulted) {
						Debug.LogException (t.Exception);
					} else {
						ParseObject package = t.Result;
						
						file = package.Get<ParseFile> ("PackImage");
						
						ParseInfo info = new ParseInfo ();
						info.PackContainer = package.Get<string> ("PackContainer");
						info.PackName = package.Get<string> ("PackName");
						info.description = package.Get<string> ("PackDescription");
						info.TextureURL = file.Url.ToString ();
						
						dicInfo.Add (info.PackName, info);
					}
					// Failed queries still count toward answered, so the loader fires once every
					// id has replied even if some failed; an empty id array never fires it.
					if (answered == objectId.Length) {
						if (loader != null)
							loader (dicInfo);
					}
				}
			});
			yield return new WaitForSeconds (.25f);
		}
		
		yield return null;
	}

}
