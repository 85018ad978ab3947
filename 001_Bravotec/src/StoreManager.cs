using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Unibill.Impl;
using Unibill;
using Bravotec.Constants;
using Bravotec.Encryption;
using Bravotec.Server;

/// <summary>
/// Description: Controls the actions behind the Store
/// </summary>
public class StoreManager : MyObject {

    //Variables

    #region Members

    #region Public

    /// <summary>
    /// Change to true if it is a character 
    /// </summary>
    public bool isCharacter;

    /// <summary>
    /// Array of sprites for the store
    /// </summary>
    public Sprite[] storeSpirtes;

    /// <summary>
    /// Counter of recived images
    /// </summary>
    public int RecivedImages;

    #endregion

    #region Private

    /// <summary>
    /// Store server callback methods
    /// </summary>
    private ServerCall.ServerCallWithReturn serverCall;

   #region Singleton

    /// <summary>
    /// Instance for the store manager script
    /// </summary>
    private static StoreManager mInstance = null;

    #endregion

    #region Backing fields

    /// <summary>
    /// Backing field for game score
    /// </summary>
    private int mGameScore;

    #endregion

    #region Dictionaries

    /// <summary>
    /// Dictionary for the data in the store
    /// </summary>
    public static Dictionary<string, ParseInfo> mDicParseDataInStore;
    /// <summary>
    /// Dictionary for all the balls that are saved
    /// </summary>
    private Dictionary<string, int> dicBallsSaved;

    #endregion

    #region Parse

    /// <summary>
    /// Parse delegate method
    /// </summary>
    private ParseManager.ParseServerLoader ploader;

    #endregion

    #region Virtual Currency

    /// <summary>
    /// Bool for unibill verify if ready for made purchases
    /// </summary>
    public bool isUnibillReady;

    #endregion

    #region int variables

    /// <summary>
    /// Expected data counter from parse server
    /// </summary>
    private int expectedData;
    #endregion

    #region GameObject

    /// <summary>
    /// Reference to the PurchaseSuccesfulPopup GameObject
    /// </summary>
    private GameObject PurchasSuccesfulPopup;

    #endregion

    #endregion 

    #endregion
	
    #region Properties

    /// <summary>
    /// Property method for game score
    /// </summary>
    public int GAME_SCORE { get { return mGameScore; } set { mGameScore = value; } }

    /// <summary>
    /// Property for expected data
    /// </summary>
    public int EXPECTED_DATA { get { return expectedData; } }

    #endregion

    #region Methods

    #region Singleton

    /// <summary>
    /// Lazy singleton: it reuses or creates the persistent "_MasterGame" object, reuses or adds its
    /// StoreManager, and runs Begin only on the call that first sets mInstance.
    /// </summary>
    public static StoreManager GetInstance()
    {
        if (mInstance == null)
        {
            // The shared store dictionary is created before Begin, so the Parse callback and
            // WaitForData always have a dictionary to fill and count.
            mDicParseDataInStore = new Dictionary<string, ParseInfo>();
            GameObject gameObj = GameObject.Find("_MasterGame");
            if (gameObj == null)
            {
                gameObj = new GameObject("_MasterGame");
                // Only a newly created holder is marked here. Begin also marks the object the
                // component ends up on.
                DontDestroyOnLoad(gameObj);
            }

            StoreManager component = gameObj.GetComponent<StoreManager>();
            if (component == null)
            {
                mInstance = gameObj.AddComponent<StoreManager>();
            }
            else
            {
                mInstance = component;
            }

            // Begin runs only on this path, so later GetInstance calls do not re-register the
            // billing handlers or restart the store load.
            mInstance.Begin();
        }

        return mInstance;
    }

    #endregion

    #region MyObject Related

    /// <summary>
    /// Calls the start method
    /// </summary>
    public override void Start()
    {
        // This only goes through GetInstance. If another StoreManager already holds the instance,
        // this component never runs Begin.
        GetInstance();
    }

    /// <summary>
    /// Begin method for initializing the instance of the store manager
    /// </summary>
    public override void Begin()
    {
        DontDestroyOnLoad(this);
        RecivedImages = 0;
        isUnibillReady = false;
        // Handlers are attached before Initialise, so events raised once billing starts reach this
        // object.
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onPurchaseCompleteEvent += onPurchaseComplete;
        Unibiller.Initialise(null);
        dicBallsSaved = new Dictionary<string, int>();
        // Load fills the six ball counts and the score from PlayerPrefs. Keys that do not exist
        // yet read as 0.
        Load();
        ParseManager.GetInstance();
        ploader += LoadFromParseComplete;
        string[] packageIds = new string[]{ "90BffwmwGt","O5nDL7xosM","8mztVnljPR","z7cc9sggbD","qA9GfCbblO","s7rmebc5Ps"};
        // This starts at the number of requested ids, 6, and WaitForData compares the store
        // dictionary's count against it. LoadFromParseComplete replaces it with the number of
        // entries actually returned.
        expectedData = packageIds.Length;
        ParseManager.GetInstance().LoadFromParse(ploader, "Package", packageIds);

        // This polls every 0.5 s, starting after 0.5 s. It stops only once the store dictionary
        // count equals expectedData.
        InvokeRepeating("WaitForData", 0.5f, 0.5f);
    }

    #endregion

    #region Save

    /// <summary>
    /// Saves all of the balls in the dictionary
    /// </summary>
    public void Save()
    {
        // Each count is written under its ball name, the same keys Load reads. Because Save
        // flushes, every AddOrRemoveBallsTo call writes to disk.
        if (dicBallsSaved != null)
        {
            foreach (string key in dicBallsSaved.Keys)
            {
                PlayerPrefs.SetInt(key, dicBallsSaved[key]);
            }
        }

        PlayerPrefs.SetInt("GameScore", GAME_SCORE);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Save the game score
    /// </summary>
    public void SaveScore()
    {
        PlayerPrefs.SetInt("GameScore", GAME_SCORE);
        PlayerPrefs.Save();
    }

    #endregion

    #region Load

    /// <summary>
    /// Load all of the balls in the dictionary
    /// </summary>
    private void Load()
    {
        if (dicBallsSaved == null)
        {
            dicBallsSaved = new Dictionary<string, int>();
        }

        //Normal ball

        if (!dicBallsSaved.ContainsKey("Normal Ball"))
            dicBallsSaved.Add("Normal Ball", PlayerPrefs.GetInt("Normal Ball"));
        else
            dicBallsSaved["Normal Ball"] = PlayerPrefs.GetInt("Normal Ball");

        //Soccer ball

        if (!dicBallsSaved.ContainsKey("Soccer Ball"))
            dicBallsSaved.Add("Soccer Ball", PlayerPrefs.GetInt("Soccer Ball"));
        else
            dicBallsSaved["Soccer Ball"] = PlayerPrefs.GetInt("Soccer Ball");

        //Rugby ball

        if (!dicBallsSaved.ContainsKey("Rugby Ball"))
            dicBallsSaved.Add("Rugby Ball", PlayerPrefs.GetInt("Rugby Ball"));
        else
            dicBallsSaved["Rugby Ball"] = PlayerPrefs.GetInt("Rugby Ball");

        //Beach ball

        if (!dicBallsSaved.ContainsKey("Beach Ball"))
            dicBallsSaved.Add("Beach Ball", PlayerPrefs.GetInt("Beach Ball"));
        else
            dicBallsSaved["Beach Ball"] = PlayerPrefs.GetInt("Beach Ball");

        //Bowling ball

        if (!dicBallsSaved.ContainsKey("Bowling Ball"))
            dicBallsSaved.Add("Bowling Ball", PlayerPrefs.GetInt("Bowling Ball"));
        else
            dicBallsSaved["Bowling Ball"] = PlayerPrefs.GetInt("Bowling Ball");

        //Bomb ball

        if (!dicBallsSaved.ContainsKey("Bomb Ball"))
            dicBallsSaved.Add("Bomb Ball", PlayerPrefs.GetInt("Bomb Ball"));
        else
            dicBallsSaved["Bomb Ball"] = PlayerPrefs.GetInt("Bomb Ball");

        // On a first run every ball count and the score start at 0.
        GAME_SCORE = PlayerPrefs.GetInt("GameScore");
    }

    #endregion

    /// <summary>
    /// Add or remove amount of balls to a certain type of ball
    /// </summary>
    /// <param name="type">Type of ball</param>
    /// <param name="amount">Amount of balls in -/+</param>
    public void AddOrRemoveBallsTo(BallType type, int amount)
    {
        // Counts are not clamped, so removing 3 from a count of 1 stores -2. A type outside these
        // six changes nothing but still saves.
        switch(type)
        {
            case BallType.Normal:
                dicBallsSaved["Normal Ball"] += amount;
                break;
            case BallType.Soccer:
                dicBallsSaved["Soccer Ball"] += amount;
                break;
            case BallType.Rugby:
                dicBallsSaved["Rugby Ball"] += amount;
                break;
            case BallType.Beach:
                dicBallsSaved["Beach Ball"] += amount;
                break;
            case BallType.Bowling:
                dicBallsSaved["Bowling Ball"] += amount;
                break;
            case BallType.Bomb:
                dicBallsSaved["Bomb Ball"] += amount;
                break;
        }
        Save();
    }

    /// <summary>
    /// Gets the storage ball quantity
    /// </summary>
    /// <returns>The quantity of the ball.</returns>
    /// <param name="type">Type of the ball.</param>
    public int GetStorageBallQuantity(BallType type)
    {
        // A type outside the six cases reports 0.
        switch (type)
        {
            case BallType.Normal:
                return dicBallsSaved["Normal Ball"];
            case BallType.Soccer:
                return dicBallsSaved["Soccer Ball"];
            case BallType.Rugby:
                return dicBallsSaved["Rugby Ball"];
            case BallType.Beach:
                return dicBallsSaved["Beach Ball"];
            case BallType.Bowling:
                return dicBallsSaved["Bowling Ball"];
            case BallType.Bomb:
                return dicBallsSaved["Bomb Ball"];
            default:
                return 0;
        }
    }

    #region Parse methods
    /// <summary>
    /// Gets the information from the parse server and assign it to a new dictionary
    /// </summary>
    /// <param name="info">Dictionary from the parse server</param>
    public override void LoadFromParseComplete(Dictionary<string, ParseInfo> info)
    {
        // From here on WaitForData waits for the number of packs returned, not for the number of
        // ids requested.
        expectedData = info.Count;
        foreach (string key in info.Keys)
        {
            // Each entry is a new ParseInfo copied field by field. PacksInformation and sprite are
            // filled in later by LoadImagesFromURLWithKey.
            ParseInfo pack = new ParseInfo();
            pack.PackName = info[key].PackName;
            Debug.Log(pack.PackName);
            pack.PackContainer = info[key].PackContainer;
            pack.TextureURL = info[key].TextureURL;
            pack.description = info[key].description;

            // Entries are keyed by PackName, and onPurchaseComplete looks them up by the purchased
            // item's name, so the two must match. Add throws if two packs share a name.
            mDicParseDataInStore.Add(pack.PackName,pack);
        }
    }

    /// <summary>
    /// Check if we got all the objects from the server
    /// </summary>
    private void WaitForData()
    {
        if (mDicParseDataInStore.Count == expectedData)
        {
            // CancelInvoke with no argument stops every pending invoke on this component, not only
            // WaitForData.
            CancelInvoke();
            foreach (string key in mDicParseDataInStore.Keys)
            {
                // One download coroutine starts per pack, and they all run at once.
                StartCoroutine(LoadImagesFromURLWithKey(key, mDicParseDataInStore[key].TextureURL));
            }
        }
    }

    /// <summary>
    /// Load the images from the Url
    /// </summary>
    /// <param name="keyName">Dictionary Key</param>
    /// <param name="urlTexture">Url Texture</param>
    /// <returns>Coroutine</returns>
    IEnumerator LoadImagesFromURLWithKey(string keyName, string urlTexture)
    {
        WWW image = new WWW(urlTexture);
        yield return image;

        // Pack contents are parsed before the error check, so a pack can still be credited when
        // its image fails to load.
        mDicParseDataInStore[keyName].PacksInformation = SplitInformation(mDicParseDataInStore[keyName].PackContainer);
        // On error the sprite stays unset and RecivedImages is not incremented. The counter
        // therefore only reaches the pack count if every image succeeded.
        if (image.error == null)
        {
            Texture2D texture = image.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            mDicParseDataInStore[keyName].sprite = sprite;

            RecivedImages ++;
        }
    }

    /// <summary>
    /// Splits the information acquired from the package container
    /// </summary>
    /// <param name="data">Data from the package container</param>
    /// <returns>dictionary with the amount of balls</returns>
    private Dictionary<string, int> SplitInformation(string data)
    {
        // Expected format is "Name:Amount" pairs joined by commas. For example, "Normal
        // Ball:5,Bomb Ball:2" gives Normal Ball=5 and Bomb Ball=2. An entry without ':' or with a
        // non-numeric amount throws, and so does a repeated name.
        Dictionary<string,int> ballAmounts = new Dictionary<string, int>();

        string[] entries = data.Split(',');

        foreach (string s in entries)
        {
            var nameAndAmount = s.Split(':');

            ballAmounts.Add(nameAndAmount[0], System.Convert.ToInt32(nameAndAmount[1]));
        }
        return ballAmounts;
    }

    #endregion

    #region Unibill

    /// <summary>
    /// Mark the boolean true once the unibiller reports its state
    /// </summary>
    /// <param name="state">Unibiller State</param>
    void onBillerReady(UnibillState state)
    {
        // This is set whatever state is reported; the state is only logged.
        isUnibillReady = true;
        Debug.Log("MARLO: unibiller Ready: " + state.ToString());
    }

    /// <summary>
    /// Once the purchase is complete we unlcok the character, or the ball pack
    /// </summary>
    /// <param name="PE">Item purchased</param>
    void onPurchaseComplete(PurchaseEvent PE)
    {
        Debug.Log("Marlo: Se compro: " + PE.PurchasedItem.name);
        // isCharacter picks the branch. When it is false, the purchased item's name must be a key
        // in the store dictionary.
        if (!isCharacter)
        {
            foreach (KeyValuePair<string,int> pair in mDicParseDataInStore[PE.PurchasedItem.name].PacksInformation)
            {
                // Only names matching Load's keys are credited; other names are just logged. Each
                // credited type saves separately.
                switch (pair.Key)
                {
                    case "Normal Ball":
                        AddOrRemoveBallsTo(BallType.Normal, pair.Value);
                        break;
                    case "Soccer Ball":
                        AddOrRemoveBallsTo(BallType.Soccer, pair.Value);
                        break;
                    case "Rugby Ball":
                        AddOrRemoveBallsTo(BallType.Rugby, pair.Value);
                        break;
                    case "Beach Ball":
                        AddOrRemoveBallsTo(BallType.Beach, pair.Value);
                        break;
                    case "Bowling Ball":
                        AddOrRemoveBallsTo(BallType.Bowling, pair.Value);
                        break;
                    case "Bomb Ball":
                        AddOrRemoveBallsTo(BallType.Bomb, pair.Value);
                        break;
                }
                Debug.Log(pair.Key + ": " + pair.Value);
            }
        }//It is a character
        else
        {
            //Gets the UObject and changes it state in the dictionary
            LevelGameManager.GetInstance().dicAllObjects[PE.PurchasedItem.name].unlockedObject.IS_LOCKED = false;
            // The unlock is recorded in LevelGameManager's data and saved through UCharacter.
            // After that, a scene object named exactly like the purchased item must exist for the
            // on-screen unlock.
            LevelGameManager.GetInstance().dicAllObjects[PE.PurchasedItem.name].unlockedObject.enumObjectState = UnlockState.Unlocked;
            //call the save method and parse to true
            ((UCharacter)LevelGameManager.GetInstance().dicAllObjects[PE.PurchasedItem.name].unlockedObject).Save(PE.PurchasedItem.name, true);
            //Grabs the character object and unlock it
            GameObject tempCharacter = GameObject.Find(PE.PurchasedItem.name);
            SelectableCharacter characterSelectable = tempCharacter.GetComponent<SelectableCharacter>();
            characterSelectable.isLock = false;
            characterSelectable.Lock.enabled = false;
            characterSelectable.Character.color = new Color(1, 1, 1);
            // Cleared so the next purchase counts as a pack unless the flag is set again.
            isCharacter = false;
        }
        //Stablish connection to the server
        StablishConnetcionToServer(PE.PurchasedItem.name, true);

        //Show pop up message
        if (PurchasSuccesfulPopup != null)
        {
            // The popup is loaded from Resources once and reused on later purchases.
            PurchasSuccesfulPopup.SetActive(true);
        }
        else
        {
            PurchasSuccesfulPopup = Instantiate(Resources.Load("PurchaseSuccesfulPopup")) as GameObject;
            // A scene object named "Canvas" is required. Scale and position are reset afterwards
            // because SetParent keeps world position by default.
            PurchasSuccesfulPopup.transform.SetParent(GameObject.Find("Canvas").transform);
            PurchasSuccesfulPopup.transform.localScale = new Vector3(1, 1, 1);
            PurchasSuccesfulPopup.transform.localPosition = new Vector3(0, 0, 0);
            PurchasSuccesfulPopup.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// Sends the user id and the encrypted item name. isPurchase picks task "BUY_ITEM"; otherwise
    /// the task is "PACK_CLICKED".
    /// </summary>
    public void StablishConnetcionToServer(string ItemName, bool isPurchase = false)
    {
        Encryption mEncryption = new Encryption();
        string encrypted = mEncryption.DESEncrypt(ItemName, Game.BravotecProjectSC);
        // One subscription is added per request, and OnServerCall removes one per reply.
        serverCall += OnServerCall;
        WWWForm data = new WWWForm();
        data.AddField("USER_ID", UserPlayerManager.mIDIdentifier);
        data.AddField("ITEM_NAME", encrypted);
        if (isPurchase)
        {
            data.AddField(Game.TASK, "BUY_ITEM");
        }
        else
        {
            data.AddField(Game.TASK, "PACK_CLICKED");
        }
        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, data, serverCall);
    }

    private void OnServerCall(ServerMesagge msg, string text)
    {
        // Unsubscribing first keeps the delegate from growing with each request. A Complete reply
        // with empty text returns early, after only logging it.
        serverCall -= OnServerCall;

        switch(msg)
        {
            case ServerMesagge.Complete:
                Debug.Log("Tavin: "+ text);
                if (string.IsNullOrEmpty(text)) return;
                Debug.Log("Tavin: Character Buy Success");
                break;

            case ServerMesagge.Incomplete:
                Debug.Log("Orsel: Something went wrong with the connection");
                break;
        }
    }
    #endregion
}
