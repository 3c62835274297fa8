// Stands in for the card tables' scene content that the code can't do without. Baccarat: BaccaratMain with its
// seven players and player UIs, seven seats, the five betting zones (objects PlayerPair, Player, Tie, Banker,
// BankerPair carrying BaccaratBettingZone and its button), the chips (objects Chip_100 ... Chip_10K under
// BettingChip), the two hands (Player, Banker, three card slots each) and the UI roots that listen to
// BaccaratCallback. The other references are the engine stand-in's blank children.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class CardScenes
    {
        static readonly string[] ChipNames = { "Chip_100", "Chip_1K", "Chip_5K", "Chip_10K", "Chip_100K" };

        public static Scene Baccarat() => new Scene("Baccarat",
            Scenes.Root("BaccaratMain").With(
                Scenes.Child("playerRoot", "BaccaratPlayerRoot").Named("playerRoot"),
                Scenes.Child("playerUIRoot", "BaccaratPlayerUIRoot").Named("playerUIRoot"),
                Scenes.Child("seatRoot", "BaccaratSeatRoot").Named("seatRoot"),
                Scenes.Child("playButtonsRoot", "BaccaratPlayButtonsRoot").Named("playButtonsRoot"),
                Scenes.Child("adviceRoot", "BaccaratAdviceRoot").Named("adviceRoot"),
                Scenes.Child("bettingChip", "BettingChip").Named("BettingChip"),
                Scenes.Child("followBet", "FollowBet").Named("FollowBet")),
            Scenes.Root("BaccaratBettingZoneRoot"),
            Scenes.Root("BaccaratHand").Named("PlayerHand").Set("hand", "Player"),
            Scenes.Root("BaccaratHand").Named("BankerHand").Set("hand", "Banker"),
            Scenes.Root("BaccaratCards"), Scenes.Root("BaccaratBettingTimer"), Scenes.Root("BaccaratChanceGameAdviceRoot"),
            Scenes.Root("BaccaratTableStuffRoot"), Scenes.Root("BaccaratBettingMoneyInfoRoot"),
            Scenes.Root("BaccaratCategoryMinMaxRoot"), Scenes.Root("BaccaratBettingZoneBackgroundRoot"))
        {
            Extra = () =>
            {
                // BaccaratMain.ShowResult indexes winner_effect by its RESULT_EFFECT (9 effects).
                Component main = Find("BaccaratMain");
                var effects = new GameObject[9];
                for (int i = 0; i < 9; i++) { effects[i] = new GameObject("winner_effect" + i); effects[i].transform.SetParent(main.transform, false); effects[i].SetActive(false); }
                SlotMachineScenes.SetField(main, "winner_effect", effects);
                Component players = Find("BaccaratPlayerRoot"), uis = Find("BaccaratPlayerUIRoot"), seats = Find("BaccaratSeatRoot");
                Component[] ui = Array(uis, "playerUI", "BaccaratPlayerUI", 7, i => "PlayerUI" + i);
                Component[] pl = Array(players, "player", "BaccaratPlayer", 7, i => "Player" + i);
                for (int i = 0; i < 7; i++) SlotMachineScenes.SetField(pl[i], "ui", ui[i]);
                Component[] st = Array(seats, "seats", "BaccaratSeat", 7, i => "Seat" + i);
                for (int i = 0; i < 7; i++) { st[i].gameObject.AddComponent(Scenes.Resolve("GameSeat")); SlotMachineScenes.SetField(st[i].GetComponent(Scenes.Resolve("GameSeat")), "seat", i); }
                string[] zones = { "Player", "PlayerPair", "Tie", "Banker", "BankerPair" };
                Component[] zb = Array(Find("BaccaratBettingZoneRoot"), "bettingButtons", "BaccaratBettingZoneButton", 5, i => zones[i]);
                for (int i = 0; i < 5; i++)
                {
                    Component z = zb[i].gameObject.AddComponent(Scenes.Resolve("BaccaratBettingZone"));
                    SlotMachineScenes.SetField(z, "zone", Enum.ToObject(Scenes.Resolve("App.Models.BonusKind"), i));
                }
                Chips();
                foreach (Component hand in UnityEngine.Object.FindObjectsOfType(Scenes.Resolve("BaccaratHand")))
                    foreach (Component c in Array(hand, "handUI", "BaccaratPlayerHandUI", 3, i => hand.name + "Card" + i))
                    {
                        var card = new GameObject("card");
                        card.transform.SetParent(c.transform, false);
                        card.AddComponent<UISprite>();
                        Component cards = card.AddComponent(Scenes.Resolve("BaccaratCards"));
                        SlotMachineScenes.SetField(c, "card", cards);
                    }
            }
        };

        /// <summary>The BettingChip's items: one PokerChip per chip of the stand-in (Handlers.Chips).</summary>
        public static void Chips()
        {
            Type money = Scenes.Resolve("PokerChipsCommon+CHIPMONEY");
            Component[] chips = Array(Find("BettingChip"), "itemList", "PokerChip", ChipNames.Length, i => ChipNames[i]);
            for (int i = 0; i < chips.Length; i++) SlotMachineScenes.SetField(chips[i], "chipMoney", Enum.Parse(money, ChipNames[i]));
        }

        /// <summary>Video poker: the chips and the five cards (Card0 ... Card4, slotNumber 0 ... 4).</summary>
        public static void VideoPoker()
        {
            Chips();
            Component[] cards = Array(Find("VideopokerGameMain"), "cardScripts", "VideopokerCard", 5, i => "Card" + i);
            for (int i = 0; i < 5; i++) SlotMachineScenes.SetField(cards[i], "slotNumber", i);
        }

        static Component Find(string type) => (Component)UnityEngine.Object.FindObjectOfType(Scenes.Resolve(type));

        /// <summary>n children of the owner, each with the component; the owner's array field holds them.</summary>
        public static Component[] Array(Component owner, string field, string type, int n, Func<int, string> name)
        {
            Type t = Scenes.Resolve(type);
            Array array = System.Array.CreateInstance(t, n);
            var made = new Component[n];
            for (int i = 0; i < n; i++)
            {
                var go = new GameObject(name(i));
                go.transform.SetParent(owner.transform, false);
                made[i] = go.AddComponent(t);
                array.SetValue(made[i], i);
            }
            SlotMachineScenes.SetField(owner, field, array);
            return made;
        }
    }
}
