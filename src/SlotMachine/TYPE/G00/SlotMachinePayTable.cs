/*
 * Fills a pay table popup from the logic singleton's pay table each time the popup is enabled.
 * Each card label lists its paying match counts from highest to lowest, the scatter label uses a
 * localized format per count, and win-line objects stay visible only up to the maximum bet line
 * count.
 */
using UnityEngine;

using DrareVo.Common;
using DrareVo.Util;
using System;

using SlotMachine.Common;

namespace SlotMachine.TYPE.G00
{
    public class SlotMachinePayTable : PopupBase<SlotMachinePayTable>
    {
        [SerializeField]
        UILabel[] rewardCards;
        [SerializeField]
        UILabel rewardScatter;
        [SerializeField]
        GameObject[] winLines;

        public void Reset()
        {
            gameObject.SetActive(false);
        }

        SlotMachineLogic Logic{ get{ return SlotMachineLogic.Instance;} }

        protected override void Awake()
        {
            base.Awake();

            if(rewardCards != null && rewardCards.Length <= 0){}
            if(rewardScatter == null){}
        }

        protected override void OnEnable()
        {
            UpdatePayTable();

            base.OnEnable();
        }

        /// <summary>
        /// Entry i of PayTable feeds rewardCards[i], so PayTable needs an entry for every card
        /// label, and index 11 is also read for the scatter label. rewards[j] pays for j+1 matching
        /// cards and zero pays are skipped, so rewards {0,0,5,20,100} gives "5 : 100", "4 : 20" and
        /// "3 : 5" on separate lines.
        /// </summary>
        void UpdatePayTable()
        {
            string pays = String.Empty;

            for (int i = 0; i < rewardCards.Length; i++)
            {
                pays = String.Empty;

                for (int j = Logic.PayTable[i].rewards.Length - 1; j >= 0; j--)
                {
                    if (Logic.PayTable[i].rewards[j] > 0)
                    {
                        // A newline goes only before the second and later entries, so the text has
                        // no leading break.
                        if (!String.IsNullOrEmpty(pays))
                        {
                            pays += "\n";
                        }
                        pays += (j + 1) + " : " + Logic.PayTable[i].rewards[j];
                    }
                }

                rewardCards[i].text = pays;
            }
            
            //Scatter 는 특별하게 처리
            pays = String.Empty;

            for(int i =  Logic.PayTable[11].rewards.Length - 1; i >= 0; i--)
            {
                if (Logic.PayTable[11].rewards[i] > 0)
                {
                    if (!String.IsNullOrEmpty(pays))
                    {
                        pays += "\n";
                    }
                    pays += String.Format(SettingSystem.Instance.Localize("SlotMachine.PayTable.Card.Scatter"), (i + 1), Logic.PayTable[11].rewards[i] + "+Lucky");
                }
            }
            rewardScatter.text = pays;
            
            for(int i = 0; winLines != null && i < winLines.Length; i++)
            {
                CommonTools.SetActive(winLines[i], i < Logic.MaxBetLineCount);
            }
        }
    }
}
