/*
 * Holds static helpers shared by the slot machine screens. Launcher is a mode that the selector
 * sets to MachineSelector before moving to a new room. Because it is process-wide static state,
 * the last writer wins. EnableButton is an extension method that switches the supported button
 * components on a GameObject.
 */
using DrareVo.Common;
using UnityEngine;

namespace SlotMachine.Common
{
    public static class SlotMachineTools
    {
        // 게임 런쳐
        public enum LauncherMode { None, ChannelLobby, MachineSelector };
        /// <summary>
        /// Stays None until some screen assigns it.
        /// </summary>
        private static LauncherMode launcher = LauncherMode.None;
        public static LauncherMode Launcher
        {
            get { return launcher; }
            set { launcher = value; }
        }

        // 버튼 비활성화
        public static void EnableButton(this GameObject obj, bool enabled)
        {
            // Does nothing for a null object. When a UIButtonsColor is present, it alone decides
            // the state and nothing else is touched. Otherwise every UIButton on the object is
            // updated, plus one each of UIImageButton, UIButtonSaturation and
            // UIButtonActivateSync, each through its collider and its isEnabled flag.
            if (obj == null) { return; }

            UIButtonsColor buttonsColor = null;

            if (obj.GetComponent<UIButtonsColor>() != null)
            {
                buttonsColor = obj.GetComponent<UIButtonsColor>();
                buttonsColor.Enable(enabled);
            }
            else
            {
                // GetComponents returns every UIButton, and all of them are updated. The other
                // button types below use only the first one GetComponent finds.
                UIButton[] buttons = obj.GetComponents<UIButton>();
                if (buttons != null && buttons.Length > 0)
                {
                    for (int i = 0; i < buttons.Length; ++i)
                    {
                        UIButton button = buttons[i];
                        if (button.GetComponent<Collider>() != null)
                        {
                            button.GetComponent<Collider>().enabled = !enabled;
                        }

                        button.isEnabled = enabled;
                    }
                }

                UIImageButton imageButton = obj.GetComponent<UIImageButton>();
                if (imageButton != null)
                {
                    if (imageButton.GetComponent<Collider>() != null)
                    {
                        imageButton.GetComponent<Collider>().enabled = !enabled;
                    }

                    imageButton.isEnabled = enabled;
                }

                UIButtonSaturation uibs = obj.GetComponent<UIButtonSaturation>();
                if (uibs != null)
                {
                    if (uibs.GetComponent<Collider>() != null)
                    {
                        uibs.GetComponent<Collider>().enabled = !enabled;
                    }

                    uibs.isEnabled = enabled;
                }

                UIButtonActivateSync uiActS = obj.GetComponent<UIButtonActivateSync>();
                if (uiActS != null)
                {
                    if (uiActS.GetComponent<Collider>() != null)
                    {
                        uiActS.GetComponent<Collider>().enabled = !enabled;
                    }

                    uiActS.isEnabled = enabled;
                }
            }
        }
    }
}
