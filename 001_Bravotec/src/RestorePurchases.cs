/*
 * Restores non-consumable in-app purchases through Unibill. Start subscribes to the restore
 * callback, caches all purchasable items and clears the RestorePurchase flag, and Restore asks
 * Unibill to restore only while that flag is 0. On success, each owned non-consumable item is
 * unlocked, saved and reported to the server, and on the character screen it is also shown
 * unlocked. A success popup then appears and the flag becomes 1.
 */
using UnityEngine;
using Bravotec.Security;
using Bravotec.Constants;

public class RestorePurchases : MonoBehaviour
    {
        private PurchasableItem[] PIs;

        public bool CharacterScreen = false;
        private GameObject RestoreSuccesfulPopup;

        public CharacterScrollableList Character;

        /// <summary>
        /// Index into Character.PremiumCharacters that advances once per restored item, so slots
        /// are unlocked in the order items are matched, not by name.
        /// </summary>
        private int counter = 0;
        // Use this for initialization
        void Start()
        {
            Unibiller.onTransactionsRestored += onTransactionRestored;
            PIs = Unibiller.AllPurchasableItems;
            SecurePlayerPrefs.SetInt("RestorePurchase", 0, Game.BravotecProjectSC);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Restore()
        {
            // if it is already initialized and connected and state equals zero (in case ->similar to CanMakePayment())
            if (Unibiller.Initialised && StoreManager.GetInstance().isUnibillReady && SecurePlayerPrefs.GetInt("RestorePurchase", Game.BravotecProjectSC) == 0)
            {
                // Restore Transactions
                Unibiller.restoreTransactions();
            }
        }

        private void onTransactionRestored(bool Transaction)
        {
            if (Transaction)
            {
                Debug.Log("Mako: Transaction Restore Succes");
                foreach (PurchasableItem pi in PIs)
                {
                    // Only items bought exactly once count; the item's name is also its key in
                    // dicAllObjects.
                    if (pi.PurchaseType == PurchaseType.NonConsumable && Unibiller.GetPurchaseCount(pi) == 1)
                    {
                        LevelGameManager.GetInstance().dicAllObjects[pi.name].unlockedObject.IS_LOCKED = false;
                        LevelGameManager.GetInstance().dicAllObjects[pi.name].unlockedObject.enumObjectState = UnlockState.Unlocked;
                        ((UCharacter)LevelGameManager.GetInstance().dicAllObjects[pi.name].unlockedObject).Save(pi.name, true);

						StoreManager.GetInstance().StablishConnetcionToServer(pi.name, true);
                        if (CharacterScreen)
                        {

                            GameObject characterInArray = Character.PremiumCharacters[counter];
                            SelectableCharacter tempC = characterInArray.GetComponent<SelectableCharacter>();
                            tempC.isLock = false;
                            tempC.Lock.enabled = false;
                            tempC.Character.color = new Color(1, 1, 1);

                            counter++;

                        }
                    }
                }

                // The popup is loaded from Resources on the first success, parented to the scene's
                // Canvas with unit scale and zero local position, and reused on later successes.
                if (RestoreSuccesfulPopup != null)
                {
                    RestoreSuccesfulPopup.SetActive(true);
                }
                else 
                {
                    RestoreSuccesfulPopup = Instantiate(Resources.Load("RestoreSuccesfulPopup")) as GameObject;
                    RestoreSuccesfulPopup.transform.SetParent(GameObject.Find("Canvas").transform);
                    RestoreSuccesfulPopup.transform.localScale = new Vector3(1, 1, 1);
                    RestoreSuccesfulPopup.transform.localPosition = new Vector3(0, 0, 0);
                    RestoreSuccesfulPopup.SetActive(true);
                }

                

                
                
                // Setting the flag to 1 makes later Restore calls do nothing until a
                // RestorePurchases component runs Start again and resets it.
                SecurePlayerPrefs.SetInt("RestorePurchase", 1, Game.BravotecProjectSC);

                

            }
        }

    }
