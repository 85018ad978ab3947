///<summary>
///This System of Pooling works with a queue of objects, and a <string, indexList> dictionary, calling it using "PoolName" (not "PoolName(Clone)") as a string key.
///Using InstantiatePoolObject() will get the first element available in C# queue and set its index to 0, this index is used to pass the object between an used and an unused status
///Using DestroyPoolObject() pass the index to another unused object and swap it with the object passed as reference, you can even use DEstroy object() and pass null as object argument to delete it from the queue.
///</summary>
///

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bravotec.Constants;

#region PoolProperties
/// <summary>
/// Per name, items before index are in use and items from index on are free for reuse.
/// </summary>
public class PoolManager : BaseManager<PoolManager>
{

    #region private
    static private Transform trsParent;

    private Dictionary<string, indexList> dicPoolIdQueue;
    #endregion
    public class indexList
    {
        public GameObject objReference;
        public int index;
        public List<MyObject> m_ListGameObjects;
    }
    /// <summary>
    /// Released objects are parked far from the play area as well as deactivated.
    /// </summary>
    private Vector3 relativePosition = new Vector3(5000, 5000, 5000);

    public override void Begin()
    {

        dicPoolIdQueue = new Dictionary<string, indexList>();

        GameObject parentObject = new GameObject("PoolParent");
        // The parent survives scene loads, so pooled objects kept under it persist between scenes.
        DontDestroyOnLoad(parentObject);
        trsParent = parentObject.transform;


        //creamos un GameObject que contenga los objetos de la pool como padre para organizarla.    

    }
    /// <summary>
    /// Removes the argument object from the queue and move it out of the screen (nevermind, its already hidden) and put another 1 to index.
    /// </summary>
    /// <param name="obj">
    /// GameObject Reference.
    /// </param>
    /// 

    public void DestroyPoolObject(ref GameObject obj, string objectName)
    {
        // A null reference is ignored.
        if (obj == null)
        {
            return;
        }

        indexList i_list = null;
        MyObject removeObj = null;
        if (dicPoolIdQueue.TryGetValue(objectName, out i_list))
        {
            // Index 0 means nothing from this pool is in use.
            if (i_list.index == 0)
            {
                return;

            }


            int _iterator = 0;
            foreach (MyObject currObject in i_list.m_ListGameObjects)
            {
                _iterator++;

                if (currObject.gameObject == obj)
                {

                    break;
                }

            }
            if ((_iterator - 1 < 0))
            {
                return;
            }
            removeObj = i_list.m_ListGameObjects[_iterator - 1];
            removeObj.transform.position = relativePosition;
            removeObj.gameObject.SetActive(false);

            if (i_list.index > 1)
            {
                MyObject replaceObj = i_list.m_ListGameObjects[i_list.index - 1];
                i_list.m_ListGameObjects[i_list.index - 1] = removeObj;
                i_list.m_ListGameObjects[_iterator - 1] = replaceObj;
            }

            i_list.index--;
            // Reparenting to the persistent parent keeps the released object alive across scene
            // changes.
            removeObj.transform.parent = trsParent;
            obj = null;

        }




        //Return Void
    }
    /// <summary>
    /// The pool key is the Resources path; objects are renamed to the prefab name, without
    /// "(Clone)".
    /// </summary>
    public MyObject InstantiatePoolObject(string objectName, Vector3 position)
    {
        //Encuntra el id asociado a esa "key" o "nombre" del GameObject
        indexList i_list = null;
        MyObject ToReturn = null;
        //if we already have one instatiated...
        if (dicPoolIdQueue.ContainsKey(objectName))
        {
            //get the list pair
            if (dicPoolIdQueue.TryGetValue(objectName, out i_list))
            {
                //if we dont have one outside, instantiate one and ad it to the list.
                if (i_list.m_ListGameObjects.Count == i_list.index)
                {

                    // Every pooled item is in use, so the pool grows by one new instance.
                    GameObject newObj = Instantiate(i_list.objReference, position, Quaternion.identity) as GameObject;
                    newObj.name = i_list.objReference.name;
                    ToReturn = newObj.GetComponent<MyObject>();
                    ToReturn.isPoolObject = true;
                    i_list.m_ListGameObjects.Add(ToReturn);
                    i_list.index++;
                }
                else //get the first free one
                {
                    // Reused items run Begin again, as Start is not called a second time.
                    ToReturn = i_list.m_ListGameObjects[i_list.index];
                    //Delete the parent from the parent object.
                    ToReturn.transform.parent = null;
                    //Activate it
                    ToReturn.gameObject.SetActive(true);
                    //Move them to their respective positions
                    ToReturn.transform.position = position;
                    //Increment their index so we know they are being used
                    i_list.index++;
                    MyObject toBegin = ToReturn.GetComponent<MyObject>();
                    if (toBegin != null)
                    {
                        toBegin.Begin();
                    }


                }
            }


        }
        //If we did not instantiate one, load the object from resources. Instatiate it and add it into the list.
        else
        {

            // The first instance starts the pool with index 1 because it is handed out at once.
            i_list = new indexList();
            i_list.index = 1;

            //Load
            i_list.objReference = Resources.Load(objectName) as GameObject;
            // An unknown path returns null and creates no pool entry.
            if (i_list.objReference == null)
            {
                return null;
            }
            //instantiate the original
            GameObject newObj = Instantiate(i_list.objReference, position, Quaternion.identity) as GameObject;
            newObj.name = i_list.objReference.name;
            ToReturn = newObj.GetComponent<MyObject>();
            ToReturn.isPoolObject = true;

            i_list.m_ListGameObjects = new List<MyObject>();
            i_list.m_ListGameObjects.Add(ToReturn);

            dicPoolIdQueue.Add(objectName, i_list);

        }


        return ToReturn;

    }

    /// <summary>
    /// The dictionary is set to null, so pool calls after this fail until Begin runs again; the
    /// released objects are destroyed with their parent.
    /// </summary>
    public void CleanAll()
    {
        Destroy(trsParent.gameObject);
        dicPoolIdQueue.Clear();
        dicPoolIdQueue = null;

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

}
#endregion// Queue of MyLevelObjects  
