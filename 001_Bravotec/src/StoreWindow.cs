using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreWindow : MonoBehaviour
{
    #region ATTRIBUTES
    
    /// <summary>
    /// Contenido del childrens del GameObject
    /// </summary>
    public GameObject PackageInfoScrollContentOBJ;

    /// <summary>
    /// Prefabrica de Balls
    /// </summary>
    public GameObject PackageBallInfoPrefab;

    /// <summary>
    /// Array de Sprites de todas las Balls para una comparacion con las pelotas obtenidas
    /// </summary>
    public Sprite[] BallsSprites;

    /// <summary>
    /// Array de GameObjects para los todos los botones de la tienda
    /// </summary>
    public GameObject[] BallPackages;

    /// <summary>
    /// GameObject de ventana de compra
    /// </summary>
    public GameObject PopUpBallInfo;

    /// <summary>
    /// Precio del paquete para la interfaz de compra
    /// </summary>
    public Text PriceText;

    /// <summary>
    /// Indentificador del Item de ParseDictionary
    /// </summary>
    private string CurrentItemToBuy;

    /// <summary>
    /// GameObject de comunicacion para el usuario
    /// </summary>
    public GameObject NoInternetPopUp;


    #endregion
    #region EVENTS
    Bravotec.Server.ServerCall.ServerCallComplete OnStoreOpen;

    #endregion
    
    public void OpenStore()
    {
        // With no connection the popup is shown and the store stays closed.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoInternetPopUp.SetActive(true);

            return;
        }

        // Returns silently until every expected image has arrived.
        if (StoreManager.GetInstance().RecivedImages < StoreManager.GetInstance().EXPECTED_DATA)
        {
            return;
        }

        int x = 0;

        // Slots are filled in the dictionary's enumeration order. BallPackages needs at least as
        // many entries as the dictionary.
        foreach (KeyValuePair<string, ParseInfo> entry in StoreManager.mDicParseDataInStore)
        {
            SelectableStorePackage SSP = BallPackages[x].GetComponent<SelectableStorePackage>();

            SSP.PackageImageRef.sprite = entry.Value.sprite;

            SSP.PackageName = entry.Key;

            x++;
        }

        gameObject.SetActive(true);
        
        
    
        #region SERVER
        // Subscribed right before the call. StoreOpen unsubscribes, so each open adds and removes
        // one handler.
        OnStoreOpen += StoreOpen;

        WWWForm form = new WWWForm();

        form.AddField(Bravotec.Constants.Game.TASK, Bravotec.Constants.Game.OPEN_STORE);
        form.AddField(Bravotec.Constants.Game.USER_ID, UserPlayerManager.mIDIdentifier);

        Bravotec.Server.ServerCall.GetInstance().CallServerWithMessage(Bravotec.Constants.Game.SERVER_TEST, form, OnStoreOpen);
        #endregion
    }

    private void StoreOpen(Bravotec.Server.ServerMesagge msg)
    {
        // Every result does nothing beyond unsubscribing.
        OnStoreOpen -= StoreOpen;
        switch (msg)
        {
            case Bravotec.Server.ServerMesagge.Complete:
                break;
            case Bravotec.Server.ServerMesagge.Error:
                break;
            case Bravotec.Server.ServerMesagge.Incomplete:
                break;
        }
    }

    /// <summary>
    /// Displaya la informacion junto con la confirmacion de la compra
    /// </summary>
    /// <param name="PackageName"> Identificador del paquete de parse</param>
    public void DisplayPackageInfo(string PackageName)
    {   
        
        // An unknown package is only logged and no popup appears.
        if(StoreManager.mDicParseDataInStore.ContainsKey(PackageName))
        {
            CurrentItemToBuy = PackageName;

            StoreManager.GetInstance().StablishConnetcionToServer(PackageName, false);

            PurchasableItem item = Unibiller.GetPurchasableItemById(PackageName);
            PriceText.text = item.localizedPriceString;

            // One row per ball type in the pack, named by the ball key and showing "X count". Rows
            // are appended to existing children, which only ClearChildrens removes.
            foreach (var ball in StoreManager.mDicParseDataInStore[PackageName].PacksInformation)
            {
                GameObject go = Instantiate(PackageBallInfoPrefab) as GameObject;
                
                go.transform.SetParent(PackageInfoScrollContentOBJ.transform);
                // SetParent keeps world space by default, so the scale is reset to 1 afterwards.
                go.transform.localScale = new Vector3(1, 1, 1);
                go.name = ball.Key;

                BallsInfo BI = go.GetComponent<BallsInfo>();
               
                BI.BallTextRef.text = "X " + ball.Value;

                // The sprite is matched by asset name against the ball key. With no match the
                // prefab's sprite stays.
                foreach (var BallSprite in BallsSprites)
                {
                    if(BallSprite.name == ball.Key)
                    {
                        BI.BallImageRef.sprite = BallSprite;
                        break;
                    }
                }
            }

            PopUpBallInfo.SetActive(true);
        }
        else
        {
            Debug.Log("Dev: StoreWindow, no se encontro el paquete a comprar");
        }
    }

    /// <summary>
    /// Inicia la compra del paquete seleccionado.
    /// </summary>
    public void OnBuyPackage()
    {
        // Buys only when both Unibiller and StoreManager are ready. Otherwise the popup stays
        // open.
        if (Unibiller.Initialised && StoreManager.GetInstance().isUnibillReady)
        {
            Unibiller.initiatePurchase(CurrentItemToBuy);

            PopUpBallInfo.SetActive(false);
        }
    }

    public void ClearChildrens(GameObject GO)
    {
        // Children are collected first and then destroyed. Destroy takes effect at the end of the
        // frame.
        List<GameObject> allChildren = new List<GameObject>();

        foreach(Transform child in GO.transform)
        {
            allChildren.Add(child.gameObject);
        }

        allChildren.ForEach(child => Destroy(child));
    }
}
