/*
 * Plays slot tournaments through the hosted program and checks both the client screens and the
 * server's Handlers state. Since Handlers is static and shared across tests, the constructor
 * resets it before each test. Spins are made deterministic by searching seeded random reel stops
 * with the play's own logic until one has the wanted outcome, then queueing those stops for the
 * server's next spin. The tests cover the entry fee and chip check, live scores (including free
 * spins), running out of credit, time-out, the collection bonus and board prizes. A separate class
 * checks the prize-status and timer rules without the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Models;
using Host.Server;
using TOURNAMENT;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using G00Machine = SlotMachine.TYPE.G00.SlotMachine;

namespace Game.Tests
{
    /// <summary>The slot tournaments from the program's start: the tournament lobby, a tournament room, its end, the board.</summary>
    public class TournamentTests : HostTest
    {
        static G00Machine Machine => UnityEngine.Object.FindObjectOfType<G00Machine>();
        /// <summary>
        /// Errors mentioning UISpriteText are left out of every check and failure message in this
        /// class.
        /// </summary>
        static string Errors => string.Join(" | ", EngineLoop.Errors.Where(e => !e.Contains("UISpriteText")));

        public TournamentTests()
        {
            // Each collection is cleared under its own lock, so the reset does not race with
            // server threads that may still hold these objects.
            lock (Handlers.Tournaments) Handlers.Tournaments.Clear();
            foreach (TournamentChannel c in Handlers.TournamentChannels) c.Current = null;
            lock (Handlers.Slots) Handlers.Slots.Clear();
            lock (Handlers.CollectionPaid) Handlers.CollectionPaid.Clear();
            // 180 seconds keeps a tournament from timing out during ordinary tests; the tests that
            // need a time-out shorten it themselves.
            Handlers.TournamentSeconds = 180;
            Handlers.TournamentChannels[0].Credit = 100000;
        }

        /// <summary>From the lobby to the tournament lobby, then into the first channel's room, ready to spin.</summary>
        void EnterTournament()
        {
            StartToLobby();
            Command("send Tournament LoadScene");
            Assert.True(Run(() => GameObject.Find("TNMTChannelItem(Clone)") != null), "channels not shown; errors: " + Errors);
            Command("send TNMTChannelItem(Clone) OnClick");
            // The room counts as ready once the machine is in its Bet state, a tournament id has
            // been assigned and the first player panel exists.
            Assert.True(Run(() => Machine != null && Machine.State == BgmTrack.Bet && TNMTDataPool.Instance.TournamentID != 0 && GameObject.Find("TNMTPlayer1") != null),
                "tournament room not ready; errors: " + Errors);
        }

        /// <summary>
        /// Returns null when no object has that name, so callers use ?. inside Run conditions.
        /// </summary>
        static UILabel Label(string objectName) => GameObject.Find(objectName)?.GetComponent<UILabel>();

        [Fact]
        public void EnterPaysTheFeeAndASpinsWinShowsInTheRanking()
        {
            StartToLobby();
            long before = DataPool.MyInfo.Instance.PokerMoney;
            Command("send Tournament LoadScene");
            Assert.True(Run(() => GameObject.FindObjectsOfType<TNMTChannelItem>().Length == 2), "channels not shown; errors: " + Errors);
            // The second channel's fee is over the player's money.
            GameObject.FindObjectsOfType<TNMTChannelItem>()[1].gameObject.SendMessage("OnClick");
            Assert.True(GameObject.Find("PopupTNMTNotEnoughChips") != null);
            Assert.Equal("TournamentLobby", SceneManager.GetActiveScene().name);

            Command("send TNMTChannelItem(Clone) OnClick");
            Assert.True(Run(() => Machine != null && Machine.State == BgmTrack.Bet && GameObject.Find("TNMTPlayer1") != null), "tournament room not ready; errors: " + Errors);
            TournamentChannel channel = Handlers.TournamentChannels[0];
            // Entering charges the channel's fee on the server, and the machine's game money
            // starts at the channel's credit.
            Assert.Equal(before - channel.Fee, Server.State.ByUsn(DataPool.MyInfo.Instance.USN).Money);
            Assert.Equal(channel.Credit, SlotMachineCommon.GameMoney);

            // A spin that wins a line: the win is the score, shown on the first place.
            SlotPlay play;
            lock (Handlers.Slots) play = Handlers.Slots.Values.Single();
            // Casting the first factor to long makes the whole bet product long, so it cannot
            // overflow int.
            long total = (long)play.BetPerLine * play.Lines, reward = 0;
            var rnd = new System.Random(7);
            List<int> stops = null;
            // The seeded search repeats until it finds stops with a line win; scatter, bonus and
            // big-win results are rejected so that the spin ends as a plain win.
            while (reward == 0)
            {
                stops = Enumerable.Range(0, 5).Select(_ => rnd.Next(32)).ToList();
                play.Logic.UpdateResultTable(0, stops, play.Lines);
                reward = play.Logic.RewardLine(play.BetPerLine);
                if (play.Logic.IsMadeScatter() || play.Logic.IsMadeBonus() || play.Logic.IsBigWin(total, reward)) reward = 0;
            }
            // Queued stops are used by the server for the next spin, so the client sees exactly
            // the result computed here.
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(stops);
            Command("send SlotMachine OnClickSpin");
            Assert.True(Run(() => TNMTDataPool.Instance.Score == reward && Label("TNMTPlayer1/item0/scoreLabel")?.text == CommonTools.MoneyFormat(reward, MoneyType.Normal), 60),
                "score not shown: " + TNMTDataPool.Instance.Score + " of " + reward + "; errors: " + Errors);
            // After the spin, the game money equals the credit minus the total bet plus the line
            // win.
            Assert.True(Run(() => SlotMachineCommon.GameMoney == channel.Credit - total + reward));
            Assert.Equal(reward, Handlers.Tournaments.Single().Entrants.Single().Score);
        }

        [Fact]
        public void FreeSpinWinsCountOnceInTheLiveScore()
        {
            EnterTournament();
            int[][] strips = ((List<TagListGroup>)SlotTables.Reels)[0].Select(s => s.ToArray()).ToArray();
            // Each reel stops at the first position of symbol 11 on its strip, or at 0 when that
            // strip lacks the symbol.
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(strips.Select(s => Math.Max(0, Array.IndexOf(s, 11))).ToList());
            Command("send SlotMachine OnClickSpin");
            Entrant me = Handlers.Tournaments.Single().Entrants.Single();
            Assert.True(Run(() => Machine.FreeSpinCount > 0, 60));
            // This waits up to 170 for all free spins to finish and for the machine to settle with
            // no delayed win still pending.
            Assert.True(Run(() => Machine.FreeSpinCount == 0 && Machine.State == BgmTrack.BetAnswer && Machine.DelayResultWin == null, 170), "free spins not run; errors: " + Errors);
            // The negated Run requires that the client's score never differs from the server
            // entrant's score in the next span, so no free-spin win is counted twice.
            Assert.False(Run(() => TNMTDataPool.Instance.Score != me.Score, 5), TNMTDataPool.Instance.Score + " against " + me.Score);
        }

        [Fact]
        public void PlayEndsWhenTheCreditIsBelowTheRoomsBet()
        {
            // A small credit leaves too little after one losing spin to keep playing.
            Handlers.TournamentChannels[0].Credit = 4000;
            EnterTournament();
            SlotPlay play;
            lock (Handlers.Slots) play = Handlers.Slots.Values.Single();
            var rnd = new System.Random(3);
            List<int> stops;
            // The loop repeats until the stops give no line win, scatter or bonus, so the spin
            // only costs the bet.
            do play.Logic.UpdateResultTable(0, stops = Enumerable.Range(0, 5).Select(_ => rnd.Next(32)).ToList(), play.Lines);
            while (play.Logic.RewardLine(play.BetPerLine) > 0 || play.Logic.IsMadeScatter() || play.Logic.IsMadeBonus());
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(stops);
            Command("send SlotMachine OnClickSpin");
            Assert.True(Run(() => GameObject.Find("popupTNMTResult") != null), "no result; errors: " + Errors);
            Assert.Equal(EnTnResult.NOCREDIT, Handlers.Tournaments.Single().Entrants.Single().Result);
        }

        [Fact]
        public void TheResultPopsAtTimeOutAndClosingItGoesBackToTheTournamentLobby()
        {
            long jackpot = Handlers.TournamentJackpot;
            EnterTournament();
            // Auto-spin with one bonus symbol short of the bonus game, timed out while the reels stop.
            SlotPlay play;
            lock (Handlers.Slots) play = Handlers.Slots.Values.Single();
            var rnd = new System.Random(5);
            List<int> stops;
            do play.Logic.UpdateResultTable(0, stops = Enumerable.Range(0, 5).Select(_ => rnd.Next(32)).ToList(), play.Lines);
            while (play.Logic.BonusCount(5) != play.Logic.PayCount(12) - 1 || play.Logic.IsMadeScatter());
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(stops);
            Command("send SlotMachine OnSelectAutoSpin 10");
            Assert.True(Run(() => Machine.ReelPlayer.StoppedReelCount == 1, 60));
            // A due time of 0 with a period of -1 fires the tournament's timer once, right away,
            // ending it while the reels are still stopping.
            Handlers.Tournaments.Single().Timer.Change(0, -1);
            Assert.True(Run(() => GameObject.Find("popupTNMTTimeOutResult") != null && !Machine.ReelPlayer.IsPlayReels(), 30), "no time-out result; errors: " + Errors);
            // For one span after the result, no unfiltered error may be logged.
            Assert.False(Run(() => Errors != "", 1), Errors);
            Assert.True(TNMTGameMain.IsTimeOut);
            Assert.Equal(CommonTools.MoneyFormat(Handlers.TournamentChannels[0].Prize, MoneyType.Normal), Label("popupTNMTTimeOutResult/prizeMoney").text);

            Command("send popupTNMTTimeOutResult OnClose");
            Assert.True(Run(() => SceneManager.GetActiveScene().name == "TournamentLobby" && GameObject.Find("TNMTChannelItem(Clone)") != null),
                "tournament lobby not reached: " + SceneManager.GetActiveScene().name + "; errors: " + Errors);
            // The entry fee fed the jackpot that the lobby shows.
            Assert.True(Run(() => TNMTDataPool.Instance.JackpotMoney == jackpot + Handlers.TournamentChannels[0].Fee));
        }

        [Fact]
        public void TheCollectionCountsTheEndedTournamentAndItsBonusIsCollectedOnce()
        {
            // A three-second tournament ends by itself, so no timer is forced here.
            Handlers.TournamentSeconds = 3;
            EnterTournament();
            Assert.True(Run(() => GameObject.Find("popupTNMTTimeOutResult") != null, 30), "no time-out result; errors: " + Errors);
            Command("send popupTNMTTimeOutResult OnClose");
            Assert.True(Run(() => Label("collection/countLabel")?.text == "1" && Label("collection/rateLabel")?.text == "X 1.1"), "collection not shown; errors: " + Errors);
            Account account = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            // The bonus is the collection rate shown (1.1) times CollectionBonus, truncated to
            // whole money.
            long before = account.Money, bonus = (long)(1.1 * Handlers.CollectionBonus);
            Command("send collection OnClickCollect");
            Assert.True(Run(() => DataPool.MyInfo.Instance.PokerMoney == before + bonus), "bonus not paid; errors: " + Errors);
            // Collecting a second time must bring up the error popup and leave the server money
            // unchanged.
            Command("send collection OnClickCollect");
            Assert.True(Run(() => GameObject.Find("popupErrorMessage") != null));
            Assert.Equal(before + bonus, account.Money);
        }

        [Fact]
        public void TheFirstPlacesPrizeIsCollectedOnceFromTheBoard()
        {
            Handlers.TournamentSeconds = 3;
            EnterTournament();
            Assert.True(Run(() => GameObject.Find("popupTNMTTimeOutResult") != null, 30), "no time-out result; errors: " + Errors);
            Command("send popupTNMTTimeOutResult OnClose");
            Assert.True(Run(() => SceneManager.GetActiveScene().name == "TournamentLobby" && GameObject.Find("TNMTChannelItem(Clone)") != null), "tournament lobby not reached");
            Account account = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            long before = account.Money, prize = Handlers.TournamentChannels[0].Prize;

            Command("send TNMTLobbyMain OnClickBoard");
            Assert.True(Run(() => GameObject.Find("PopupTNMTBoardItem(Clone)/getMoneyButton") != null), "board not shown; errors: " + Errors);
            // Two rounds run: the first must pay and mark the prize received, and the second must
            // show the error popup without paying again.
            for (int i = 0; i < 2; i++)
            {
                Command("send PopupTNMTBoardItem(Clone) OnClickGetMoney");
                Command("send PopupTNMTPrizeRequestConfirm OnClickOK");
                Assert.True(Run(() => GameObject.Find("PopupTNMTBoardItem(Clone)/received") != null && (i == 0 || GameObject.Find("popupErrorMessage") != null)),
                    "prize not marked received; errors: " + Errors);
            }
            // The money rose by exactly one prize on both the server and the client, and the
            // collect button is gone.
            Assert.Equal(before + prize, account.Money);
            Assert.Equal(before + prize, DataPool.MyInfo.Instance.PokerMoney);
            Assert.Null(GameObject.Find("PopupTNMTBoardItem(Clone)/getMoneyButton"));
        }
    }

    public class TournamentRuleTests : EngineTest
    {
        [Fact]
        public void PrizeStatusFollowsReceiptCancelRankAndExpiry()
        {
            long later = CommonTools.ConvertTimeToLong(DateTime.UtcNow.AddDays(1)), earlier = CommonTools.ConvertTimeToLong(DateTime.UtcNow.AddDays(-1));
            // By argument order: a "y" first argument gives Normal; with "N", a second argument of
            // 3 gives Cancelled; rank 1 of 1 stays _1st after expiry; 5 of 6 before expiry is
            // Lucky; rank 2 after expiry is Over; 3 of 5 and 6 of 10 before expiry are Normal.
            Assert.Equal(TNMTPrize.Type.Normal, TNMTPrize.GetType("y", 3, later, 1, 10));
            Assert.Equal(TNMTPrize.Type.Cancelled, TNMTPrize.GetType("N", 3, later, 1, 10));
            Assert.Equal(TNMTPrize.Type._1st, TNMTPrize.GetType("N", 2, earlier, 1, 1));
            Assert.Equal(TNMTPrize.Type.Lucky, TNMTPrize.GetType("N", 2, later, 5, 6));
            Assert.Equal(TNMTPrize.Type.Over, TNMTPrize.GetType("N", 2, earlier, 2, 6));
            Assert.Equal(TNMTPrize.Type.Normal, TNMTPrize.GetType("N", 2, later, 3, 5));
            Assert.Equal(TNMTPrize.Type.Normal, TNMTPrize.GetType("N", 2, later, 6, 10));
        }

        [Fact]
        public void TimerShowsMinutesAndSeconds()
        {
            // 125 seconds is 2 minutes and 5 seconds, and both parts are padded to two digits.
            Assert.Equal("02:05", TNMTTimer.TimeString(125));
        }
    }
}
