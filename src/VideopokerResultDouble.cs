/*
 * Displays the outcome of the double-up round and hands the result back to the game. On Lost it
 * shows the loser effect, hides the money panel, plays the lost card animation, tells the main
 * game's pot to lose and returns 3. On High, Low or Swing it shows the winner effect and a
 * localized caption, puts the reward with a "+" prefix in the money label, plays the panel
 * animation plus a card animation for that rank, and returns 0. A restart click moves the game on
 * only while it is in the double-result state.
 */
using UnityEngine;
using App.Models;

public class VideopokerResultDouble : MonoBehaviour {
    public GameObject loserEffect;
    public GameObject winnerEffect;

    public Animation resultPanel;
    public Animation resultCard;
    public UILabel resultText;
    public UILabel resultMoney;

    public float Result(VideopokerLogic.RankDouble rank) {
        gameObject.SetActive(true);

        // Any rank other than Lost, High, Low or Swing falls through and only activates this
        // object.
        if (rank == VideopokerLogic.RankDouble.Lost) {
            resultText.text = "You lost";
            loserEffect.gameObject.SetActive(true);
            winnerEffect.gameObject.SetActive(false);

            // The money panel is hidden on a loss, so the reward label from an earlier win is not
            // shown.
            resultPanel.gameObject.SetActive(false);
            resultCard.Play("double_result_lost");

            Videopoker.Instance.MG.potScript.Lose();
            return 3.0f;
        } else {
            // The reward comes from the main game's rank, the double-up score and the bet, not
            // from which winning rank came up. The three branches below therefore show the same
            // amount.
            long reward = VideopokerLogic.Reward(Videopoker.Instance.MG.RankResult, Videopoker.Instance.DG.DoubleScore, Videopoker.Instance.MG.BettingMoney);
            string text = "+" + CommonTools.MoneyFormat(reward, CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit);

            if (rank == VideopokerLogic.RankDouble.High) {
                resultText.text = SettingSystem.Instance.Localize("Videopoker.DoubleGameHighWinner");
                resultMoney.text = text;

                loserEffect.gameObject.SetActive(false);
                winnerEffect.gameObject.SetActive(true);

                resultPanel.gameObject.SetActive(true);
                resultPanel.Play("double_result");
                resultCard.Play("double_result_high");
                return 0f;
            } else if (rank == VideopokerLogic.RankDouble.Low) {
                resultText.text = SettingSystem.Instance.Localize("Videopoker.DoubleGameLowWinner");
                resultMoney.text = text;

                loserEffect.gameObject.SetActive(false);
                winnerEffect.gameObject.SetActive(true);

                resultPanel.gameObject.SetActive(true);
                resultPanel.Play("double_result");
                resultCard.Play("double_result_low");
                return 0f;
            } else if (rank == VideopokerLogic.RankDouble.Swing) {
                resultText.text = SettingSystem.Instance.Localize("Videopoker.DoubleGameSwingWinner");
                resultMoney.text = text;

                loserEffect.gameObject.SetActive(false);
                winnerEffect.gameObject.SetActive(true);

                resultPanel.gameObject.SetActive(true);
                resultPanel.Play("double_result");
                resultCard.Play("double_result_swing");
                return 0f;
            }
        }
        return 0f;
    }

    void OnClickRestart() {
        // Clicks in any other state leave the game state unchanged, so a stray click cannot
        // restart the game early.
        if (Videopoker.Instance.State == VideopokerState.VPS_ResultDouble) {
            Videopoker.Instance.State = VideopokerState.VPS_Restart;
        }
    }
}
