// Stand-in for the Unibill billing plug-in. It answers unpaid: no purchase is ever completed from here, only a
// test's own call (CompletePaidPurchaseForTest) may complete one.
using System;
using System.Collections.Generic;
using System.Linq;
using Unibill;
using UnityEngine;

namespace Unibill
{
    public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }
}

namespace Unibill.Impl
{
    /// <summary>Reads the game's billing settings, Resources/unibillInventory: a JSON array of
    /// {"id", "purchaseType", "localizedPriceString"}.</summary>
    internal static class InventoryReader
    {
        internal static List<PurchasableItem> Read()
        {
            TextAsset asset = Resources.Load("unibillInventory") as TextAsset;
            List<object> rows = asset == null ? null : MiniJSON.Json.Deserialize(asset.text) as List<object>;
            if (rows == null) return new List<PurchasableItem>();
            return rows.OfType<Dictionary<string, object>>().Select(r => new PurchasableItem(
                (string)r["id"], (PurchaseType)Enum.Parse(typeof(PurchaseType), (string)r["purchaseType"]), (string)r["localizedPriceString"])).ToList();
        }
    }
}

public enum PurchaseType { Consumable, NonConsumable, Subscription }

public class PurchasableItem
{
    public PurchasableItem(string id, PurchaseType type, string price) { name = id; PurchaseType = type; localizedPriceString = price; }
    public string name { get; private set; }
    public PurchaseType PurchaseType { get; private set; }
    public string localizedPriceString { get; private set; }
}

public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
    public PurchasableItem PurchasedItem { get; private set; }
}

public static class Unibiller
{
    static List<PurchasableItem> items = new List<PurchasableItem>();
    static readonly Dictionary<string, int> paid = new Dictionary<string, int>();

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<bool> onTransactionsRestored;

    public static bool Initialised { get; private set; }

    public static void Initialise(List<PurchasableItem> runtimeProducts)
    {
        items = Unibill.Impl.InventoryReader.Read();
        Initialised = true;
        onBillerReady?.Invoke(items.Count > 0 ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
    }

    public static PurchasableItem[] AllPurchasableItems { get { return items.ToArray(); } }
    public static PurchasableItem[] AllNonConsumablePurchasableItems { get { return items.Where(i => i.PurchaseType == PurchaseType.NonConsumable).ToArray(); } }
    public static PurchasableItem GetPurchasableItemById(string id) { return items.FirstOrDefault(i => i.name == id); }
    public static int GetPurchaseCount(PurchasableItem item) { int n; return item != null && paid.TryGetValue(item.name, out n) ? n : 0; }

    public static void initiatePurchase(string id) { initiatePurchase(id, string.Empty); }
    public static void initiatePurchase(string id, string developerPayload)
    {
        Debug.Log("Unibill stand-in: purchase of " + id + " started; nothing was paid, so it does not complete");
    }

    public static void restoreTransactions()
    {
        Debug.Log("Unibill stand-in: restore found " + paid.Count + " paid item(s)");
        onTransactionsRestored?.Invoke(true);
    }

    /// <summary>Tests only: a paid purchase of this item, reported as the store would (notify false: paid earlier,
    /// on another install, so only a restore finds it).</summary>
    internal static void CompletePaidPurchaseForTest(string id, bool notify = true)
    {
        PurchasableItem item = GetPurchasableItemById(id);
        paid[id] = GetPurchaseCount(item) + 1;
        if (notify) onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item));
    }

    /// <summary>Tests only: forget handlers, state and paid items (a new process).</summary>
    internal static void ResetForTest()
    {
        onBillerReady = null; onPurchaseCompleteEvent = null; onTransactionsRestored = null;
        Initialised = false; items = new List<PurchasableItem>(); paid.Clear();
    }
}
