/*
 * Runs a timed mini game as a single manager. Begin finds the player, UI and tire by tag.
 * StartInitialCounter counts down, then starts the first ball and the timer. AddScore builds the
 * score with a multiplier that grows with each score since the last fail. When time runs out,
 * TimeIsOver stops ContinueMiniGame from picking balls and sends the encrypted username and score
 * to the server, opening the leaderboards on a non-empty reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bravotec.Encryption;
using Bravotec.Server;
using Bravotec.Constants;

public class MiniGameLevel : BaseManager<MiniGameLevel>
{
    //  Actual player
    private MiniGamePlayer actualPlayer;
    private MiniGameUI actualUI;
    private MiniGameTire actualTire;

    // Score Actual
    private int actualGameScore;
    /// <summary>
    /// Combo multiplier applied to the next score.
    /// </summary>
    private int counterMul;

    /// <summary>
    /// Shared parent moved to each score popup's position.
    /// </summary>
    private GameObject emptyObject;

    private ServerCall.ServerCallWithReturn serverCall;
    // FAIL
    private bool hasFailed = true;
    /// <summary>
    /// Both flags start true: the first score uses multiplier 1, and ContinueMiniGame does nothing
    /// until the countdown ends.
    /// </summary>
    private bool isTimeOver = true;

    public override void Begin()
    {
        // Character
        GameObject go = GameObject.FindGameObjectWithTag("MiniGame Player");
        actualPlayer = go.GetComponent<MiniGamePlayer>();
        if (actualPlayer == null)
        {
            Debug.LogError("Don't found MiniGame Player: Kestor");
        }

        // UI
        GameObject uiGameObject = GameObject.FindGameObjectWithTag("MiniGame UI");
        actualUI = uiGameObject.GetComponent<MiniGameUI>();
        if (actualUI == null)
        {
            Debug.LogError("Don't found MiniGame UI: Kestor");
        }

        // Tire Pooling
        GameObject tireGO = GameObject.FindGameObjectWithTag("MiniGame TireWin");
        actualTire = tireGO.GetComponentInChildren<MiniGameTire>();
        if (actualTire == null)
        {
            Debug.LogError("Don't found MiniGame Tire: Kestor");
        }

        emptyObject = new GameObject("Empty");
    }

    public void ResetGame()
    {
        actualGameScore = 0;
        UpdateGUI();
        //  Reset the tires
        actualTire.ResetTire();
        actualUI.CloseLeaderBoards();
        actualUI.StartLevelCounter();
    }

    private void UpdateGUI()
    {
        actualUI.UpdateScore(actualGameScore.ToString());
    }

    public void ContinueMiniGame()
    {
        if (actualPlayer == null)
        {
            // Looks the player up if Begin has not set it yet.
            GameObject go = GameObject.FindGameObjectWithTag("MiniGame Player");
            actualPlayer = go.GetComponent<MiniGamePlayer>();
        }
        // After time is over, no more balls are selected.
        if (isTimeOver)
            return;
        actualPlayer.SelectNextBall();
    }

    public void StartInitialCounter()
    {
        if (actualPlayer == null)
        {
            // Begin runs lazily on the first countdown.
            Begin();
        }

        StartCoroutine(StartCounter());
    }

    IEnumerator StartCounter()
    {
        // Each step lasts one second, so play starts about four seconds after the call.
        actualUI.UpdateCounter("3");
        yield return new WaitForSeconds(1);

        actualUI.UpdateCounter("2");
        yield return new WaitForSeconds(1);

        actualUI.UpdateCounter("1");
        yield return new WaitForSeconds(1);

        actualUI.UpdateCounter("GO!");
        yield return new WaitForSeconds(1);

        actualUI.UpdateCounter(string.Empty);
        actualUI.DeactivePanel();
        actualPlayer.SelectNextBall();
        // The timer's duration comes from the current mini-game event.
        actualUI.StartTimerWithInitialTime(UserPlayerManager.GetInstance().Mini_Game_Event.MiniGameDuration);
        isTimeOver = false;
    }

    public void StartSpawning()
    {
        actualPlayer.SelectNextBall();
    }

    public void FailScore()
    {
        hasFailed = true;
    }

    public void AddScore(int score, Vector2 showScoreAtPosition)
    {
        // Example with score 10: three scores in a row give 10, 20 and 30; after FailScore the
        // next score gives 10 again.
        if (hasFailed)
        {
            counterMul = 1;
        }				
		else 
        {
			counterMul++;
        }
		
		int actualScore = score * counterMul;
		MiniGameUIScore scoreUI = BaseManager<PoolManager>.GetInstance().InstantiatePoolObject("ScoreUI", showScoreAtPosition) as MiniGameUIScore;
        
        emptyObject.transform.position = showScoreAtPosition;
        // Parenting under the moved shared object places the pooled popup at the score position.
        scoreUI.transform.parent = emptyObject.transform;
        scoreUI.ExecuteBehaviour(showScoreAtPosition, "+" + actualScore);
        actualGameScore += actualScore;
        actualUI.UpdateScore(actualGameScore.ToString());
		hasFailed = false;
    }

    public void TimeIsOver()
    {
        isTimeOver = true;
        // Called for its side effects; the result is ignored here.
        actualPlayer.IsEndOfGame();
        actualUI.ActivePanel();
        EventConnetcionToServer(UserPlayerManager.GetInstance().USERNAME, actualGameScore);
    }

    public int GetActualGameScore()
    {
        return actualGameScore;
    }

    public void EventConnetcionToServer(string UserName, int EventScore)
    {
        Encryption encrypt = new Encryption();
        // Both fields are DES-encrypted with the same key constant before sending.
        string userName = encrypt.DESEncrypt(UserName, Game.BravotecProjectSC);
        string score = encrypt.DESEncrypt(EventScore.ToString(), Game.BravotecProjectSC);

        // Subscribed per request; OnServerCall removes itself, so each request gets one reply
        // handler.
        serverCall += OnServerCall;
        WWWForm www = new WWWForm();
        www.AddField(Game.TASK, "ADD_SCORE" );
        www.AddField( "USER_NAME", userName );
        www.AddField("EVENT_SCORE", score);
        ServerCall.GetInstance().CallServerAndWaitForString( Game.SERVER_TEST, www, serverCall);
    }

    private void OnServerCall(ServerMesagge msg, string text)
    {
        serverCall -= OnServerCall;
        switch (msg)
        {
            case ServerMesagge.Complete:
                Debug.Log("Pellam: " + text);
                // An empty reply leaves the leaderboards closed.
                if (string.IsNullOrEmpty(text))
                    return;
                actualUI.OpenLeaderBoards();
                break;
            case ServerMesagge.Incomplete:
                Debug.Log("Kestor: Something went wrong with the connection");
                break;
        }
    }
}
