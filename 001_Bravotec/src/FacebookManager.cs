using UnityEngine;

/// <summary>
/// Logs in to Facebook and posts the player's scores to the feed.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	static FacebookManager mInstance = null;

	public static FacebookManager GetInstance()
	{
		if (!mInstance)
		{
			GameObject GM = GameObject.Find("_MasterGame");
			if (GM == null)
			{
				GM = new GameObject("_MasterGame");
				DontDestroyOnLoad(GM);
			}
			mInstance = GM.GetComponent<FacebookManager>();
			if (mInstance == null)
				mInstance = GM.AddComponent<FacebookManager>();
		}
		return mInstance;
	}

	public void FacebookLogIn()
	{
		if (!FB.IsInitialized)
			FB.Init(OnInitComplete);
		else
			OnInitComplete();
	}

	void OnInitComplete()
	{
		if (!FB.IsLoggedIn)
			FB.Login("public_profile,publish_actions", OnLogIn);
	}

	void OnLogIn(FBResult result)
	{
		if (result.Error != null)
			Debug.LogError("Facebook log in: " + result.Error);
	}

	/// <summary>
	/// Posts the final score of the level just played.
	/// </summary>
	public void Brag()
	{
		LevelGameManager level = LevelGameManager.GetInstance();
		FB.Feed(linkName: "I scored " + level.LevelFinalScore + " points!", linkCaption: level.LevelSelected, callback: OnFeed);
	}

	/// <summary>
	/// Posts the score of the mini-game event.
	/// </summary>
	public void EventBrag()
	{
		int score = BaseManager<MiniGameLevel>.GetInstance().GetActualGameScore();
		FB.Feed(linkName: "I scored " + score + " points in the event!", linkCaption: UserPlayerManager.GetInstance().USERNAME, callback: OnFeed);
	}

	void OnFeed(FBResult result)
	{
		if (result.Error != null)
			Debug.LogError("Facebook feed: " + result.Error);
		else
			Debug.Log("Facebook feed: " + result.Text);
	}
}
