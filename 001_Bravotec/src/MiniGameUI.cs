/*
 * Shows the mini game's score, start counter and countdown timer, and forwards start, reset and
 * time-out events to the MiniGameLevel singleton. The countdown is a chain of coroutines, each
 * waiting one second and then starting the next. The leaderboard is fetched as on the title
 * screen, but a failed request is retried every second instead of showing a popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Bravotec.Server;
using Bravotec.Constants;
using Bravotec.Encryption;
using System.Collections.Generic;
using MiniJSON;

public class MiniGameUI : MonoBehaviour {

	public Text score;

	public Image panelImage;

	public Text counter;

	public Text timer;

	public Button buttonStartGame;

    private ServerCall.ServerCallWithReturn serverCall;

    public List<RankingObject> RankingObjects;

	public GameObject LeaderboardScreen;

	private Encryption cryp = new Encryption();
	
	public virtual void UpdateScore(string score)
	{
		this.score.text = score;
	}

	public void DeactivePanel()
	{
		panelImage.gameObject.SetActive (false);
	}

	public void ActivePanel()
	{
		panelImage.gameObject.SetActive (true);
	}

	public void UpdateCounter(string counterTime)
	{
		counter.text = counterTime;
	}

	public void StartLevelCounter()
	{
		this.buttonStartGame.gameObject.SetActive (false);
		BaseManager<MiniGameLevel>.GetInstance().StartInitialCounter ();
	}

	/// <summary>
	/// time is the remaining number of seconds; the display first updates after one second has
	/// passed.
	/// </summary>
	public void StartTimerWithInitialTime(int time)
	{
		StartCoroutine (TimerCounter (time));
	}

	/// <summary>
	/// Each run handles one tick. With 120 it waits, drops to 119, shows 01:59 and starts a run for
	/// 119. Reaching 0 hides the timer and calls TimeIsOver instead of starting another run.
	/// </summary>
	IEnumerator TimerCounter(int time)
	{
		yield return new WaitForSeconds (1);
		time-=1;
		
		if( time <= 0)
		{
			timer.gameObject.SetActive(false);
			BaseManager<MiniGameLevel>.GetInstance().TimeIsOver();
			yield return null;
		}
		else
		{
			// Minutes and seconds below ten get a leading zero, so 65 seconds shows as 01:05.
			int seconds = time % 60;
			int minutes = time / 60; 
			
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			if(minutes<=9)
			{
				builder.Append("0").Append(minutes.ToString());
			}
			else
			{
				builder.Append(minutes.ToString());
			}
			
			builder.Append(":");
			
			if(seconds<=9)
			{
				builder.Append("0").Append(seconds.ToString());
			}
			else
			{
				builder.Append(seconds.ToString());
			}
			
			timer.text = builder.ToString();
			StartCoroutine (TimerCounter (time));
		}
	}



	public void CloseLeaderBoards()
	{
		LeaderboardScreen.SetActive(false);
	}

	public void OpenLeaderBoards()
    {
		GetLeaderboards();
		// An interstitial ad is requested each time the leaderboard is opened.
		AdsManager.GetInstance().ShowChartboostInterstitial(AdLocation.DEFAULT);
		LeaderboardScreen.SetActive(true);   
    }

    void GetLeaderboards()
    {
        serverCall += OnGetLeaderboards;
        WWWForm _form = new WWWForm();
        _form.AddField(Game.TASK, Game.SHOW_SCORES);
        _form.AddField(Game.USER_NAME, cryp.DESEncrypt(UserPlayerManager.GetInstance().USERNAME, Game.BravotecProjectSC));
        ServerCall.GetInstance().CallServerAndWaitForString(Game.SERVER_TEST, _form, serverCall);
    }

    void OnGetLeaderboards(ServerMesagge msg, string text)
    {
        serverCall -= OnGetLeaderboards;

        switch (msg)
        {
            case ServerMesagge.Complete:
                string result = String.Empty;
                cryp.Decrypt(text, Game.BravotecProjectSC, out result);

                List<object> Usernames_List = Json.Deserialize(result) as List<object>;

                // Rows are filled as on the title screen: entry i goes to RankingObjects[i], and
                // entries with a null UserName are skipped.
                for (int rankingInList = 0; rankingInList < Usernames_List.Count; rankingInList++)
                {

                    Dictionary<string, object> dataList = Usernames_List[rankingInList] as Dictionary<string, object>;

                    if (dataList["UserName"] != null)
                    {
                        RankingObjects[rankingInList].InitializeRanking(Convert.ToString(dataList["Rank"]), Convert.ToString(dataList["UserName"]), Convert.ToString(dataList["EventScore"]));
                        RankingObjects[rankingInList].gameObject.SetActive(true);
                    }
                   
                }

                break;

            case ServerMesagge.Error:
                // Invoke calls GetLeaderboards by name after one second, so errors keep retrying
                // until a reply completes.
                Invoke("GetLeaderboards", 1f);
                break;

        }
    }

	public void ResetGame()
	{
		// Only the display is reset to two minutes; the countdown restarts only through
		// StartTimerWithInitialTime.
		this.timer.text="02:00";
		this.timer.gameObject.SetActive(true);
		BaseManager<MiniGameLevel>.GetInstance().ResetGame();
	}

	public void GoToMainMenu()
	{
		GeneralGameManager.GetInstance ().UNITY_SCENE = "TitleScreen";
		GeneralGameManager.GetInstance().ChangeToUnityScene ("RestScene");
	}
	
}
