/*
 * One leaderboard row; InitializeRanking copies the rank, name and event score into its three Text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingObject : MonoBehaviour {

	public Text RankPosition;

	public Text Username;

	public Text EventScore;

	public void InitializeRanking(string ranking, string username, string eventScore)
	{
		RankPosition.text = ranking;
		Username.text = username;
		EventScore.text = eventScore;
	}
}
