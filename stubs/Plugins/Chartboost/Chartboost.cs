// Stand-in for the Chartboost ad plug-in: showing an interstitial logs it and, as a player closing the ad
// would, raises didCloseInterstitial.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        readonly string location;
        CBLocation(string location) { this.location = location; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() { return location; }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCloseInterstitial;

        public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost stand-in: interstitial cached at " + location); }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost stand-in: interstitial shown at " + location);
            didCloseInterstitial?.Invoke(location);
        }

        /// <summary>Tests only: forget the handlers (a new process).</summary>
        internal static void ResetForTest() { didCloseInterstitial = null; }
    }
}
