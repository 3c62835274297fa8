// Stands in for the sportsbook scene ("SportsBook", GameButton.LoadScene from the lobby): SportsBook with its
// SportsBookUI and the screens the UI switches (the sports menu and its buttons, the match list, the bet slip, my
// bets with its two tabs and list, the team details with its two tabs, the league popups). The rows' prefabs are
// kept under an inactive holder, as a prefab is kept out of the scene, with the child paths their code finds
// (a match row's "Low/State.00/Checkbox_Home/Checkbox" ticks through a UIButtonMessage to the row). The other
// references are the engine stand-in's blank children.
using System;
using UnityEngine;
using static Host.Scenes;

namespace Host
{
    public static class SportsBookScene
    {
        public static Scene Make() => new Scene("SportsBook",
            Root("SportsBook").With(
                Child("sportsBookUI", "SportsBookUI").With(
                    Child("sportsBookMainMenu", "SportsBookMainMenu").With(Child("parentOfButtons").With(
                        SportsButton("LIVENOW"), SportsButton("SOCCER"), SportsButton("FOOTBALL"), SportsButton("BASKETBALL"),
                        SportsButton("BASEBALL"), SportsButton("ICE HOCKEY"))),
                    Child("matchBetList", "MatchBetList").With(Child("NotiScoreUpdatePeriod", "UIPanel").With(
                        Child(null, "UnityEngine.Animation").Named("ani").With(Child(null, "UILabel").Named("Label")))),
                    Child("sportsBookBetSlip", "SportsBookBetSlip"),
                    Child("sportsBookMyBet", "SportsBookMyBet").With(
                        Child("TopMenu", "UnityEngine.Animation").Named("TopMenu"),   // its title slides up as my bets closes
                        Child("TabMenuGroup").With(Tab("Tab1"), Tab("Tab2")),
                        Child(null, "UIGrid").Named("Grid")),
                    Child("popupTeamDetails", "SportsBookPopupTeamDetails").With(
                        Child("tapBetting", "TapBetting").With(Fixtures()), Child("tapTeamInfo", "TapTeamInfo").With(Fixtures())),
                    Child("popupLeague", "SportsBookPopupLeague"),
                    Child("PopupLeagueList", "SportsBookPopupLeagueList", "UnityEngine.Animation"),
                    Child("BetSlipCount", "UnityEngine.Animation"),
                    Popup("PopupBetCheck"), Popup("PopupBetComplete"), Popup("PopupBuyChips"), Popup("PopupUpdate"),
                    Popup("PopupOverBet"), Popup("PopupMsgOk"), Popup("PopupTimeEvent"))))
        {
            Extra = Prefabs
        };

        /// <summary>A sport's button in the menu (SportsBookMainMenu finds it by name): its label and event mark.</summary>
        static Node SportsButton(string sport) =>
            Child(null, "UIButton").Named("Btn_" + sport).With(Child("tweenTarget", "UILabel"), Child("Event_noti"));

        /// <summary>A popup of the UI (SportsBookPopupX in the field PopupX) with its closing animation, closed until the
        /// UI shows it.</summary>
        static Node Popup(string field) => Child(field, "SportsBook" + field, "UnityEngine.Animation").Inactive();

        /// <summary>A team details tab's list of latest fixtures: the grid that the tab fills.</summary>
        static Node Fixtures() => Child("DetailsLatestFixtures").With(Child(null, "UIGridSportsBookBetSlip").Named("grid"));

        /// <summary>A tab button of my bets: the digit its name ends with is its tab; a click tells my bets which tab.</summary>
        static Node Tab(string name) => Child(null, "UIButton", "UIButtonMessage").Named(name).Set("functionName", "onTabMenuClick")
            .With(Child("contentSprite"), Child("CenterFrame"));

        static void Prefabs()
        {
            // The popups that ask, tell or sell around a bet show the UI's own slip.
            Component ui = (Component)UnityEngine.Object.FindObjectOfType(Resolve("SportsBookUI"));
            foreach (string popup in new[] { "PopupBetCheck", "PopupBetComplete", "PopupBuyChips", "PopupUpdate" })
                SetField((Component)Field(ui, popup), "BetSlip", Field(ui, "sportsBookBetSlip"));
            var myBet = (Component)Field(ui, "sportsBookMyBet");
            foreach (UIButtonMessage tab in myBet.GetComponentsInChildren<UIButtonMessage>(true)) tab.target = myBet.gameObject;

            // Match row: the three-way layout (State.00) and the two-way one (State.01).
            GameObject match = Prefab("MatchBetList", "MatchBetItemPrefab", "MatchBetItem");
            foreach (string box in new[] { "00/Checkbox_Home", "00/Checkbox_Drow", "00/Checkbox_Away", "01/Checkbox_Home", "01/Checkbox_Away" })
            {
                GameObject check = Path(match, "Low/State." + box + "/Checkbox", "UICheckbox", "UIButtonMessage");
                Path(match, "Low/State." + box + "/CheckIn");
                Path(match, "Low/State." + box + "/CheckOut");
                var message = check.GetComponent<UIButtonMessage>();
                message.target = match;
                message.functionName = box.EndsWith("Home") ? "OnHomeCheckboxClick" : box.EndsWith("Drow") ? "OnDrawCheckboxClick" : "OnAwayCheckboxClick";
            }
            // A slip row shrinks away when deleted, and then asks the API to delete it.
            GameObject slipRow = Prefab("SportsBookBetSlip", "BetslipItemPrefab", "BetslipItem");
            var shrink = slipRow.AddComponent<TweenScale>();
            shrink.enabled = false;
            shrink.eventReceiver = slipRow;
            shrink.callWhenFinished = "TweenScaled";

            GameObject mybet = Prefab("SportsBookMyBet", "MybetItemPrefab", "MybetItem");
            foreach (string label in new[] { "Title/Label_Date", "Title/Label_PremierLeague", "Details/Team", "Details/Label_Bet",
                                             "Details/State/Success/Label_Money", "Details/State/Fail/Label_Money" })
                Path(mybet, "Contents/" + label, "UILabel");
            foreach (string label in new[] { "Title/Home/Label_Team", "Title/Away/Label_Team" })
                SetField(Path(mybet, "Contents/" + label, "UILabelEllipsis").GetComponent(Resolve("UILabelEllipsis")), "constMaxTextWidth", 200f);
            foreach (string label in new[] { "Inprogress", "Cancel", "Pending" })
                Path(mybet, "Contents/Details/State/" + label + "/Label_Money", "UILabelEllipsisNumber");
            foreach (string icon in new[] { "Home", "Away", "Draw" })
                Path(mybet, "Contents/Details/Icon/" + icon);
            Prefab("SportsBookMyBet", "MyTeamItemPrefab", "MyTeamItem");

            foreach (string tab in new[] { "TapBetting", "TapTeamInfo" })
            {
                GameObject fixture = Prefab(tab, "ItemPrefab", "TeamInfoFixtureItem");
                foreach (string label in new[] { "Label_Day", "Label_Score", "HomeTeam/Label_HomeTeam", "AwayTeam/Label_AwayTeam" })
                    Path(fixture, label, "UILabel");
            }
            GameObject league = Prefab("SportsBookPopupLeague", "LeagueItemPrefab", "LeagueItem");
            foreach (string label in new[] { "Normal/Label_FC", "Normal/Label_League", "Check/Label_FC", "Check/Label_League" })
                Path(league, label, "UILabel");
            Path(Prefab("SportsBookPopupLeagueList", "LeagueListItemPrefab", "LeagueListItem"), "Teams", "UIGrid");
            // A league's team row: its tick (through a UIButtonMessage, after the box turns) adds or removes the team from my teams.
            GameObject team = Prefab("SportsBookPopupLeagueList", "LeagueListSubItemPrefab", "LeagueListSubItem");
            GameObject tick = Path(team, "Checkmark", "UICheckbox", "UIButtonMessage");
            var tickMessage = tick.GetComponent<UIButtonMessage>();
            tickMessage.target = team;
            tickMessage.functionName = "OnCheckboxClick";
            SetField(team.GetComponent(Resolve("LeagueListSubItem")), "Checkmark", tick.GetComponent<UICheckbox>());
            // The screens that the UI opens start closed.
            foreach (string closed in new[] { "SportsBookBetSlip", "SportsBookMyBet", "SportsBookPopupTeamDetails", "SportsBookPopupLeague", "SportsBookPopupLeagueList" })
                ((Component)UnityEngine.Object.FindObjectOfType(Resolve(closed)))?.gameObject.SetActive(false);
        }

        /// <summary>A prefab with its component, under an inactive holder below the owner, set into the owner's field.</summary>
        static GameObject Prefab(string owner, string field, string component)
        {
            Component o = (Component)UnityEngine.Object.FindObjectOfType(Resolve(owner));
            if (o == null) return new GameObject(component);
            Transform holder = o.transform.Find("prefabs");
            if (holder == null)
            {
                var h = new GameObject("prefabs");
                h.transform.SetParent(o.transform, false);
                h.SetActive(false);
                holder = h.transform;
            }
            var prefab = new GameObject(component);
            prefab.transform.SetParent(holder, false);
            prefab.AddComponent(Resolve(component));
            SetField(o, field, prefab);
            return prefab;
        }

        static object Field(Component c, string field)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                          System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(c);
            }
            return null;
        }

        static void SetField(Component c, string field, object value)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                          System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, value); return; }
            }
        }

        /// <summary>The object at the path below root (made where missing), with these components on the last one.</summary>
        static GameObject Path(GameObject root, string path, params string[] components)
        {
            Transform t = root.transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = t.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            foreach (string c in components) t.gameObject.AddComponent(Resolve(c));
            return t.gameObject;
        }
    }
}
