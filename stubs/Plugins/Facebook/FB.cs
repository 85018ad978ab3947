// Stand-in for the Facebook SDK (sign-in service): initialising and logging in succeed; a feed post is logged and
// answered through its callback.
using Facebook;
using UnityEngine;

public class FBResult
{
    public FBResult(string text, string error) { Text = text; Error = error; }
    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        IsInitialized = true;
        onInitComplete?.Invoke();
    }

    public static void Login(string scope, FacebookDelegate callback = null)
    {
        IsLoggedIn = IsInitialized;
        callback?.Invoke(IsLoggedIn ? new FBResult("{\"is_logged_in\":true}", null) : new FBResult(null, "FB.Login called before FB.Init"));
    }

    public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", FacebookDelegate callback = null)
    {
        if (!IsLoggedIn) { callback?.Invoke(new FBResult(null, "not logged in")); return; }
        Debug.Log("Facebook stand-in: feed post '" + linkName + "' - " + linkCaption + " - " + linkDescription);
        callback?.Invoke(new FBResult("{\"id\":\"" + System.Guid.NewGuid().ToString("N") + "\"}", null));
    }

    /// <summary>Tests only: logged out again (a new process).</summary>
    internal static void ResetForTest() { IsInitialized = false; IsLoggedIn = false; }
}
