/*
 * One selectable tile in a bonus stage, shown by toggling closed, open, selected, win and lose
 * child objects. Reset returns it to closed with its button enabled. Select and ShowResult open
 * it. ShowResult dispatches on the item's Width to a method that fills the reward labels and
 * returns how long the caller should wait: the win or lose clip length, or 2 seconds when there is
 * no clip. The state objects are null-checked, so any of them may be left unassigned. ShortCut
 * reports whether any assigned key was released this frame.
 */
using UnityEngine;
using System.Collections;
using App.Models;

namespace SlotMachine.TYPE.A00
{
    /// <summary>
    /// 슬롯머신 보너스 게임 아이템 UI
    /// </summary>
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineBonusGameItem")]
    public class SlotMachineBonusGameItem : MonoBehaviour
    {
        /// <summary>
        /// 오픈전 상태
        /// </summary>
        [SerializeField]
        private GameObject itemClose;

        /// <summary>
        /// 오픈된 상태
        /// </summary>
        [SerializeField]
        private GameObject itemOpen;

        /// <summary>
        /// 선택된 상태
        /// </summary>
        [SerializeField]
        private GameObject itemSelect;

        /// <summary>
        /// 성공
        /// </summary>
        [SerializeField]
        private GameObject resultWin;

        /// <summary>
        /// 실패
        /// </summary>
        [SerializeField]
        private GameObject resultLose;

        /// <summary>
        /// Every label gets the same reward text.
        /// </summary>
        [SerializeField]
        private UILabel[] rewardLabel;

        /// <summary>
        /// Keys that count as picking this item, read through ShortCut.
        /// </summary>
        [SerializeField]
        private KeyCode[] shortCut;

        #region Unity Event

        /// <summary>
        /// Taken from itemClose in Start. It stays null before Start runs or when itemClose has no
        /// UIButton, and Reset and EnableButton skip it then.
        /// </summary>
        private UIButton itemButton;

        private void Start()
        {
            if (itemClose != null)
            {
                itemButton = itemClose.GetComponent<UIButton>();
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// Returns a instance of SlotMachineLogic
        /// </summary>
        private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }

        private SlotMachine Machine { get { return SlotMachine.Instance as SlotMachine; } }

        /// <summary>
        /// Returns a instance of SlotMachineGRC
        /// </summary>
        private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

        public void Reset()
        {
            if (resultWin != null)
            {
                resultWin.SetActive(false);
            }

            if (resultLose != null)
            {
                resultLose.SetActive(false);
            }

            if (itemSelect != null)
            {
                itemSelect.SetActive(false);
            }

            if (itemOpen != null)
            {
                itemOpen.SetActive(false);
            }

            if (itemClose != null)
            {
                itemClose.SetActive(true);
            }

            if (itemButton != null)
            {
                CommonTools.SetButtonEnable(itemButton, true);
            }
        }

        /// <summary>
        /// GetKeyUp is true only on the frame the key is released, so callers must poll this every
        /// frame.
        /// </summary>
        public bool ShortCut
        {
            get
            {
                if (shortCut != null)
                {
                    foreach (KeyCode key in shortCut)
                    {
                        if (Input.GetKeyUp(key))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Reference comparison lets a caller holding a clicked UIButton find which item owns it.
        /// </summary>
        public bool IsYourButton(UIButton button)
        {
            return itemButton == button;
        }

        public UIButton Button { get { return itemButton; } }

        /// <summary>
        /// The setter does nothing while itemButton is null, and the getter then reports false.
        /// </summary>
        public bool EnableButton { get { return itemButton != null && itemButton.isEnabled; } set { if (itemButton != null) { CommonTools.SetButtonEnable(itemButton, value); } } }

        #endregion

        /// <summary>
        /// The open visual is activated a frame before the closed one hides, so no frame shows
        /// neither.
        /// </summary>
        public IEnumerator Open()
        {
            if (itemOpen != null)
            {
                itemOpen.SetActive(true);
            }

            yield return null;

            if (itemClose != null)
            {
                itemClose.SetActive(false);
            }
        }

        /// <summary>
        /// Open runs without being awaited, and the selection highlight appears at once.
        /// </summary>
        public void Select()
        {
            StartCoroutine(Open());

            if (itemSelect != null)
            {
                itemSelect.SetActive(true);
            }
        }

        /// <summary>
        /// An unknown Width returns 0 without opening the item.
        /// </summary>
        public float ShowResult(Metrics2 item)
        {
            switch (item.Width)
            {
                case BonusGameItemInfo.Money:
                    return UpdateRewardMoney(item.Depth);
                case BonusGameItemInfo.Multiple:
                    return UpdateRewardMultiple(item.Depth);
                case BonusGameItemInfo.Hurdle:
                    return UpdateRewardHurdle(item.Depth);
                default:
                    return 0.0f;
            }
        }

        public float UpdateRewardMoney(long reward)
        {
            StartCoroutine(Open());

            if (resultWin != null)
            {
                resultWin.SetActive(true);
            }

            if (rewardLabel != null)
            {
                for (int i = 0; i < rewardLabel.Length; i++)
                {
                    UILabel label = rewardLabel[i];
                    // Depth is read as a percentage of the bet: a bet of 500 with Depth 200 shows
                    // 1000, in Normal money format.
                    label.text = CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (reward / 100.0)), MoneyCurrency.None, MoneyType.Normal, true, false);
                }
            }

            // The win clip's length tells the caller how long to wait, with 2 seconds as the
            // fallback.
            return ((resultWin != null && resultWin.GetComponent<Animation>() != null && resultWin.GetComponent<Animation>().clip != null) ? resultWin.GetComponent<Animation>().clip.length : 2.0f);
        }

        public float UpdateRewardMultiple(long reward)
        {
            Coroutine process = StartCoroutine(Open());

            if (resultWin != null)
            {
                resultWin.SetActive(true);
            }

            if (rewardLabel != null)
            {
                foreach (UILabel label in rewardLabel)
                {
                    // Depth 150 shows "X1.5".
                    label.text = "X" + (reward / 100.0f);
                }
            }

            return ((resultWin != null && resultWin.GetComponent<Animation>() != null && resultWin.GetComponent<Animation>().clip != null) ? resultWin.GetComponent<Animation>().clip.length : 2.0f);
        }

        public float UpdateRewardHurdle(long reward)
        {
            Coroutine process = StartCoroutine(Open());

            // A hurdle with Depth 0 is a fail: it shows the lose object and returns the lose
            // clip's length. Any other value shows win with "PASS".
            if (reward == 0)
            {
                if (resultLose != null)
                {
                    resultLose.SetActive(true);
                }

                return ((resultLose != null && resultLose.GetComponent<Animation>() != null && resultLose.GetComponent<Animation>().clip != null) ? resultLose.GetComponent<Animation>().clip.length : 2.0f);
            }

            if (resultWin != null)
            {
                resultWin.SetActive(true);
            }

            if (rewardLabel != null)
            {
                for (int i = 0; i < rewardLabel.Length; i++)
                {
                    UILabel label = rewardLabel[i];
                    label.text = "PASS";
                }
            }

            return ((resultWin != null && resultWin.GetComponent<Animation>() != null && resultWin.GetComponent<Animation>().clip != null) ? resultWin.GetComponent<Animation>().clip.length : 2.0f);
        }
    }
}
