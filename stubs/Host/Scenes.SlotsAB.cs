// Stands in for the A00 and B00 machines' scenes MACHINE-A00nn / MACHINE-B00nn: the main SlotMachine with its reel
// player (built as G00's: SlotMachineScenes.BuildReels), result views (their sprite texts with character sprites), pay
// table (a label a kind 0-9, saved hidden) and bonus rounds, its logic, its sender and GameTutorial. A00's bonus game
// has 5 stages (planets) of 3 items, each item's closed face a button, the ship's clip of each stage, and its result
// view the open and close clips it waits on; B00's bonus shot has 9 items, and the special game the parts that the
// machine's Reset walks (the cutting target's 2D collider, the finish stage, its panel), its bonus game a character
// with its intro clip; A0003 its planet effects. B00's swipe games (SwipeGamesB00): a camera that maps screen pixels to world units about the
// centre; the bonus game's 3 waves, each 3 items in a row at y 0 (x -300, 0, 300) and a trap above (0, 250), each a
// 100×100 square 2D collider; the money popups; the special game's cutting target a 160×160 square at the centre,
// its gauge and the finish stage's target with its swinging gauge and stop; the 6 bonus icons. The other references
// are the engine stand-in's blank children.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class SlotMachineScenesAB
    {
        const string A00 = "SlotMachine.TYPE.A00.", B00 = "SlotMachine.TYPE.B00.";

        public static Scene A00Machine(string name) => new Scene(name,
            Scenes.Root(A00 + "SlotMachine").Named("SlotMachine").With(Views(A00,
                Scenes.Child("bonusGame", A00 + "SlotMachineBonusGame").Named("bonusGame").With(
                    SlotMachineScenes.SpriteText("scoreResult", "UIMoneySpriteText"), SlotMachineScenes.SpriteText("finalResult", "UIMoneySpriteText"),
                    SlotMachineScenes.SpriteText("finalSeedMoney", "UIMoneySpriteText")),
                Scenes.Child("resultBonus", A00 + "SlotMachineResultBonus", "UnityEngine.Animation").Named("resultBonus"))).WithMenus(),
            Scenes.Root(A00 + "SlotMachineLogic").Named("SlotMachineLogic"),
            Scenes.Root(A00 + "SlotMachineGRC").Named("SlotMachineGRC"),
            Scenes.Root("GameTutorial"))
        {
            Extra = () =>
            {
                SlotMachineScenes.BuildReels(A00, 12);
                // A fever cue for each scatter or bonus symbol that a spin can add.
                SlotMachineScenes.SetField(Find(A00 + "SlotMachine"), "feverMadeSound", Enumerable.Range(0, 10).Select(i => new AudioClip { name = "feverMade" + i }).ToArray());
                Component game = Find(A00 + "SlotMachineBonusGame");
                Type stageType = Scenes.Resolve(A00 + "SlotMachineBonusGameStage"), itemType = Scenes.Resolve(A00 + "SlotMachineBonusGameItem");
                Array stages = Array.CreateInstance(stageType, 5);
                for (int s = 0; s < stages.Length; s++)
                {
                    Component stage = Add(game.transform, "stage" + s, stageType);
                    Array items = Array.CreateInstance(itemType, 3);
                    for (int i = 0; i < items.Length; i++)
                    {
                        Component item = Add(stage.transform, "item" + i, itemType);
                        // The closed face is the item's button; its click goes to the stage (OnClickItem).
                        var close = (UIButtonMessage)Add(item.transform, "itemClose", typeof(UIButtonMessage));
                        close.gameObject.AddComponent<BoxCollider>();
                        close.gameObject.AddComponent<UIButton>();
                        close.target = stage.gameObject;
                        close.functionName = "OnClickItem";
                        SlotMachineScenes.SetField(item, "itemClose", close.gameObject);
                        items.SetValue(item, i);
                    }
                    SlotMachineScenes.SetField(stage, "items", items);
                    stages.SetValue(stage, s);
                }
                SlotMachineScenes.SetField(game, "gameStages", stages);
                var ship = (Animation)Add(game.transform, "shipFx", typeof(Animation));
                for (int s = 0; s <= stages.Length; s++)
                    ship.AddClip(SlotMachineScenes.Clip("BONUSGAME.ShipMove." + s.ToString("00"), 0.1f), "BONUSGAME.ShipMove." + s.ToString("00"));
                SlotMachineScenes.SetField(game, "shipFx", ship);
                var result = Find(A00 + "SlotMachineResultBonus").GetComponent<Animation>();
                foreach (string clip in new[] { "RESULT.Bonus.Open", "RESULT.Bonus.Close" }) result.AddClip(SlotMachineScenes.Clip(clip, 0.1f), clip);
                Find(A00 + "SlotMachinePayTable").gameObject.SetActive(false);
                // A0003's planets fly out behind the reels (sprites of its planet atlas).
                if (name == "MACHINE-A0003")
                    SlotMachineScenes.SetField(Add(Find(A00 + "SlotMachine").transform, "planetFX", Scenes.Resolve(A00 + "SlotMachineA0003PlanetFX")), "spriteList", new[] { "planet_0", "planet_1", "planet_2" });
            }
        };

        public static Scene B00Machine(string name) => new Scene(name,
            Scenes.Root(B00 + "SlotMachine").Named("SlotMachine").With(Views(B00,
                Scenes.Child("bonusShot", B00 + "SlotMachineBonusShot").Named("bonusShot").With(Enumerable.Range(0, 9).Select(i =>
                    Scenes.Child("rewardItems[]", B00 + "SlotMachineBonusShotItem").Named("item" + i).With(SlotMachineScenes.SpriteText("multipleSpriteText", "UISpriteText"))).ToArray()),
                Scenes.Child("specialGame", B00 + "SlotMachineSpecialGame", "UIPanel", "UnityEngine.Animation").Named("specialGame").With(
                    Scenes.Child("cutting", B00 + "SlotMachineSpecialGameCutting").Named("cutting").With(
                        Scenes.Child("cuttingTarget", B00 + "SlotMachineSpecialGameCuttingTarget", "UnityEngine.PolygonCollider2D").Named("cuttingTarget"),
                        SlotMachineScenes.SpriteText("rewardMoney", "UISpriteText")),
                    Scenes.Child("finish", B00 + "SlotMachineSpecialGameFinish", "UnityEngine.Animation").Named("finish").With(
                        Scenes.Child("finishTarget", B00 + "SlotMachineSpecialGameFinishTarget").Named("finishTarget").With(
                            Scenes.Child("finishGauge", B00 + "SlotMachineSpecialGameFinishGauge").Named("finishGauge"))),
                    SlotMachineScenes.SpriteText("reward", "UIMoneySpriteText")),
                Scenes.Child("bonusGameIcon", B00 + "SlotMachineBonusGameIcon").Named("bonusGameIcon"),
                // The room's top menu (its money), which the bonus result shows again on the way back to the reels.
                Scenes.Child(null, "GameRoomBar").Named("GameTopMenu"),
                Scenes.Child("bonusGame", B00 + "SlotMachineBonusGame", "UnityEngine.Animation").Named("bonusGame").With(
                    Scenes.Child("popup", "UnityEngine.Animation").Named("popup"), Scenes.Child("wave", "UnityEngine.Animation").Named("wave"),
                    Scenes.Child("character", "SlotMachineBonusGameCharacter", "UnityEngine.Animation").Named("character"),
                    Scenes.Child("combo", B00 + "SlotMachineBonusGameCombo").Named("combo").With(SlotMachineScenes.SpriteText("count", "UISpriteText"),
                        Scenes.Child("countContainer", "UnityEngine.Animation").Named("countContainer"),
                        Scenes.Child("multipleContainer", "UnityEngine.Animation").Named("multipleContainer"))))).WithMenus(),
            Scenes.Root(B00 + "SlotMachineLogic").Named("SlotMachineLogic"),
            Scenes.Root(B00 + "SlotMachineGRC").Named("SlotMachineGRC"),
            Scenes.Root("GameTutorial"))
        {
            Extra = () =>
            {
                SlotMachineScenes.BuildReels(B00, 12);
                // The bonus game's character starts with its intro clip.
                Find("SlotMachineBonusGameCharacter").GetComponent<Animation>().AddClip(SlotMachineScenes.Clip("BONUSGAME.Char.Start", 0.5f), "BONUSGAME.Char.Start");
                Find(B00 + "SlotMachinePayTable").gameObject.SetActive(false);
                SwipeGamesB00();
            }
        };

        static void SwipeGamesB00()
        {
            Component game = Find(B00 + "SlotMachineBonusGame"), cutting = Find(B00 + "SlotMachineSpecialGameCutting");
            SlotMachineScenes.SetField(game, "targetName", "sliceItem");
            SlotMachineScenes.SetField(Find(B00 + "SlotMachine"), "comboSound", Enumerable.Range(0, 3).Select(i => new AudioClip { name = "combo" + i }).ToArray());
            SlotMachineScenes.SetField(cutting, "targetName", "cuttingTarget");
            foreach (Component slice in new[] { game, cutting })
            {
                var cam = (Camera)Add(slice.transform, "cam", typeof(Camera));
                cam.orthographicSize = Screen.height / 2f;
                SlotMachineScenes.SetField(slice, "cam", cam);
            }
            var holder = new GameObject("prefabs");
            holder.transform.SetParent(game.transform, false);
            holder.SetActive(false);
            GameObject[] items = { Item(holder.transform, "trap"), Item(holder.transform, "item") };
            var popups = new GameObject[3];
            for (int i = 0; i < popups.Length; i++)
            {
                popups[i] = new GameObject("moneyPopup" + i);
                popups[i].transform.SetParent(holder.transform, false);
                popups[i].AddComponent<Animation>();
                var chars = new GameObject("chars");
                chars.transform.SetParent(popups[i].transform, false);
                SlotMachineScenes.SetField(popups[i].AddComponent<UISpriteText>(), "characterSprites",
                    Enumerable.Range(0, 8).Select(c => (UISprite)Add(chars.transform, "char" + c, typeof(UISprite))).ToArray());
                popups[i].AddComponent(Scenes.Resolve(B00 + "SlotMachineBonusGameMoneyPopup"));
            }
            foreach (Component c in new[] { game, cutting })
            {
                SlotMachineScenes.SetField(c, "moneyPopup", popups);
                SlotMachineScenes.SetField(c, "moneyPopupRoot", Add(c.transform, "moneyPopupRoot", typeof(Transform)).transform);
            }

            Type stageType = Scenes.Resolve(B00 + "SlotMachineBonusGameStage"), groupType = Scenes.Resolve(B00 + "BonusGameItemGroupInfo"),
                infoType = Scenes.Resolve(B00 + "BonusGameItemInfo");
            Array stages = Array.CreateInstance(stageType, 3);
            for (int s = 0; s < stages.Length; s++)
            {
                Component stage = Add(game.transform, "stage" + s, stageType);
                Array infos = Array.CreateInstance(infoType, 4);
                for (int i = 0; i < infos.Length; i++)
                {
                    object info = Activator.CreateInstance(infoType);
                    SlotMachineScenes.SetField(info, "trap", i == 3);
                    SlotMachineScenes.SetField(info, "position", i == 3 ? new Vector3(0, 250, 0) : new Vector3(300 * (i - 1), 0, 0));
                    infos.SetValue(info, i);
                }
                object group = Activator.CreateInstance(groupType);
                SlotMachineScenes.SetField(group, "positionMode", Enum.Parse(Scenes.Resolve(B00 + "PositionMode"), "Fixed"));
                SlotMachineScenes.SetField(group, "itemInfo", infos);
                Array groups = Array.CreateInstance(groupType, 1);
                groups.SetValue(group, 0);
                SlotMachineScenes.SetField(stage, "itemGroupInfo", groups);
                SlotMachineScenes.SetField(stage, "prefabGameItem", items);
                stage.gameObject.SetActive(false);
                stages.SetValue(stage, s);
            }
            SlotMachineScenes.SetField(game, "gameStages", stages);

            // The special game: its target, the cut gauge's steps, the finish stage's gauge and its close clip.
            Component target = Find(B00 + "SlotMachineSpecialGameCuttingTarget");
            target.name = "cuttingTarget";
            target.GetComponent<PolygonCollider2D>().points = Square(80);
            SlotMachineScenes.SetField(target, "eventReceiver", cutting.gameObject);
            SlotMachineScenes.SetField(cutting, "increase", new[] { 20, 20, 20 });
            SlotMachineScenes.SetField(cutting, "decrease", new[] { 5, 5, 5 });
            SlotMachineScenes.SetField(cutting, "gauge", Add(cutting.transform, "gauge", Scenes.Resolve(B00 + "SlotMachineSpecialGameGauge")));
            Component special = Find(B00 + "SlotMachineSpecialGame");
            special.GetComponent<Animation>().AddClip(SlotMachineScenes.Clip("SPECIALGAME.Close", 0.5f), "SPECIALGAME.Close");
            var guide = (Animation)Add(special.transform, "guidePopup", typeof(Animation));
            SlotMachineScenes.SetField(special, "guidePopup", guide.gameObject);
            Component finishTarget = Find(B00 + "SlotMachineSpecialGameFinishTarget"), finishGauge = Find(B00 + "SlotMachineSpecialGameFinishGauge");
            SlotMachineScenes.SetField(finishTarget, "stopButton", Add(finishTarget.transform, "stopButton", typeof(UIButton)).gameObject);
            SlotMachineScenes.SetField(finishGauge, "movingGauge", Add(finishGauge.transform, "movingGauge", typeof(Transform)).transform);

            // The six bonus icons, each with its lighting clip.
            Component icon = Find(B00 + "SlotMachineBonusGameIcon");
            var icons = new GameObject[6];
            for (int i = 0; i < icons.Length; i++)
            {
                Animation a = (Animation)Add(icon.transform, "iconOn" + i, typeof(Animation));
                a.clip = SlotMachineScenes.Clip("ICON.On", 0.2f);
                a.gameObject.SetActive(false);
                icons[i] = a.gameObject;
            }
            SlotMachineScenes.SetField(icon, "iconOn", icons);
        }

        /// <summary>A bonus game item's prefab: the item with its body, a square collider and its slice effect.</summary>
        static GameObject Item(Transform holder, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(holder, false);
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<PolygonCollider2D>().points = Square(50);
            Component item = go.AddComponent(Scenes.Resolve(B00 + "SlotMachineBonusGameItem"));
            var effect = new GameObject("sliceEffect");
            effect.transform.SetParent(go.transform, false);
            effect.SetActive(false);
            SlotMachineScenes.SetField(item, "sliceEffect", effect);
            return go;
        }

        static Vector2[] Square(float h) => new[] { new Vector2(-h, -h), new Vector2(h, -h), new Vector2(h, h), new Vector2(-h, h) };

        /// <summary>The type's (namespace ns) reel player, the machine's own children, the line and scatter result views
        /// and the pay table.</summary>
        static Node[] Views(string ns, params Node[] own) => new[] { Scenes.Child("reelPlayer", ns + "SlotMachineReelPlayer").Named("reelPlayer") }.Concat(own).Concat(
            new[] { "resultWin", "resultWinTicker" }.Select(f => Scenes.Child(f, ns + "SlotMachineResultWin").Named(f).With(SlotMachineScenes.SpriteText("rewardSpriteText", "UIMoneySpriteText")))).Concat(
            new[] { "resultScatter", "resultScatterTicker" }.Select(f => Scenes.Child(f, ns + "SlotMachineResultScatter").Named(f).With(SlotMachineScenes.SpriteText("spriteText", "UISpriteText")))).Concat(new[] {
            Scenes.Child("payTablePopup", ns + "SlotMachinePayTable").Named("payTablePopup").With(
                Enumerable.Range(0, 10).Select(k => Scenes.Child("rewardCards[]", "UILabel").Named("card" + k)).ToArray()) }).ToArray();

        static Component Find(string type) => (Component)UnityEngine.Object.FindObjectOfType(Scenes.Resolve(type));

        static Component Add(Transform parent, string name, Type type)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return type == typeof(Transform) ? go.transform : go.AddComponent(type);
        }
    }
}
