/*
 * Fills one bet-history row from a MybetItemData by finding child widgets under fixed transform
 * paths and setting their text or active state. Each section sits in its own try block, so a
 * UnityException in one section leaves the others to run. MybetProgress picks which state group is
 * shown and which money label is written, and BetCode picks the team name and the pick icon.
 * UpdateData repeats SetData, so a row can be refreshed in place.
 */
using UnityEngine;

public class MybetItem : MonoBehaviour
{
    private void Start()
    {

    }
   
    void Update()
    {

    }

    public void SetData(MybetItemData data)
    {
		// 이벤트 날짜
        try { 
            Transform Label_Date = transform.Find("Contents/Title/Label_Date");
            UILabel Date = Label_Date.gameObject.GetComponent<UILabel>();
            // Shows the event start as date plus 24-hour time.
            Date.text = data.StartAt.ToString("yyyy.MM.dd HH:mm");
        } catch (UnityException) { }

		// 진행 상태. (사용하지 않는 오브젝트는 비활성화)
        try {
            Transform Inprogress = transform.Find("Contents/Details/State/Inprogress");
            Transform Success = transform.Find("Contents/Details/State/Success");
            Transform Fail = transform.Find("Contents/Details/State/Fail");
            Transform Cancel = transform.Find("Contents/Details/State/Cancel");
            Transform Pending = transform.Find("Contents/Details/State/Pending");

            // Only the state object matching MybetProgress is active and the others are hidden; a
            // state object that is not found is skipped.
            if (Inprogress != null)
                Inprogress.gameObject.SetActive(data.MybetProgress == (int)MybetType.Inprogress);

            if (Success != null)
                Success.gameObject.SetActive(data.MybetProgress == (int)MybetType.Success);

            if (Fail != null)
                Fail.gameObject.SetActive(data.MybetProgress == (int)MybetType.Fail);

            if (Cancel != null)
                Cancel.gameObject.SetActive(data.MybetProgress == (int)MybetType.Cancel);

            if (Pending != null)
                Pending.gameObject.SetActive(data.MybetProgress == (int)MybetType.Pending);
        } catch (UnityException) { }

		// 이벤트 종목
        try {
            Transform Label_PremierLeague = transform.Find("Contents/Title/Label_PremierLeague");
            UILabel PremierLeague = Label_PremierLeague.gameObject.GetComponent<UILabel>();
            PremierLeague.text = data.LeagueName;
        } catch (UnityException) { }

		// 베팅 팀이름. home
        try {
            Transform Label_TeamHome = transform.Find("Contents/Title/Home/Label_Team");
            UILabelEllipsis TeamHome = Label_TeamHome.gameObject.GetComponent<UILabelEllipsis>();
            TeamHome.text = data.TeamHomeName;
        } catch (UnityException) { }

		// 베팅 팀이름 away
        try {
            Transform Label_TeamAway = transform.Find("Contents/Title/Away/Label_Team");
            UILabelEllipsis TeamAway = Label_TeamAway.gameObject.GetComponent<UILabelEllipsis>();
            TeamAway.text = data.TeamAwayName;
        } catch (UnityException) { }

		// 베팅 팀이름
        try {
            Transform Label_TeamName = transform.Find("Contents/Details/Team");
            UILabel TeamName = Label_TeamName.gameObject.GetComponent<UILabel>();
            string Team = string.Empty;

            // BetCode picks the name shown: the home or away team name, the literal Draw, or a
            // placeholder for any other code.
            if (data.BetCode == (int)MybetPickType.Home)
                Team = data.TeamHomeName;
            else if (data.BetCode == (int)MybetPickType.Draw)
                Team = "Draw";
            else if (data.BetCode == (int)MybetPickType.Away)
                Team = data.TeamAwayName;
            else
                Team = "-- ??? --";

            TeamName.text = Team;
        } catch (UnityException) { }

		// 베팅 Odds
        try {
            Transform Label_Bet = transform.Find("Contents/Details/Label_Bet");
            UILabel Bet = Label_Bet.gameObject.GetComponent<UILabel>();
    
            // Two decimals, so a rate of 1.5 shows as 1.50.
            Bet.text = data.BetRate.ToString("F2");
        } catch (UnityException) { }
        
		// 베팅 머니
        try {
            string Money = string.Empty;
            // In-progress, cancelled and any other state (the final branch, which includes
            // Pending) show the raw stake with showPlusMinus off; only success and fail build
            // grouped strings.
            if (data.MybetProgress == (int)MybetType.Inprogress) 
            {
                Transform Label_Money= transform.Find("Contents/Details/State/Inprogress/Label_Money");
				UILabelEllipsisNumber money = Label_Money.gameObject.GetComponent<UILabelEllipsisNumber>();
				money.showPlusMinus = false;
                Money = "" + data.Stake;
                money.text = Money;
            } 
            else if (data.MybetProgress == (int)MybetType.Success) 
            {
                Transform Label_Money = transform.Find("Contents/Details/State/Success/Label_Money");
                UILabel money = Label_Money.gameObject.GetComponent<UILabel>();
                
                // The payout is Return plus Reward: stake 1000, Return 2500 and Reward 0 show
                // "+2,500 (1,500 profit)", with group separators from the current culture.
                double total = data.Return + data.Reward;
                Money = "+" + string.Format("{0:N0}",total) 
					+ " (" + string.Format("{0:N0}",(total - data.Stake)) + " profit)";
                money.text = Money;
            } 
            else if (data.MybetProgress == (int)MybetType.Fail) 
            {
                Transform Label_Money = transform.Find("Contents/Details/State/Fail/Label_Money");
                UILabel money = Label_Money.gameObject.GetComponent<UILabel>();

                // A lost stake of 1000 shows as -1,000; a positive Reward appends the localized
                // event-reward text and the reward amount in parentheses.
                Money = "-" + string.Format("{0:N0}",data.Stake);

                // 215H안고일 경우 Reward 금액을 보상받았음을 쓰기 위해
                if (data.Reward > 0)
                {
                    Money += " (" + SettingSystem.Instance.Localize("SportsBook.MyBetItem.EventReward")
                        + " " + string.Format("{0:N0}", data.Reward) +")";
				}

                money.text = Money;
            } 
            else if (data.MybetProgress == (int)MybetType.Cancel) 
            {
                Transform Label_Money = transform.Find("Contents/Details/State/Cancel/Label_Money");
                UILabelEllipsisNumber money = Label_Money.gameObject.GetComponent<UILabelEllipsisNumber>();
				money.showPlusMinus = false;
                Money = "" +data.Stake;
                money.text = Money;
            } 
            else
            {
                Transform Label_Money = transform.Find("Contents/Details/State/Pending/Label_Money");
                UILabelEllipsisNumber money = Label_Money.gameObject.GetComponent<UILabelEllipsisNumber>();
				money.showPlusMinus = false;
                Money = "" + data.Stake;
                money.text = Money;
            }
        } catch (UnityException) { }

		// 베팅 선수 아이콘
        try {
            Transform Icon_Home = transform.Find("Contents/Details/Icon/Home");
            Transform Icon_Away = transform.Find("Contents/Details/Icon/Away");
            Transform Icon_Draw = transform.Find("Contents/Details/Icon/Draw");

            // One pick icon is shown when BetCode is home, draw or away; any other code hides all
            // three.
            Icon_Home.gameObject.SetActive(data.BetCode == (int)MybetPickType.Home);
            Icon_Draw.gameObject.SetActive(data.BetCode == (int)MybetPickType.Draw);
            Icon_Away.gameObject.SetActive(data.BetCode == (int)MybetPickType.Away);
        } catch (UnityException) { }
    }

    /// <summary>
    /// Refreshing rebuilds every section, so it has the same effect as SetData.
    /// </summary>
    public void UpdateData(MybetItemData data)
    {
        SetData(data);
    }

}
