/*
 * Lets the player move balls from storage into the current level. OpenPopUp reads each ball's
 * storage and in-level counts and clears the pending amount. GiveBalls and TakeBalls change only
 * the pending amount and the texts. Accept applies the pending amounts to StoreManager and
 * LevelGameManager, while Cancel closes without applying anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class StorageConsumablePopUp : MonoBehaviour
{
    /// <summary>
    /// ballType keys the storage counts and Name keys the level counts, so both must identify the
    /// same ball.
    /// </summary>
    [System.Serializable]
    public struct StorageBall
    {
        public string Name;
        public Text StorageBallQuantityText;
        public Text InGameBallQuantityText;
        public int CurrentStorageBallQuantity;
        public int CurrentInGameBallQuantity;
        /// <summary>
        /// Pending transfer, kept between 0 and CurrentStorageBallQuantity.
        /// </summary>
        public int StorageBallsToGive;
        public BallType ballType;
    }
    public StorageBall[] TextReferences;

    public void OpenPopUp()
    {
        for (int i = 0; i < TextReferences.Length; i++)
        {
            TextReferences[i].CurrentStorageBallQuantity = StoreManager.GetInstance().GetStorageBallQuantity(TextReferences[i].ballType);
            TextReferences[i].StorageBallQuantityText.text = "X" + TextReferences[i].CurrentStorageBallQuantity.ToString();
            TextReferences[i].CurrentInGameBallQuantity = LevelGameManager.GetInstance().GetBallQuantity(TextReferences[i].Name);
            TextReferences[i].StorageBallsToGive = 0;
        }
        

        this.gameObject.SetActive(true);
        
    }

    public void GiveBalls(int index)
    {
        // With 3 in storage and 2 pending, 3 - 2 = 1 allows a third; the next click sees 0 and
        // does nothing. The texts show storage minus pending and the level count plus pending.
        if (TextReferences[index].CurrentStorageBallQuantity - TextReferences[index].StorageBallsToGive > 0)
        {
            TextReferences[index].StorageBallsToGive++;
            TextReferences[index].StorageBallQuantityText.text = "X" + (TextReferences[index].CurrentStorageBallQuantity - TextReferences[index].StorageBallsToGive);
            TextReferences[index].InGameBallQuantityText.text = string.Empty + (TextReferences[index].CurrentInGameBallQuantity + TextReferences[index].StorageBallsToGive);
        }
        else
        {
            return;
        }
      
        
    }

    public void TakeBalls(int index)
    {
        if (TextReferences[index].StorageBallsToGive > 0)
        {
            TextReferences[index].StorageBallsToGive--;
            TextReferences[index].StorageBallQuantityText.text = "X" + (TextReferences[index].CurrentStorageBallQuantity - TextReferences[index].StorageBallsToGive);
            TextReferences[index].InGameBallQuantityText.text = string.Empty + (TextReferences[index].CurrentInGameBallQuantity + TextReferences[index].StorageBallsToGive);
        }
        else
        {
            return;
        }


    }

    /// <summary>
    /// Only entries with a pending amount are applied. The negative amount removes balls from
    /// storage, the same amount is added to the level, and then the UI refreshes.
    /// </summary>
    public void Accept()
    {
        foreach (StorageBall t in TextReferences)
        {
            if (t.StorageBallsToGive > 0)
            {
                StoreManager.GetInstance().AddOrRemoveBallsTo(t.ballType, -t.StorageBallsToGive);
                LevelGameManager.GetInstance().AddStorageBalls(t.Name, t.StorageBallsToGive);
                LevelGameManager.GetInstance().UI_MANAGER_REFERENCE.UpdateUI();
            }
        }
        this.gameObject.SetActive(false);
    }

    public void Cancel()
    {
        this.gameObject.SetActive(false);
        LevelGameManager.GetInstance().UI_MANAGER_REFERENCE.UpdateUI();
    }

}
