// Stands in for the card tables' scene content that the code can't do without. Baccarat: BaccaratMain with its
// seven players and player UIs, seven seats, the five betting zones (objects PlayerPair, Player, Tie, Banker,
// BankerPair carrying BaccaratBettingZone and its button), the chips (objects Chip_100 ... Chip_10K under
// BettingChip), the two hands (Player, Banker, three card slots each) and the UI roots that listen to
// BaccaratCallback, the room's chat panel and popups (saved hidden), the UI camera, the menu root (GameMain.LoadMenu).
// The other references are the engine stand-in's blank children.
using System;
using System.Linq;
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
                Scenes.Child("followBet", "FollowBet").Named("FollowBet"), Scenes.Child(null, "GameChat"),
                Scenes.Child("profilePopup", "GameProfilePopup").Inactive(), Scenes.Child("buyInPopup", "GameBuyInPopup").Inactive(),
                Scenes.Child("dealerPopup", "GameDealerPopup").Inactive(), Scenes.Child(null, "MenuInitialize")),
            Scenes.Root("BaccaratBettingZoneRoot"),
            Scenes.Root("BaccaratHand").Named("PlayerHand").Set("hand", "Player"),
            Scenes.Root("BaccaratHand").Named("BankerHand").Set("hand", "Banker"),
            Scenes.Root("BaccaratCards"), Scenes.Root("BaccaratBettingTimer"), Scenes.Root("BaccaratChanceGameAdviceRoot"),
            Scenes.Root("BaccaratTableStuffRoot"), Scenes.Root("BaccaratBettingMoneyInfoRoot"),
            Scenes.Root("BaccaratCategoryMinMaxRoot"), Scenes.Root("BaccaratBettingZoneBackgroundRoot"), Scenes.Camera())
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
                // The seats' chat-bubble labels (UILabelEllipsis) with the width the prefab gives them.
                foreach (Component u in ui)
                    foreach (string f in new[] { "chattingBubbleLabel0", "chattingBubbleLabel1" })
                    {
                        var go = new GameObject(f);
                        go.transform.SetParent(u.transform, false);
                        Component e = go.AddComponent(Scenes.Resolve("UILabelEllipsis"));
                        SlotMachineScenes.SetField(e, "constMaxTextWidth", 300f);
                        SlotMachineScenes.SetField(u, f, e);
                    }
                Component[] st = Array(seats, "seats", "BaccaratSeat", 7, i => "Seat" + i);
                for (int i = 0; i < 7; i++) { st[i].gameObject.AddComponent(Scenes.Resolve("GameSeat")); SlotMachineScenes.SetField(st[i].GetComponent(Scenes.Resolve("GameSeat")), "seat", i); }
                string[] zones = { "Player", "PlayerPair", "Tie", "Banker", "BankerPair" };
                Component[] zb = Array(Find("BaccaratBettingZoneRoot"), "bettingButtons", "BaccaratBettingZoneButton", 5, i => zones[i]);
                for (int i = 0; i < 5; i++)
                {
                    Component z = zb[i].gameObject.AddComponent(Scenes.Resolve("BaccaratBettingZone"));
                    SlotMachineScenes.SetField(z, "zone", Enum.ToObject(Scenes.Resolve("App.Models.BonusKind"), i));
                    // The button's own zone, its kind and its bet error texts.
                    SlotMachineScenes.SetField(zb[i], "bettingZone", z);
                    SlotMachineScenes.SetField(zb[i], "zoneType", Enum.Parse(Scenes.Resolve("BaccaratBettingZoneButton+BettingZoneType"), zones[i]));
                    SlotMachineScenes.SetField(zb[i], "strBetErrorMin", "Min {0}");
                    SlotMachineScenes.SetField(zb[i], "strBetErrorMax", "Max {0}");
                }
                Chips();
                // The chance game's advice: a bubble per zone over each seat (BaccaratChanceGameAdviceRoot).
                foreach (Component a in Array(Find("BaccaratChanceGameAdviceRoot"), "advicePlayer", "BaccaratAdvicePlayer", 7, i => "AdvicePlayer" + i))
                    SlotMachineScenes.SetField(a, "bubbleAdvice", Enumerable.Range(0, 5).Select(z =>
                    {
                        var b = new GameObject("advice" + zones[z]);
                        b.transform.SetParent(a.transform, false);
                        b.SetActive(false);
                        return b;
                    }).ToArray());
                // BaccaratBettingZoneBackgroundRoot.ChangeRound: the five zones' multiplier labels of each round.
                Component bg = Find("BaccaratBettingZoneBackgroundRoot");
                foreach (string list in new[] { "listMultiplyRound1", "listMultiplyRound2" })
                    SlotMachineScenes.SetField(bg, list, Enumerable.Range(0, 5).Select(i => { var m = new GameObject(list + i); m.transform.SetParent(bg.transform, false); return m; }).ToList());
                foreach (Component hand in UnityEngine.Object.FindObjectsOfType(Scenes.Resolve("BaccaratHand")))
                    foreach (Component c in Array(hand, "handUI", "BaccaratPlayerHandUI", 3, i => hand.name + "Card" + i))
                    {
                        var card = new GameObject("card");
                        card.transform.SetParent(c.transform, false);
                        card.AddComponent<UISprite>();
                        Component cards = card.AddComponent(Scenes.Resolve("BaccaratCards"));
                        SlotMachineScenes.SetField(c, "card", cards);
                        // The card's flip (PlayAnimation plays the default clip): the hand's score shows as it ends.
                        var flip = new AnimationClip { name = "card_flip", length = 0.3f };
                        flip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "ShowUpNumber" });
                        c.gameObject.AddComponent<Animation>().clip = flip;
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

        /// <summary>Video poker: the chips, the pot's money (its label under it) and chip prefabs (betting_0 ...
        /// betting_4), the five cards (Card0 ... Card4, slotNumber 0 ... 4) and the double-up's two (object DG), the
        /// buttons' tweens and colliders, the double-up's try marks, the pay table's labels (KingOrBetter ... RoyalFlush),
        /// the keno alarm's three mini cards and the keno window that Resources.Load("Keno") gives.</summary>
        public static void VideoPoker()
        {
            Chips();
            var game = (Videopoker)Find("Videopoker");
            VideopokerGameMain main = game.MG;
            Component[] cards = Array(main, "cardScripts", "VideopokerCard", 5, i => "Card" + i);
            for (int i = 0; i < 5; i++) { SlotMachineScenes.SetField(cards[i], "slotNumber", i); CardClips(cards[i].gameObject); }
            main.potScript.potMoney = Blank(main.potScript.transform, "potMoney");
            main.potScript.potMoneyText = Blank(main.potScript.potMoney.transform, "potMoneyText", typeof(UILabel)).GetComponent<UILabel>();
            GameObject holder = Holder(main.transform);
            main.prefabBetting = Enumerable.Range(0, ChipNames.Length).Select(i => Blank(holder.transform, "betting_" + i, typeof(UISprite), typeof(Animation))).ToArray();
            main.dealButton = Button(main, "dealButton"); main.drawButton = Button(main, "drawButton"); main.resetButton = Button(main, "resetButton");
            main.payoutButton = Button(main, "payoutButton"); main.doubleBonusButton = Button(main, "doubleBonusButton");
            main.nextRoundButton = Button(main, "nextRoundButton"); main.autoButton = Button(main, "autoButton");
            VideopokerGameDouble dg = game.DG = Blank(game.transform, "DG", typeof(VideopokerGameDouble)).GetComponent<VideopokerGameDouble>();
            dg.cardLeft = Blank(dg.transform, "cardLeft", typeof(VideopokerCard)).GetComponent<VideopokerCard>();
            dg.cardRight = Blank(dg.transform, "cardRight", typeof(VideopokerCard)).GetComponent<VideopokerCard>();
            CardClips(dg.cardLeft.gameObject); CardClips(dg.cardRight.gameObject);
            dg.tryObject = Blank(dg.transform, "tryObject", typeof(UITweener));
            dg.retryObject = Blank(dg.transform, "retryObject", typeof(UITweener));
            dg.tryAura = Enumerable.Range(0, VideopokerDefine.MAX_TRY_DOUBLE).Select(i => Blank(dg.transform, "tryAura" + i)).ToArray();
            Array(game.payTable.AddComponent<VideopokerPayTable>(), "rankText", "UILabel", 11, i => ((VideopokerLogic.Rank)(i + 3)).ToString());
            game.kenoAlarmScript = Blank(game.transform, "kenoAlarmScript", typeof(KenoAlarm)).GetComponent<KenoAlarm>();
            foreach (Component c in Array(game.kenoAlarmScript, "cardObjects", "UICheckbox", 3, i => "miniCard" + i)) Blank(c.transform, "minicard", typeof(UISprite));
            EngineLoop.Prefabs["Keno"] = KenoWindow();
        }

        /// <summary>A card's hold mark (saved hidden) and animations (VideopokerCard plays them): the opening ones turn
        /// the face up halfway (OnOpenCard), the hiding one turns it down (OnHideCard).</summary>
        static void CardClips(GameObject card)
        {
            card.GetComponent<VideopokerCard>().holdObject = Blank(card.transform, "holdObject");
            card.GetComponent<VideopokerCard>().holdObject.SetActive(false);
            var animation = card.AddComponent<Animation>();
            foreach ((string name, float length, string call) in new[] { ("card_open", 0.4f, "OnOpenCard"), ("card_drawopen", 0.6f, "OnOpenCard"),
                ("card_slowopen", 1f, "OnOpenCard"), ("card_show", 0.3f, null), ("card_hide", 0.3f, "OnHideCard"), ("card_disable", 0.2f, null) })
            {
                var clip = new AnimationClip { name = name, length = length };
                if (call != null) clip.AddEvent(new AnimationEvent { time = length / 2, functionName = call });
                animation.AddClip(clip, name);
            }
        }

        /// <summary>A table button: its colour, the tween that shows it and the collider that takes the touch.</summary>
        static UIImageButtonColor Button(Component owner, string name) =>
            Blank(owner.transform, name, typeof(UIImageButtonColor), typeof(UITweener), typeof(BoxCollider)).GetComponent<UIImageButtonColor>();

        /// <summary>The keno window: stake, alert, three picked cards (each a card sprite under it), the repeat check box,
        /// the shape buttons (shape/0 ... shape/3) and the number buttons (number/2 ... number/14).</summary>
        static GameObject KenoWindow()
        {
            GameObject window = Holder(null);
            window = Blank(window.transform, "Keno", typeof(Keno), typeof(UITweener));
            Keno keno = window.GetComponent<Keno>();
            keno.slideShow = window.GetComponent<UITweener>();
            keno.moneyText = Blank(window.transform, "moneyText", typeof(UILabel)).GetComponent<UILabel>();
            keno.alertObject = Blank(window.transform, "alert");
            keno.alertMessage = Blank(keno.alertObject.transform, "alertMessage", typeof(UILabel)).GetComponent<UILabel>();
            keno.autoBuy = Blank(window.transform, "autoBuy", typeof(UICheckbox)).GetComponent<UICheckbox>();
            keno.cards = Enumerable.Range(0, KenoDefine.CHOICE_COUNT).Select(i => Blank(window.transform, "card" + i)).ToArray();
            foreach (GameObject c in keno.cards) { Blank(c.transform, "sprite", typeof(UISprite)); c.SetActive(false); }
            Transform shapes = Blank(window.transform, "shape").transform, numbers = Blank(window.transform, "number").transform;
            for (int i = 0; i < 4; i++) Blank(shapes, i.ToString(), typeof(UICheckbox));
            for (int i = 2; i <= VideopokerLogic.Ace; i++) Blank(numbers, i.ToString(), typeof(UICheckbox));
            return window;
        }

        /// <summary>An inactive holder object (under the parent) for objects that stand for prefabs.</summary>
        static GameObject Holder(Transform parent)
        {
            var go = new GameObject("prefabs");
            go.transform.SetParent(parent, false);
            go.SetActive(false);
            return go;
        }

        static GameObject Blank(Transform parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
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
