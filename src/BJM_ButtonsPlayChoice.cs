/*
 * Drives the double, split, stand and hit buttons and an automatic chooser. UpdateStatus enables
 * buttons from a FeatureFlags value and from whether the local player is acting. OnClickChoice
 * forwards a pick to BJM_Main and then disables every button. The AutoChoice coroutine waits a
 * random 1 to 3 seconds and then picks through the same OnClickChoice path. Awake and ResetNewGame
 * both start with all buttons off, so nothing is clickable until UpdateStatus runs.
 */
using UnityEngine;
using System.Collections;
using App.Models;

public class BJM_ButtonsPlayChoice : BJM_Buttons
{
    [SerializeField]
    private GameObject doubleButton;
    [SerializeField]
    private GameObject splitButton;
    [SerializeField]
    private GameObject standButton;
    [SerializeField]
    private GameObject hitButton;

    public BlackjackChoice BJM_CHOICE_HIT = BlackjackChoice.BJM_CHOICE_HIT;
    public BlackjackChoice BJM_CHOICE_STAND = BlackjackChoice.BJM_CHOICE_STAND;
    public BlackjackChoice BJM_CHOICE_SPLIT = BlackjackChoice.BJM_CHOICE_SPLIT;
    public BlackjackChoice BJM_CHOICE_DOUBLEDOWN = BlackjackChoice.BJM_CHOICE_DOUBLEDOWN;

    private void Awake()
    {
        ResetNewGame();
    }

    public void ResetNewGame()
    {
        DisableAll();
    }

    public void DisableAll()
    {
        CommonTools.SetButtonEnable(doubleButton, false);
        CommonTools.SetButtonEnable(splitButton, false);
        CommonTools.SetButtonEnable(standButton, false);
        CommonTools.SetButtonEnable(hitButton, false);
    }

    /// <summary>
    /// Every button needs Delta to be false and GameDefine.IsPlayerMe to be true; double also needs
    /// Eta and split also needs Zeta, while stand and hit need nothing more. A null status returns
    /// early and leaves the buttons as they were.
    /// </summary>
    public void UpdateStatus(FeatureFlags status)
    {
        // Null 체크 추가.
        if (status == null)
            return;

        CommonTools.SetButtonEnable(doubleButton, !status.Delta 
                                                    && status.Eta
                                                    && GameDefine.IsPlayerMe);
        CommonTools.SetButtonEnable(splitButton, !status.Delta 
                                                    && status.Zeta
											  		&& GameDefine.IsPlayerMe);
        CommonTools.SetButtonEnable(standButton, !status.Delta && GameDefine.IsPlayerMe);
        CommonTools.SetButtonEnable(hitButton, !status.Delta && GameDefine.IsPlayerMe);
    }

    /// <summary>
    /// 버튼 클릭 이벤트
    /// </summary>
    public void OnClickChoice(BlackjackChoice choice)
    {
        BJM_Main main = GameModule.GameMain as BJM_Main;
        // When the current game main is not a BJM_Main, no choice is sent and the buttons keep
        // their current state.
        if(main == null)
            return;

        main.OnClickChoice(choice);

        DisableAll();

        // StopCoroutine by name only halts runs that were started with the string overload of
        // StartCoroutine.
        StopCoroutine("AutoChoice");
    }

    public IEnumerator AutoChoice(BJM_Hand hand)
    {
        yield return JOB.Manager.Instance.WaitForSeconds(Random.Range(1.0f, 3.0f));

        // A pick is made only when AutoPlay is on and the hand's place is occupied by the local
        // player; otherwise the coroutine ends without choosing.
        if (BJM_Define.AutoPlay) 
        {
            if (hand != null) {
    		    if (hand.place != null) {
    				if (hand.place.Occupant != null) {
    			        if (hand.place.Occupant.IsMe()) {
                            FeatureFlags status = hand.Status;
                            bool choiceSelected = false;
                            int bestHandValue = 0;
                            
                            if (status.Codes.Count > 0) {
                                // A single code is used as is; with two or more, the second is
                                // used, e.g. Codes {7, 17} gives 17. An empty list leaves 0.
                                bestHandValue = status.Codes.Count == 1 ? status.Codes[0] : status.Codes[1];
                            }
                            
                            if (status.Zeta) {
                                // Integer Random.Range excludes its upper bound, so a roll of 0 to
                                // 4 gives a 3 in 5 chance of splitting.
                                if (Random.Range(0, 5) < 3) {
                                    // Split most of the time when possible
                                    OnClickChoice(BlackjackChoice.BJM_CHOICE_SPLIT);
                                    choiceSelected = true;
                                }
                            }
                            if (!choiceSelected) {
                                // E.g. a value of 10 with Eta set always doubles whenever no split
                                // was taken.
                                if (status.Eta && bestHandValue > 8 && bestHandValue < 13) {
                                    // Double down with a few hand values
                                    OnClickChoice(BlackjackChoice.BJM_CHOICE_DOUBLEDOWN);
                                    choiceSelected = true;
                                } 
                            }
                            // Hit odds by value: up to 11 always, 12 to 16 one in two, 17 to 18
                            // one in ten, 19 one in a hundred, 20 or more never, e.g. 15 hits only
                            // on a roll of 0 from Random.Range(0, 2).
                            if (!choiceSelected) {
                                //Hit choices
                                if (bestHandValue <= 11) {
                                    choiceSelected = true;
                                } else {
                                    if (bestHandValue > 11 && bestHandValue <= 16) {
                                        if (Random.Range(0, 2) == 0) {
                                            choiceSelected = true;
                                        }
                                    }
                                    if (bestHandValue > 16 && bestHandValue <= 18) {
                                        if (Random.Range(0, 10) == 0) {
                                            choiceSelected = true;
                                        }
                                    }
                                    if (bestHandValue > 18 && bestHandValue <= 19) {
                                        if (Random.Range(0, 100) == 0) {
                                            choiceSelected = true;
                                        }
                                    }
                                }
                                if (choiceSelected) {
                                    OnClickChoice(BlackjackChoice.BJM_CHOICE_HIT);
                                }
                            }
                            // Any run that reaches this point without a pick stands, so every run
                            // that passes the checks above makes exactly one choice.
                            if (!choiceSelected) {
                                // Stand if nothing else
                                OnClickChoice(BlackjackChoice.BJM_CHOICE_STAND);	
                            }
                   		}
               		}
          		}
          	}
        	
        }
    }
}
