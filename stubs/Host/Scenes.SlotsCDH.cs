// Stands in for the C00, D00 and H00 machines' scenes MACHINE-C00nn / D00nn / H00nn: the main SlotMachine with its
// reel player (built as G00's: SlotMachineScenes.BuildReels; C00 has 3 reels and 1 line, its reels name their spin
// clips in fields), result views (their sprite texts with character sprites), pay table and bonus round, its logic, its
// sender and GameTutorial. C00 has a lever and its bonus game a bonus reel player of 3 reels of 3 collection-symbol
// cards; D00's bonus shot has 9 items, each with its click button; H00's 9 shot buttons and labels. The other references are the engine stand-in's blank children.
using System;
using UnityEngine;

namespace Host
{
    public static class SlotMachineScenesCDH
    {
        const string C00 = "SlotMachine.TYPE.C00.", D00 = "SlotMachine.TYPE.D00.", H00 = "SlotMachine.TYPE.H00.";

        /// <summary>The machine scene of type C, D or H.</summary>
        public static Scene Machine(char letter, string name)
        {
            string ns = "SlotMachine.TYPE." + letter + "00.";
            return new Scene(name,
                Scenes.Root(ns + "SlotMachine").Named("SlotMachine").With(
                    Scenes.Child("reelPlayer", ns + "SlotMachineReelPlayer").Named("reelPlayer"),
                    // The bonus game and the bonus result play their own clips.
                    letter == 'C' ? Scenes.Child("bonusGame", C00 + "SlotMachineBonusGame", "UnityEngine.Animation").Named("bonusGame")
                        : Scenes.Child("resultBonus", ns + "SlotMachineResultBonus", "UnityEngine.Animation").Named("resultBonus"),
                    // C00's lever: pulled past 60° it spins (the scene's angle; the code's default is past its own stop).
                    letter == 'C' ? Scenes.Child(null, C00 + "SlotMachineLever").Named("Lever").Set("spinEnableAngle", 60f)
                        : Scenes.Child("bonusShot", ns + "SlotMachineBonusShot").Named("bonusShot"),
                    Scenes.Child("payTablePopup", ns + (letter == 'C' ? "SlotMachinePayTablePopup" : "SlotMachinePayTable")).Named("payTablePopup"),
                    // The result views' sprite texts, with the character sprites that their Awake measures.
                    Win(ns, "resultWin"), Win(ns, "resultWinTicker"), letter == 'C' ? Win(ns, "resultScatterWinTicker") : Scatter(ns, "resultScatterTicker"),
                    Scatter(ns, "resultScatter")).WithMenus(),
                Scenes.Root(ns + "SlotMachineLogic").Named("SlotMachineLogic"),
                Scenes.Root(ns + "SlotMachineGRC").Named("SlotMachineGRC"),
                Scenes.Root("GameTutorial"))
            {
                Extra = letter == 'C' ? BuildC00 : letter == 'D' ? BuildD00 : BuildH00
            };
        }

        static Node Win(string ns, string field) => Scenes.Child(field, ns + "SlotMachineResultWin").Named(field).With(SlotMachineScenes.SpriteText("rewardSpriteText", "UIMoneySpriteText"));
        static Node Scatter(string ns, string field) => Scenes.Child(field, ns + "SlotMachineResultScatter").Named(field).With(SlotMachineScenes.SpriteText("spriteText", "UISpriteText"));

        static void BuildC00()
        {
            SlotMachineScenes.BuildReels(C00, 9, 3, 1);
            Sounds(C00, "feverMadeSound");
            foreach (Component reel in UnityEngine.Object.FindObjectsOfType(Scenes.Resolve(C00 + "SlotMachineReel")))
            {
                Animation anim = reel.GetComponent<Animation>();
                SlotMachineScenes.SetField(reel, "spinStartAniClip", anim.GetClip("REELPLAYER.Spin.Start"));
                SlotMachineScenes.SetField(reel, "spinAniClip", anim.GetClip("REELPLAYER.Spin"));
                SlotMachineScenes.SetField(reel, "spinStopAniClip", anim.GetClip("REELPLAYER.Spin.Stop"));
                SlotMachineScenes.SetField(reel, "waveAni", Add(reel.transform, "waveAni", typeof(Animation)));
            }
            PayTable(C00 + "SlotMachinePayTablePopup", 10);
            // The bonus reels: 3 reels of 3 panels of 3 collection-symbol cards, spun like the main reels.
            Component player = Add(Find(C00 + "SlotMachineBonusGame").transform, "bonusReelPlayer", Scenes.Resolve(C00 + "SlotMachineBonusReelPlayer"));
            Type reelType = Scenes.Resolve(C00 + "SlotMachineBonusReel"), panelType = reelType.GetNestedType("CardPanel");
            Array reels = Array.CreateInstance(reelType, 3);
            for (int r = 0; r < 3; r++)
            {
                Component reel = Add(player.transform, "bonusReel" + r, reelType);
                Animation anim = reel.gameObject.AddComponent<Animation>();
                foreach (var (field, clip) in new[] { ("spinStartAniClip", SlotMachineScenes.Clip("BONUSREEL.Spin.Start", 0.1f)),
                    ("spinAniClip", SlotMachineScenes.Clip("BONUSREEL.Spin", 0.1f, (0f, "OnUpdateReel0"), (0.05f, "OnUpdateReel2"), (0.1f, "OnUpdateReel1"))),
                    ("spinStopAniClip", SlotMachineScenes.Clip("BONUSREEL.Spin.Stop", 0.1f, (0.05f, "OnStop1"), (0.1f, "OnStop2"))) })
                {
                    anim.AddClip(clip, clip.name);
                    SlotMachineScenes.SetField(reel, field, clip);
                }
                SlotMachineScenes.SetField(reel, "waveAni", Add(reel.transform, "waveAni", typeof(Animation)));
                SlotMachineScenes.SetField(reel, "reelIndex", r);
                Array panels = Array.CreateInstance(panelType, 3);
                for (int p = 0; p < 3; p++)
                {
                    Array cards = Array.CreateInstance(Scenes.Resolve(C00 + "SlotMachineBonusCard"), 3);
                    for (int c = 0; c < 3; c++)
                    {
                        Component card = Add(reel.transform, "card" + p + c, Scenes.Resolve(C00 + "SlotMachineBonusCard"));
                        card.gameObject.AddComponent<Animation>();
                        cards.SetValue(card, c);
                    }
                    object panel = Activator.CreateInstance(panelType);
                    panelType.GetField("cards").SetValue(panel, cards);
                    panels.SetValue(panel, p);
                }
                SlotMachineScenes.SetField(reel, "panels", panels);
                reels.SetValue(reel, r);
            }
            SlotMachineScenes.SetField(player, "reels", reels);
            SlotMachineScenes.SetField(Find(C00 + "SlotMachineBonusGame"), "bonusReelPlayer", player);
        }

        static void BuildD00()
        {
            SlotMachineScenes.BuildReels(D00, 12);
            Sounds(D00, "feverMadeSound", "feverWheelSound");
            Component shot = Find(D00 + "SlotMachineBonusShot");
            Type itemType = Scenes.Resolve(D00 + "SlotMachineBonusShotItem");
            Array items = Array.CreateInstance(itemType, 9);
            for (int i = 0; i < items.Length; i++)
            {
                Component item = Add(shot.transform, "item" + i, itemType);
                SlotMachineScenes.SetField(item, "clickButton", Button(item.transform, "button" + i, shot.gameObject, "OnClickItem"));
                items.SetValue(item, i);
            }
            SlotMachineScenes.SetField(shot, "rewardItems", items);
            PayTable(D00 + "SlotMachinePayTable", 10);
        }

        static void BuildH00()
        {
            SlotMachineScenes.BuildReels(H00, 12);
            Sounds(H00, "feverMadeSound");
            Component shot = Find(H00 + "SlotMachineBonusShot");
            var buttons = new UIButton[9];
            var labels = new UILabel[9];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = Button(shot.transform, "shot" + i, shot.gameObject, "OnClickShot");
                labels[i] = (UILabel)Add(buttons[i].transform, "label", typeof(UILabel));
            }
            SlotMachineScenes.SetField(shot, "shotButtons", buttons);
            SlotMachineScenes.SetField(shot, "shotLabels", labels);
            PayTable(H00 + "SlotMachinePayTable", 10);
        }

        /// <summary>The machine's sound lists: one clip a reel.</summary>
        static void Sounds(string ns, params string[] fields)
        {
            foreach (string field in fields)
                SlotMachineScenes.SetField(Find(ns + "SlotMachine"), field, new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() });
        }

        /// <summary>The pay table popup, closed, with a label for each of its first cards.</summary>
        static void PayTable(string type, int cards)
        {
            Component popup = Find(type);
            var labels = new UILabel[cards];
            for (int i = 0; i < cards; i++) labels[i] = (UILabel)Add(popup.transform, "card" + i, typeof(UILabel));
            SlotMachineScenes.SetField(popup, "rewardCards", labels);
            popup.gameObject.SetActive(false);
        }

        /// <summary>A button whose click goes to the target's method (with the button's object).</summary>
        static UIButton Button(Transform parent, string name, GameObject target, string function)
        {
            var button = (UIButton)Add(parent, name, typeof(UIButton));
            button.gameObject.AddComponent<BoxCollider>();
            var message = button.gameObject.AddComponent<UIButtonMessage>();
            message.target = target;
            message.functionName = function;
            return button;
        }

        static Component Find(string type) => (Component)UnityEngine.Object.FindObjectOfType(Scenes.Resolve(type));

        static Component Add(Transform parent, string name, Type type)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent(type);
        }
    }
}
