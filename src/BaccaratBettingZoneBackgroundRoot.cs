/*
 * Shows and hides the multiplier labels on a baccarat betting background, along with five per-zone
 * rebet icons, in response to named callbacks registered with the shared BaccaratCallback hub in
 * Start. Callbacks for entering the wait, can-play, start and wait-game-clear states all restore
 * the default layout: round-1 labels on, and round-2 labels, chance labels and light effects off.
 * Bet-round, snapshot and chance-selection messages go through ChangeRound, which hides everything
 * and then shows either the round-1 or the round-2 set. While the chance game runs, the player and
 * banker chance labels follow BaccaratDataPool.chanceGamePB. Result notices clear only the chance
 * light effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DrareVo.Common;

public class BaccaratBettingZoneBackgroundRoot : MonoBehaviour
{
        /// <summary>
        /// Round-1 label objects; ChangeRound indexes entries 0 to 4 directly while the chance game
        /// runs, so the list needs at least five entries then.
        /// </summary>
        [SerializeField] private List<GameObject> listMultiplyRound1;

        [SerializeField] private List<GameObject> listMultiplyRound2;

        [SerializeField] private GameObject chancePlayer0;
        [SerializeField] private GameObject chancePlayer195;
        [SerializeField] private GameObject chancePlayer190;

        [SerializeField] private GameObject chanceBanker0;
        [SerializeField] private GameObject chanceBanker195;
        [SerializeField] private GameObject chanceBanker190;

        /// <summary>
        /// Indexed by zone in the order used by OnRcvBetRound: 0 PlayerPair, 1 Player, 2 Tie, 3
        /// Banker, 4 BankerPair; any other length makes ShowRebetIcon do nothing.
        /// </summary>
        [SerializeField] private GameObject[] rebetIcon; // zone index

        [SerializeField] private GameObject chancePlayerLightEffect;
        [SerializeField] private GameObject chanceBankerLightEffect;

        /// <summary>
        /// List sizes cached once in Start; every loop below uses these counts, not the lists'
        /// current Count.
        /// </summary>
        private int countRound1;
        private int countRound2;

        private void Start()
        {
            countRound1 = listMultiplyRound1.Count;
            countRound2 = listMultiplyRound2.Count;
            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetRound",
                OnRcvBetRound);

            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterWaitCannotPlay",
                OnEnterWaitCannotPlay);


            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterCanPlay",
                OnEnterCanPlay);

            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterStart",
                OnEnterStart);

            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvSnapShot",
                OnRcvSnapShot);

            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterWaitGameClear",
                OnEnterWaitGameClear);

            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvChanceGameSelectPBNtf",
                OnRcvChanceGameSelectPBNtf);

            ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvResultNtf",
                OnRcvResultNtf);

            // The length check protects the five fixed indices; all icons start hidden until a
            // bet-round message names this user.
            if (rebetIcon.Length == 5)
            {
                ShowRebetIcon(0, false);
                ShowRebetIcon(1, false);
                ShowRebetIcon(2, false);
                ShowRebetIcon(3, false);
                ShowRebetIcon(4, false);
            }
        }

        /// <summary>
        /// Default layout used on state entry; unlike ChangeRound it ignores the chance-game flag
        /// and always shows every round-1 label.
        /// </summary>
        private void DefalutMultiply()
        {
            CommonTools.SetActive(chancePlayer0, false);
            CommonTools.SetActive(chancePlayer195, false);
            CommonTools.SetActive(chancePlayer190, false);

            CommonTools.SetActive(chanceBanker0, false);
            CommonTools.SetActive(chanceBanker195, false);
            CommonTools.SetActive(chanceBanker190, false);

            CommonTools.SetActive(chancePlayerLightEffect, false);
            CommonTools.SetActive(chanceBankerLightEffect, false);

            for (int i = 0; i < countRound1; i++)
            {
                CommonTools.SetActive(listMultiplyRound1[i], true);
            }

            for (int i = 0; i < countRound2; i++)
            {
                CommonTools.SetActive(listMultiplyRound2[i], false);
            }
            
        }

        /// <summary>
        /// Each of these state-entry handlers ignores its param and only resets the layout.
        /// </summary>
        public void OnEnterWaitCannotPlay(object param)
        {
            DefalutMultiply();
        }


        public void OnEnterCanPlay(object param)
        {
            DefalutMultiply();
        }

        public void OnEnterStart(object param)
        {
            DefalutMultiply();
        }

        public void OnEnterWaitGameClear(object param)
        {
            DefalutMultiply();
        }

        /// <summary>
        /// Version 0 selects the first-round layout. It then scans the entries, skipping nulls, for
        /// the one whose Index equals GameDefine.MyUSN; the first match sets each icon from whether
        /// that zone's Timing value is above zero. Example: Timing.Player = 100 with all other
        /// zones 0 shows only icon 1.
        /// </summary>
        public void OnRcvBetRound(object param)
        {
            App.Models.SlotList p = param as App.Models.SlotList;

            bool firstRound = (p.Version == 0);
            ChangeRound(firstRound);

            List<App.Models.SlotEntry> roundList = p.Entries;
            int count = roundList.Count;
            bool isFind = false;
            for (int i = 0; i < count; i++)
            {
                if (roundList[i] != null)
                {
                    if (roundList[i].Index == GameDefine.MyUSN)
                    {
                        isFind = true;
                        ShowRebetIcon(0, (roundList[i].Timing.PlayerPair > 0));
                        ShowRebetIcon(1, (roundList[i].Timing.Player > 0));
                        ShowRebetIcon(2, (roundList[i].Timing.Tie > 0));
                        ShowRebetIcon(3, (roundList[i].Timing.Banker > 0));
                        ShowRebetIcon(4, (roundList[i].Timing.BankerPair > 0));
                        
                        // Stops at the first match, so a duplicate entry for the same user is
                        // ignored.
                        break;
                    }
                }
            }


            // With no entry for this user, all icons are hidden so icons from an earlier round do
            // not stay visible.
            if (isFind == false)
            {
                ShowRebetIcon(0, false);
                ShowRebetIcon(1, false);
                ShowRebetIcon(2, false);
                ShowRebetIcon(3, false);
                ShowRebetIcon(4, false);
            }
        }

        private void OnRcvSnapShot(object param)
        {
            // While a game is playing, the layout is rebuilt from the snapshot, with Phase 0
            // counting as the first round; the light effects change only while the chance game
            // runs and otherwise keep their last state.
            if (GameModule.GameMain.IsGamePlaying() == true)
            {
                App.Models.WorldState p = param as App.Models.WorldState;
                ChangeRound(p.Phase == 0);


                if (BaccaratDataPool.Instance.isChanceGamePlaying)
                {
                    // The "&& true" does not change the value: chanceGamePB 1 lights the player
                    // side, 2 lights the banker side, and any other value turns both off.
                    CommonTools.SetActive(chancePlayerLightEffect,
                        (BaccaratDataPool.Instance.chanceGamePB == 1) && true);

                    CommonTools.SetActive(chanceBankerLightEffect,
                        (BaccaratDataPool.Instance.chanceGamePB == 2) && true);
                }
            }
            else
            {
                DefalutMultiply();
            }
        }

        void OnRcvChanceGameSelectPBNtf(object param)
        {
            // A null param, or one of another type, leaves the display unchanged.
            App.Models.Badge p = param as App.Models.Badge;
            if (p == null)
            {
                return;
            }

            // The chance selection always shows the first-round layout, whatever the current
            // round.
            ChangeRound(true);

            if (BaccaratDataPool.Instance.isChanceGamePlaying)
            {
                CommonTools.SetActive(chancePlayerLightEffect,
                    (BaccaratDataPool.Instance.chanceGamePB == 1) && true);

                CommonTools.SetActive(chanceBankerLightEffect,
                    (BaccaratDataPool.Instance.chanceGamePB == 2) && true);
            }
        }

        /// <summary>
        /// zone must be 0 to 4 when the array has five entries.
        /// </summary>
        public void ShowRebetIcon(int zone, bool show)
        {
            if (rebetIcon.Length != 5)
            {
                return;
            }

            CommonTools.SetActive(rebetIcon[zone], show);
        }

        /// <summary>
        /// Every label is hidden first, so only the set chosen below stays visible. In the chance
        /// game, round-1 indices 1, 2 and 4 (or the same round-2 indices) are shown. chanceGamePB 1
        /// shows chancePlayer195 or chancePlayer190 together with chanceBanker0, and 2 mirrors
        /// that; any other value shows no chance label. Outside the chance game, both branches
        /// reach the same state: round-1 labels equal firstRound, and round-2 labels equal its
        /// opposite.
        /// </summary>
        private void ChangeRound(bool firstRound)
        {
            for (int i = 0; i < countRound1; i++)
            {
                CommonTools.SetActive(listMultiplyRound1[i], false);
            }

            for (int i = 0; i < countRound2; i++)
            {
                CommonTools.SetActive(listMultiplyRound2[i], false);
            }

            CommonTools.SetActive(chancePlayer0, false);
            CommonTools.SetActive(chancePlayer195, false);
            CommonTools.SetActive(chancePlayer190, false);

            CommonTools.SetActive(chanceBanker0, false);
            CommonTools.SetActive(chanceBanker195, false);
            CommonTools.SetActive(chanceBanker190, false);


            if (BaccaratDataPool.Instance.isChanceGamePlaying)
            {
                // Indices 0 and 3 are already hidden by the loop above; this keeps them off
                // explicitly in the chance layout.
                CommonTools.SetActive(listMultiplyRound1[0], false);
                CommonTools.SetActive(listMultiplyRound1[3], false);

                if (firstRound)
                {
                    CommonTools.SetActive(listMultiplyRound1[1], true);
                    CommonTools.SetActive(listMultiplyRound1[2], true);
                    CommonTools.SetActive(listMultiplyRound1[4], true);

                    if (BaccaratDataPool.Instance.chanceGamePB == 1)
                    {
                        CommonTools.SetActive(chancePlayer195, true);
                        CommonTools.SetActive(chanceBanker0, true);
                    }
                    else if (BaccaratDataPool.Instance.chanceGamePB == 2)
                    {
                        CommonTools.SetActive(chancePlayer0, true);
                        CommonTools.SetActive(chanceBanker195, true);
                    }
                }
                else
                {
                    CommonTools.SetActive(listMultiplyRound2[1], true);
                    CommonTools.SetActive(listMultiplyRound2[2], true);
                    CommonTools.SetActive(listMultiplyRound2[4], true);

                    if (BaccaratDataPool.Instance.chanceGamePB == 1)
                    {
                        CommonTools.SetActive(chancePlayer190, true);
                        CommonTools.SetActive(chanceBanker0, true);
                    }
                    else if (BaccaratDataPool.Instance.chanceGamePB == 2)
                    {
                        CommonTools.SetActive(chancePlayer0, true);
                        CommonTools.SetActive(chanceBanker190, true);
                    }
                }
            }
            else
            {
                if (firstRound)
                {
                    for (int i = 0; i < countRound1; i++)
                    {
                        CommonTools.SetActive(listMultiplyRound1[i], firstRound);
                    }

                    for (int i = 0; i < countRound2; i++)
                    {
                        CommonTools.SetActive(listMultiplyRound2[i], !firstRound);
                    }
                }
                else
                {
                    for (int i = 0; i < countRound2; i++)
                    {
                        CommonTools.SetActive(listMultiplyRound2[i], !firstRound);
                    }

                    for (int i = 0; i < countRound1; i++)
                    {
                        CommonTools.SetActive(listMultiplyRound1[i], firstRound);
                    }
                }
            }
        }

        /// <summary>
        /// Only the light effects are cleared; multiplier labels keep their layout until the next
        /// state or round message.
        /// </summary>
        void OnRcvResultNtf(object param)
        {
            CommonTools.SetActive(chancePlayerLightEffect, false);
            CommonTools.SetActive(chanceBankerLightEffect, false);
        }
}
