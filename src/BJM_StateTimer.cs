/*
 * Shows a countdown for a table state. StartTimer reveals the slider from an elapsed offset and
 * starts the state-timer sound. StopTimer hides the slider and stops that sound, and each slider
 * change updates the numeric label.
 */
using UnityEngine;

public class BJM_StateTimer : MonoBehaviour
{
    [SerializeField]
    UITimeSlider timerSlider = null;

    [SerializeField]
    UILabel timeLabel = null;

    AudioSource timerSoundPlayer;

    float stateTime;

    private void Start()
    {
        CommonTools.SetActive(timerSlider, false);
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        StopTimer();
    }

    public void StartTimer(float stateTime)
    {
        // Passing the full duration as the remaining time means zero elapsed time.
        StartTimer(stateTime, stateTime);
    }

    public void StartTimer(float stateTime, float remainTime)
    {
        CommonTools.SetActive(gameObject, true);
        this.stateTime = stateTime;
        CommonTools.SetActive(timerSlider, true);
        if (timerSlider != null)
            timerSlider.ShowSlider(stateTime, stateTime - remainTime);
        // The sound source is created once and reused; a stopped source is resumed, so repeated
        // starts do not stack players.
        if (timerSoundPlayer == null)
            timerSoundPlayer = SoundSystem.Instance.PlaySound(BJM_Sound.StateTimer, 0, true);
        else if (!timerSoundPlayer.isPlaying)
            timerSoundPlayer.Play();
    }

    public void StopTimer()
    {
        CommonTools.SetActive(timerSlider, false);
        if (timerSoundPlayer != null)
            timerSoundPlayer.Stop();
    }

    private void OnTimeOut()
    {
        StopTimer();
    }

    private void OnSliderChange(float value)
    {
        if (timeLabel != null)
            timeLabel.text = ((int)(stateTime * value + 1)).ToString();
    }
}
