// Stands in for the A00 and B00 machines' scenes MACHINE-A00nn / MACHINE-B00nn: the main SlotMachine with its reel
// player (built as G00's: SlotMachineScenes.BuildReels), result views (their sprite texts with character sprites), pay
// table (a label a kind 0-9, saved hidden) and bonus rounds, its logic, its sender and GameTutorial. A00's bonus game
// has 5 stages (planets) of 3 items, each item's closed face a button, the ship's clip of each stage, and its result
// view the open and close clips it waits on; B00's bonus shot has 9 items, and the special game the parts that the
// machine's Reset walks (the cutting target's 2D collider, the finish stage, its panel), its bonus game a character
// with its intro clip. The other references are the engine stand-in's blank children.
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
            }
        };

        public static Scene B00Machine(string name) => new Scene(name,
            Scenes.Root(B00 + "SlotMachine").Named("SlotMachine").With(Views(B00,
                Scenes.Child("bonusShot", B00 + "SlotMachineBonusShot").Named("bonusShot").With(Enumerable.Range(0, 9).Select(i =>
                    Scenes.Child("rewardItems[]", B00 + "SlotMachineBonusShotItem").Named("item" + i).With(SlotMachineScenes.SpriteText("multipleSpriteText", "UISpriteText"))).ToArray()),
                Scenes.Child("specialGame", B00 + "SlotMachineSpecialGame", "UIPanel").Named("specialGame").With(
                    Scenes.Child("cutting", B00 + "SlotMachineSpecialGameCutting").Named("cutting").With(
                        Scenes.Child("cuttingTarget", B00 + "SlotMachineSpecialGameCuttingTarget", "UnityEngine.PolygonCollider2D").Named("cuttingTarget"),
                        SlotMachineScenes.SpriteText("rewardMoney", "UISpriteText")),
                    Scenes.Child("finish", B00 + "SlotMachineSpecialGameFinish").Named("finish"),
                    SlotMachineScenes.SpriteText("reward", "UIMoneySpriteText")),
                Scenes.Child("bonusGame", B00 + "SlotMachineBonusGame").Named("bonusGame").With(
                    Scenes.Child("character", "SlotMachineBonusGameCharacter", "UnityEngine.Animation").Named("character"),
                    Scenes.Child("combo", B00 + "SlotMachineBonusGameCombo").Named("combo").With(SlotMachineScenes.SpriteText("count", "UISpriteText"))))).WithMenus(),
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
            }
        };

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
            return go.AddComponent(type);
        }
    }
}
