/*
 * Fills one fixture row's labels from a fixture item: the start date as day/month/year, the score
 * as home:away, and the home and away team names. The children Label_Day, Label_Score,
 * HomeTeam/Label_HomeTeam and AwayTeam/Label_AwayTeam must exist under the row.
 */
using UnityEngine;

public class TeamInfoFixtureItem : MonoBehaviour {

	// Use this for initialization
	void	Start () {
	}
	
	// Update is called once per frame
	void	Update () {
	}

	public void		SetData( TeamInfoFixtureItemData data, string teamIdTarget )
	{
		try{
			Transform	item_day 	= transform.Find("Label_Day");
			Transform	item_score	= transform.Find("Label_Score");
			Transform 	item_home	= transform.Find("HomeTeam/Label_HomeTeam");
			Transform	item_Away	= transform.Find("AwayTeam/Label_AwayTeam");

			UILabel 	day			= item_day.gameObject.GetComponent<UILabel>();
			day.text = data.startAt.ToString("dd/MM/yyyy");

			UILabel 	score		= item_score.gameObject.GetComponent<UILabel>();
			// Home 2 and away 1 give "2:1".
			score.text = data.ScoreHome + ":" + data.ScoreAway;
		
			UILabel 	home		= item_home.gameObject.GetComponent<UILabel>();
			home.text = data.TeamHomeName;

			UILabel 	away		= item_Away.gameObject.GetComponent<UILabel>();
			away.text  = data.TeamAwayName;
		}catch(UnityException){
		}
	}
}
