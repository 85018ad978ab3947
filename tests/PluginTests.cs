using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Bravotec.Constants;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void AnInterstitialOnEveryLossAndWinEveryThirdRestartAndEveryDefault()
    {
        AdsManager ads = AdsManager.GetInstance();
        // Getting the manager already caches an interstitial at Default.
        Assert.Contains("Log: Chartboost stand-in: interstitial cached at Default", Logs);
        int Shown() { return Logs.Count(l => l.Contains("interstitial shown")); }

        // Every loss and every win show an ad at once.
        ads.ShowChartboostInterstitial(AdLocation.LOOSE);
        ads.ShowChartboostInterstitial(AdLocation.WIN);
        Assert.Equal(2, Shown());
        ads.ShowChartboostInterstitial(AdLocation.RESTART);
        ads.ShowChartboostInterstitial(AdLocation.RESTART);
        Assert.Equal(2, Shown());
        // A restart shows an ad only every third time, on the third call here.
        ads.ShowChartboostInterstitial(AdLocation.RESTART);
        Assert.Equal(3, Shown());
        ads.ShowChartboostInterstitial(AdLocation.DEFAULT);
        ads.ShowChartboostInterstitial(AdLocation.DEFAULT);
        Assert.Equal(5, Shown());
        // Every ad shown is also closed.
        Assert.Equal(5, Logs.Count(l => l.Contains("ChartboostInterstitialClosed")));
    }
}

public class StoreTests : SceneTest
{
    [Fact]
    public void StoreManagerLoadsTheSixPackagesWithImagesAndContents()
    {
        Engine.Run(() => StoreManager.GetInstance());
        // The images arrive over frames, and 70 frames are enough for all six.
        Engine.Frames(70);

        Assert.Equal(6, StoreManager.mDicParseDataInStore.Count);
        Assert.Equal(6, StoreManager.GetInstance().RecivedImages);
        ParseInfo normal = StoreManager.mDicParseDataInStore["Normal Pack"];
        Assert.Equal(128, normal.sprite.texture.width);
        Assert.Equal(96, normal.sprite.texture.height);
        Assert.Equal(10, normal.PacksInformation["Normal Ball"]);
        Assert.Equal(5, normal.PacksInformation["Soccer Ball"]);
        Assert.Equal("Ten normal balls and five soccer balls.", normal.description);
        Assert.True(StoreManager.GetInstance().isUnibillReady);
    }

    [Fact]
    public void APaidBallPackAddsStorageBallsAndAnUnpaidOneAddsNothing()
    {
        PlayLevel("GIO", "MexicoGIO1");
        StoreManager store = StoreManager.GetInstance();
        Cmd("call StoreWindow OpenStore");
        Cmd("call Package1 OnClicked");
        Cmd("call StoreWindow OnBuyPackage");
        // Asking to buy without a payment adds no balls.
        Assert.Contains(Logs, l => l.Contains("nothing was paid"));
        Assert.Equal(0, store.GetStorageBallQuantity(BallType.Normal));

        int buys = Server.Counts.TryGetValue("BUY_ITEM", out int n) ? n : 0;
        // A paid purchase adds the pack's contents, 10 normal and 5 soccer, and saves them.
        Engine.Run(() => Unibiller.CompletePaidPurchaseForTest("Normal Pack"));
        Engine.Frames(2);
        Assert.Equal(10, store.GetStorageBallQuantity(BallType.Normal));
        Assert.Equal(5, store.GetStorageBallQuantity(BallType.Soccer));
        Assert.Equal(10, PlayerPrefs.GetInt("Normal Ball"));
        Assert.Equal(buys + 1, Server.Counts["BUY_ITEM"]);
        Assert.True(Active("Canvas/PurchaseSuccesfulPopup(Clone)"));
    }

    [Fact]
    public void APackWithoutItsRowOrImageLeavesTheOtherPacksToBuy()
    {
        string shipped = Parse.ParseObject.DataFolder, data = Path.Combine(Persistent, "parse");
        JsonObject rows = JsonNode.Parse(File.ReadAllText(Path.Combine(shipped, "Package.json"))).AsObject();
        // With this row removed, one pack drops out, leaving five, and Normal Pack has no image.
        rows.Remove("s7rmebc5Ps");
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "Package.json"), rows.ToJsonString());
        // DataFolder is static, so the finally block restores it for later tests.
        Parse.ParseObject.DataFolder = data;
        try
        {
            Boot();
            Assert.Equal(5, StoreManager.mDicParseDataInStore.Count);
            Assert.Null(StoreManager.mDicParseDataInStore["Normal Pack"].sprite);
            // A pack without its image can still be bought.
            Engine.Run(() => Unibiller.CompletePaidPurchaseForTest("Normal Pack"));
            Assert.Equal(10, StoreManager.GetInstance().GetStorageBallQuantity(BallType.Normal));
        }
        finally { Parse.ParseObject.DataFolder = shipped; }
    }

    void PremiumListWithBuyPopup()
    {
        Boot();
        Cmd("call CharacterList PopulateScrollableList");
        Cmd("active TitleScreen false");
        Cmd("active CharacterSelectionScreen true");
        Cmd("call CharacterList ShowPremiumCharacters");
        Cmd("call Content/SNYDER OnClick");
    }

    [Fact]
    public void APremiumCharacterIsUnlockedOnlyWhenPaid()
    {
        PremiumListWithBuyPopup();
        // Without a payment the character stays locked while the purchase is pending.
        Cmd("call BuyCharacterPopUp OnCharacterBuy");
        UCharacter snyder = (UCharacter)Level.dicAllObjects["SNYDER"].unlockedObject;
        Assert.True(snyder.IS_LOCKED);
        Assert.True(StoreManager.GetInstance().isCharacter);

        // Payment unlocks the character, writes its file and clears the pending flag.
        Engine.Run(() => Unibiller.CompletePaidPurchaseForTest("SNYDER"));
        Assert.False(snyder.IS_LOCKED);
        Assert.True(File.Exists(Game.PersistentBinaryFileCharacterPath + "SNYDER.bytes"));
        SelectableCharacter entry = Find("Content/SNYDER").GetComponent<SelectableCharacter>();
        Assert.False(entry.isLock);
        Assert.False(entry.Lock.enabled);
        Assert.False(StoreManager.GetInstance().isCharacter);
    }

    [Fact]
    public void RestoreUnlocksOnlyWhatWasPaidAndOnlyOnce()
    {
        PremiumListWithBuyPopup();
        UCharacter snyder = (UCharacter)Level.dicAllObjects["SNYDER"].unlockedObject;
        // Restoring with nothing paid still shows the success popup but unlocks nothing.
        Cmd("call RestorePurchasesButton Restore");
        Assert.True(snyder.IS_LOCKED);
        Assert.True(Active("Canvas/RestoreSuccesfulPopup(Clone)"));

        // A new start of the game on a device where SNYDER was paid earlier.
        Engine.Reset();
        // The biller is reset before the earlier payment is recorded, so that record survives into
        // the new start.
        Unibiller.ResetForTest();
        Content.Register();
        Unibiller.CompletePaidPurchaseForTest("SNYDER", false);
        PremiumListWithBuyPopup();
        snyder = (UCharacter)Level.dicAllObjects["SNYDER"].unlockedObject;
        Assert.True(snyder.IS_LOCKED);
        Cmd("call RestorePurchasesButton Restore");
        Assert.False(snyder.IS_LOCKED);
        Assert.False(Find("Content/SNYDER").GetComponent<SelectableCharacter>().isLock);

        int restored = LogCount("Transaction Restore Succes");
        // A second restore finds nothing new, so no further success is logged.
        Cmd("call RestorePurchasesButton Restore");
        Assert.Equal(restored, LogCount("Transaction Restore Succes"));
    }

    [Fact]
    public void ReporterGuiDrawsTheLogCountsWhenTheyChange()
    {
        Boot(3);
        Reporter reporter = Find("Reporter").GetComponent<Reporter>();
        string before = reporter.Drawn;
        Assert.StartsWith("Reporter: ", before);
        Engine.Run(() => Debug.LogWarning("careful"));
        // The drawn text changes only after a frame in which the counts changed.
        Engine.Step();
        Assert.NotEqual(before, reporter.Drawn);
        Assert.Contains(" 1 warnings", reporter.Drawn);
    }
}
