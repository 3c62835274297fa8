// Stands in for the blackjack table's scene content that the code can't do without: BJM_Main with its six places
// (objects Place0 ... Place5, the dealer's is Place5), the players and their UIs (Player0 ..., PlayerUI0 ... with
// their colliders), the chips (objects Chip_100 ... Chip_100K under BettingChip), the room's chat and popups (saved
// hidden), the UI camera, the state timer and its slider, the mission and change-channel alerts (their objects
// animated), the menu root (GameMain.LoadMenu), and the card and chip managers. Hands, buttons and the other
// references are the engine stand-in's blank children.
using UnityEngine;

namespace Host
{
    public static class BlackjackScene
    {
        public static Scene Make() => new Scene("BlackjackMulti",
            Scenes.Root("BJM_Main").With(Scenes.Child("bettingChip", "BettingChip").Named("BettingChip"),
                Scenes.Child(null, "GameChat"), Scenes.Child("profilePopup", "GameProfilePopup").Inactive(),
                Scenes.Child("buyInPopup", "GameBuyInPopup").Inactive(), Scenes.Child("dealerPopup", "GameDealerPopup").Inactive(),
                Scenes.Child("vacateConfirmPopup", "GameConfirmPopup").Named("vacateConfirmPopup").Inactive(),
                Scenes.Child("exitConfirmPopup", "GameConfirmPopup").Named("exitConfirmPopup").Inactive(), Scenes.Child("stateTimer", "BJM_StateTimer").With(Scenes.Child("timerSlider", "UITimeSlider")),
                Scenes.Child("missionAlertPopup", "BJM_MissionAlertPopup").With(Scenes.Child("popupObj", "UnityEngine.Animation").Named("missionAlert")),
                Scenes.Child("changeChannelPopup", "BJM_ChangeChannelPopup").With(Scenes.Child("popupObj", "UnityEngine.Animation").Named("changeChannelAlert")),
                Scenes.Child(null, "MenuInitialize")),
            Scenes.Root("BJM_CardManager"), Scenes.Root("BJM_ChipManager"), Scenes.Camera())
        {
            Extra = () =>
            {
                var main = (Component)Object.FindObjectOfType(Scenes.Resolve("BJM_Main"));
                CardScenes.Array(main, "places", "BJM_Place", 6, i => "Place" + i);
                // Each player's left, main and right UIs are the UIs of its seat's neighbours (the seat's own at the ends).
                Component[] ui = CardScenes.Array(main, "playerUIs", "BJM_PlayerUI", 5, i => "PlayerUI" + i);
                foreach (Component c in ui) c.gameObject.AddComponent<BoxCollider>();
                Component[] players = CardScenes.Array(main, "players", "BJM_Player", 5, i => "Player" + i);
                System.Type uiType = Scenes.Resolve("BJM_PlayerUI");
                for (int i = 0; i < 5; i++)
                {
                    System.Array three = System.Array.CreateInstance(uiType, 3);
                    for (int k = 0; k < 3; k++) three.SetValue(ui[i + k - 1 >= 0 && i + k - 1 < 5 ? i + k - 1 : i], k);
                    SlotMachineScenes.SetField(players[i], "ui", three);
                }
                CardScenes.Chips();
                // The state timer's slider tells the timer when it has run out.
                var timer = (Component)Object.FindObjectOfType(Scenes.Resolve("BJM_StateTimer"));
                SlotMachineScenes.SetField(timer.GetComponentInChildren(Scenes.Resolve("UITimeSlider")), "timeOutHandler", timer.gameObject);
                // Each player UI's table stuffs (BJM_TableStuff: the stuff, its price label), shown when offered.
                System.Type stuffType = Scenes.Resolve("BJM_TableStuff");
                foreach (Component c in ui)
                {
                    System.Array stuffs = System.Array.CreateInstance(stuffType, 2);
                    for (int k = 0; k < 2; k++)
                    {
                        var st = new GameObject(System.Enum.GetName(Scenes.Resolve("App.Models.TableStuff"), k));
                        st.transform.SetParent(c.transform, false);
                        st.SetActive(false);
                        Component item = st.AddComponent(stuffType);
                        SlotMachineScenes.SetField(item, "tableStuffValue", System.Enum.ToObject(Scenes.Resolve("App.Models.TableStuff"), k));
                        stuffs.SetValue(item, k);
                    }
                    SlotMachineScenes.SetField(c, "tableStuffs", stuffs);
                }
                // The mission's success players, animated (ShowSuccess waits for the first one's clip).
                Component mission = new GameObject("mission").AddComponent(Scenes.Resolve("BJM_Mission"));
                mission.transform.SetParent(main.transform, false);
                SlotMachineScenes.SetField(main, "mission", mission);
                var winners = (System.Array)mission.GetType().GetField("successPlayers2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mission);
                for (int i = 0; i < winners.Length; i++)
                {
                    var p = new GameObject("successPlayer" + i);
                    p.transform.SetParent(mission.transform, false);
                    p.SetActive(false);
                    p.AddComponent<Animation>().clip = SlotMachineScenes.Clip("missionSuccess", 2f);
                    SlotMachineScenes.SetField(winners.GetValue(i), "player", p);
                }
            }
        };
    }
}
