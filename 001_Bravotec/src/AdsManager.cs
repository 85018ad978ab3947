/*
 * Counts game outcomes and decides when to show a Chartboost interstitial. GetInstance lazily
 * finds or creates the persistent _MasterGame object, attaches or reuses the AdsManager component
 * and calls Begin. Begin resets the counters, sets the thresholds and asks the SDK to cache an
 * interstitial. ShowChartboostInterstitial increments the counter for the given outcome and shows
 * an ad once that counter reaches its threshold, then resets it to 0; DEFAULT shows an ad every
 * time. The close handler is attached only while the component is enabled.
 */
using ChartboostSDK;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Unity's overloaded bool check in GetInstance also treats a destroyed component as missing,
    /// so the singleton is rebuilt in that case.
    /// </summary>
    static AdsManager mInstance = null;
    private int CurrentRestarts;
    private int CurrentWins;
    private int CurrentLooses;
    private int RestartsToShowAd;
    private int WinsToShowAd;
    private int LoosesToShowAd;

    public static  AdsManager GetInstance()
    {
        if (!mInstance )
        {
            InitInstance();
        }
        
        return mInstance;
    }

    static void InitInstance()
    {
        GameObject GM = GameObject.Find("_MasterGame");
        if (GM == null)
        {
            GM = new GameObject("_MasterGame");
            // Keeps the holder object alive across scene loads so the singleton survives them.
            DontDestroyOnLoad(GM);
        }
        AdsManager tmpComponent = GM.GetComponent<AdsManager>();
        if (tmpComponent == null)
        {
            mInstance = GM.AddComponent<AdsManager>();
        }
        else
        {
            mInstance = tmpComponent;
        }

        // Begin runs whenever mInstance is resolved again, so a reused component also has its
        // counters reset and sends a fresh cache request.
        mInstance.Begin();

    }

    void Begin()
    {
        CurrentRestarts = 0;
        CurrentWins = 0;
        CurrentLooses = 0;
        // Restart ads come on every third restart: counts 1 and 2 return early, and the third
        // reaches 3, resets to 0 and shows an ad.
        RestartsToShowAd = 3;
        WinsToShowAd = 1;
        LoosesToShowAd = 1;
		Debug.Log("Remi: AdsManager Begin");

        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    void OnEnable()
    {
		Debug.Log("Remi: AdsManager OnEnable");
        // Subscribed in OnEnable and unsubscribed in OnDisable, so each enable holds one handler.
        Chartboost.didCloseInterstitial += ChartboostInterstitialClosed;

    }

    void OnDisable()
    {
        Chartboost.didCloseInterstitial -= ChartboostInterstitialClosed;
    }

    void ChartboostInterstitialClosed(CBLocation location)
    {
		Debug.Log("Remi: AdsManager ChartboostInterstitialClosed");
    }

    public void ShowChartboostInterstitial(AdLocation location)
    {
		Debug.Log("Remi: AdsManager show chartboost " +location.ToString());
        switch (location)
        {

            case AdLocation.LOOSE:

                CurrentLooses++;
                // With LoosesToShowAd at 1, the first increment already meets the threshold, so
                // every loss shows an ad.
                if (CurrentLooses < LoosesToShowAd)
                {
                    return;
                }
                else
                {
                    CurrentLooses = 0;
                    Chartboost.showInterstitial(CBLocation.Default);
					Debug.Log("Remi: SHOW AD loose");
                }

                break;
            case AdLocation.WIN:
                CurrentWins++;
                if (CurrentWins < WinsToShowAd)
                {
                    return;
                }
                else
                {
                    CurrentWins = 0;
                    Chartboost.showInterstitial(CBLocation.Default);
					Debug.Log("Remi: SHOW AD win");
                }
                break;
            case AdLocation.RESTART:
                CurrentRestarts++;
                if (CurrentRestarts < RestartsToShowAd)
                {
                    return;
                }
                else
                {
					CurrentRestarts = 0;
                    Chartboost.showInterstitial(CBLocation.Default);
					Debug.Log("Remi: SHOW AD restart");
                }
                break;
            case AdLocation.DEFAULT:

				Debug.Log("Remi: SHOW AD default");
                Chartboost.showInterstitial(CBLocation.Default);

                break;
            default:
                break;
        }


    }
}
