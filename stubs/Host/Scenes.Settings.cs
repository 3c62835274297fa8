// Stands in for the settings screen's prefab ("Popups/PopupSettings") and the games' top menu prefab
// ("Prefabs/Window - GameTopMenu", named GameTopMenu here: its MenuSetting opens the settings over the game).
// PopupSettings: a switch (UICheckbox) per setting that the code reads, named after its SettingSystem.SettingTypes,
// the frame rate boxes (named after GraphicFrameRateStr, one radio group), the push switch (its button message and UICheckboxPush's
// drag go to the screen's OnClickPush), the language list (UIPopupList with LanguageSelectionSetting) and the notice
// tab (PopupNotice). The switches' messages go to the screen, as the prefab's references would send them.
// Also the cross promotion's popup ("Popups/PopupCrossPromotion": its texture; a UIRoot, the UI root it sits under).
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class SettingsScenes
    {
        static readonly string[] Settings = { "LobbyBGM", "LobbySound", "LobbyEffect", "LobbyInvite", "LobbyMemo", "LobbyRequest",
            "CasinoBGM", "CasinoSound", "CasinoVibration" };

        /// <summary>A switch: off and on by touch (no radio group).</summary>
        static Node Switch(string field, string name, params string[] more) =>
            Scenes.Child(field, new[] { "UICheckbox" }.Concat(more).ToArray()).Named(name).Set("optionCanBeNone", true);

        public static Node Popup() => Scenes.Child(null, "PopupSettings").With(
            Settings.Select(s => Switch("switches[]", s))
            .Concat(new[] {
                // the frame rate boxes: one radio group (set in Wire)
                new Node { Name = "frameRates", Components = new string[0] }.With(new[] { GraphicFrameRateStr.HIGH, GraphicFrameRateStr.MID, GraphicFrameRateStr.LOW }
                    .Select(s => Scenes.Child(null, "UICheckbox").Named(s)).ToArray()),
                Switch("push", "Push", "UIButtonMessage", "UICheckboxPush"),
                Scenes.Child(null, "UIPopupList", "LanguageSelectionSetting").Named("LanguageList"),
                // the notice tab: the list and its item (kept under an inactive child, set as the list's itemPrefab in Wire)
                Scenes.Child("notice", "PopupNotice").Named("PopupNotice").Inactive().With(Scenes.Child("list", "UITable").Named("list"),
                    Scenes.Child("templates").Inactive().With(Scenes.Child(null, "PopupNoticeItem")
                        .With(Scenes.Child("title", "UILabelEllipsis").Named("title").Set("constMaxTextWidth", 600f),
                            Scenes.Child("upDown", "UIButtonMessage").Named("upDown").Set("functionName", "OnClickConfirm")))) }).ToArray());

        public static Node CrossPromotion() => Scenes.Child(null, "PopupCrossPromotion", "UIRoot").With(Scenes.Child("texture", "UITexture").Named("texture"));

        /// <summary>The holder of the games' top menu (kept over scene loads).</summary>
        public static Node Menus() => new Node { Name = "menus", Components = new string[0] }.Inactive().With(
            Scenes.Child(null, "GameRoomBar", "MenuSetting").Named("GameTopMenu"));

        /// <summary>After the intro is built: the switches' messages go to the screen, the frame rates are a group, the notice tab has its item; the top menu is a prefab.</summary>
        public static void Wire()
        {
            GameObject popup = null, menus = null;
            foreach (GameObject g in EngineLoop.AllObjects)
            {
                if (g.name == "PopupSettings" && g.GetComponent<PopupSettings>() != null) popup = g;
                if (g.name == "menus" && g.transform.parent == null) menus = g;
            }
            foreach (UICheckbox c in popup.GetComponentsInChildren<UICheckbox>(true))
                if (c.name == "Push")
                {
                    UIButtonMessage m = c.GetComponent<UIButtonMessage>();
                    m.target = popup;
                    m.functionName = "OnClickPush";
                    c.functionName = "";
                }
                else
                {
                    c.eventReceiver = popup;
                    c.functionName = "OnSwitch";
                }
            Transform rates = popup.transform.Find("frameRates");
            UICheckbox[] boxes = rates.GetComponentsInChildren<UICheckbox>(true);
            foreach (UICheckbox b in boxes) b.radioButtonRoot = rates;
            SlotMachineScenes.SetField(popup.GetComponent<PopupSettings>(), "frameRates", boxes);
            // the notice row's arrow opens the row (PopupNoticeItem.OnClick sends it the click)
            Transform notice = popup.transform.Find("PopupNotice"), item = notice.Find("templates/PopupNoticeItem");
            SlotMachineScenes.SetField(notice.GetComponent<PopupNotice>(), "itemPrefab", item.gameObject);
            item.Find("upDown").GetComponent<UIButtonMessage>().target = item.gameObject;
            Object.DontDestroyOnLoad(menus);
            EngineLoop.Prefabs["Prefabs/Window - GameTopMenu"] = menus.transform.Find("GameTopMenu").gameObject;
        }
    }
}
