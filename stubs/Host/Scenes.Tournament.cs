// Stands in for the slot tournaments' scene content that the code can't do without: the tournament lobby
// ("TournamentLobby": TNMTLobbyMain with its channel list, jackpot, collection, board badge, board and popups, and the item prefabs
// of the channel list and the board) and the tournament overlay that a tournament room loads ("Prefabs/Tournament":
// TNMTGameMain with its timer (its slider tells it of the time-out), start and result popups and ten ranking places of five layouts each). The other
// references are the engine stand-in's blank children.
using System;
using UnityEngine;

namespace Host
{
    public static class TournamentScenes
    {
        const string T = "TOURNAMENT.";

        public static Scene Lobby() => new Scene("TournamentLobby",
            Scenes.Root(T + "TNMTLobbyMain").Named("TNMTLobbyMain").With(
                Scenes.Child("channel", T + "TNMTChannel").Named("channel").With(Scenes.Child("list", "UIGrid").Named("list")),
                Scenes.Child("jackpot", T + "TNMTJackpot").Named("jackpot").With(SlotMachineScenes.SpriteText("jackpotMoney", "UIMoneySpriteText")),
                Scenes.Child("collection", T + "TNMTCollection").Named("collection"),
                Scenes.Child("unreadBoardCount").With(Scenes.Child("unreadBoardCountLabel", "UILabel").Named("unreadBoardCountLabel")),
                Scenes.Child("popupTNMTBoard", T + "PopupTNMTBoard").Named("PopupTNMTBoard").With(
                    Scenes.Child("list", "UIGrid").Named("list"),
                    Scenes.Child("prizeRequestConfirm", T + "PopupTNMTPrizeRequestConfirm").Named("PopupTNMTPrizeRequestConfirm"),
                    Scenes.Child("boardDetail", T + "PopupTNMTBoardDetail").Named("PopupTNMTBoardDetail").With(Scenes.Child("list", "UIGrid").Named("list"))),
                Scenes.Child("popupErrorMessage", "PopupMessage").Named("popupErrorMessage"),
                Scenes.Child("popupTNMTNotEnoughChips", T + "PopupTNMTNotEnoughChips").Named("PopupTNMTNotEnoughChips"),
                Scenes.Child("popupLimitMoney", "PopupMessage").Named("popupLimitMoney")))
        {
            Extra = () =>
            {
                GameObject lobby = GameObject.Find("TNMTLobbyMain");
                Item(lobby, "channel", T + "TNMTChannelItem");
                Item(lobby, "PopupTNMTBoard", T + "PopupTNMTBoardItem");
                Item(lobby, "PopupTNMTBoard/PopupTNMTBoardDetail", T + "PopupTNMTBoardDetailItem");
                // The lobby and the board share the board's detail popup; the badge's label is on the badge.
                Component main = lobby.GetComponent(Scenes.Resolve(T + "TNMTLobbyMain"));
                SlotMachineScenes.SetField(main, "popupTNMTBoardDetail",
                    lobby.transform.Find("PopupTNMTBoard/PopupTNMTBoardDetail").GetComponent(Scenes.Resolve(T + "PopupTNMTBoardDetail")));
                SlotMachineScenes.SetField(main, "unreadBoardCountLabel", lobby.transform.Find("unreadBoardCount/unreadBoardCountLabel").GetComponent<UILabel>());
            }
        };

        /// <summary>An item prefab (kept under an inactive holder, as a prefab is kept out of the scene) set as the
        /// list's itemPrefab.</summary>
        static void Item(GameObject lobby, string path, string type)
        {
            Component owner = lobby.transform.Find(path).GetComponents<Component>()[1];
            var holder = new GameObject("prefabs");
            holder.transform.SetParent(owner.transform, false);
            holder.SetActive(false);
            var prefab = new GameObject(type.Substring(T.Length));
            prefab.transform.SetParent(holder.transform, false);
            prefab.AddComponent(Scenes.Resolve(type));
            prefab.AddComponent<BoxCollider>();
            SlotMachineScenes.SetField(owner, "itemPrefab", prefab);
        }

        /// <summary>The overlay prefab of a tournament room (SlotMachineBase.LoadTournament), made with a slot scene.</summary>
        public static void Overlay()
        {
            var holder = new GameObject("prefabs");
            holder.SetActive(false);
            var overlay = new GameObject("Tournament");
            overlay.transform.SetParent(holder.transform, false);
            Component main = overlay.AddComponent(Scenes.Resolve(T + "TNMTGameMain"));
            foreach (string popup in new[] { "popupTNMTResult", "popupTNMTTimeOutResult" })
            {
                var go = new GameObject(popup);
                go.transform.SetParent(overlay.transform, false);
                SlotMachineScenes.SetField(main, popup, go.AddComponent(Scenes.Resolve(T + "PopupTNMTResult")));
            }
            // The timer's slider tells the timer of the time-out.
            var timer = new GameObject("timer");
            timer.transform.SetParent(overlay.transform, false);
            SlotMachineScenes.SetField(main, "timer", timer.AddComponent(Scenes.Resolve(T + "TNMTTimer")));
            var slider = new GameObject("timerSlider");
            slider.transform.SetParent(timer.transform, false);
            SlotMachineScenes.SetField(timer.GetComponent(Scenes.Resolve(T + "TNMTTimer")), "timerSlider", slider.AddComponent(Scenes.Resolve("UITimeSlider")));
            SlotMachineScenes.SetField(slider.GetComponent(Scenes.Resolve("UITimeSlider")), "timeOutHandler", timer);
            Type playerType = Scenes.Resolve(T + "TNMTPlayer"), itemType = Scenes.Resolve(T + "TNMTPlayerItem");
            Array players = Array.CreateInstance(playerType, 10);
            for (int i = 0; i < players.Length; i++)
            {
                var player = new GameObject("TNMTPlayer" + (i + 1));
                player.transform.SetParent(overlay.transform, false);
                Array items = Array.CreateInstance(itemType, 5);
                for (int k = 0; k < items.Length; k++)
                {
                    var item = new GameObject("item" + k);
                    item.transform.SetParent(player.transform, false);
                    items.SetValue(item.AddComponent(itemType), k);
                }
                Component p = player.AddComponent(playerType);
                SlotMachineScenes.SetField(p, "players", items);
                players.SetValue(p, i);
            }
            SlotMachineScenes.SetField(main, "playerObjs", players);
            EngineLoop.Prefabs["Prefabs/Tournament"] = overlay;
        }
    }
}
