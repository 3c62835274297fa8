/*
 * Counts a float number of seconds down in Update and shows the time left on a label. The label
 * shows whole hours while at least one hour remains and mm:ss below that. Setting TargetTime to
 * zero or less hides the object. When the count drops below zero, the object deactivates, which
 * stops Update. The named method is then sent to eventReceiver once, with this component as the
 * argument.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
    [SerializeField]
    private float targetTime;
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private GameObject eventReceiver;
    [SerializeField]
    private string callWhenFinished = string.Empty;

    public float TargetTime
    {
        get
        {
            return this.targetTime;
        }
        set
        {
            // Activation follows the sign, so callers hide the countdown by assigning 0.
            this.gameObject.SetActive((double)value > 0.0);
            this.targetTime = value;
        }
    }

    private void Awake()
    {
        this.label.text = string.Empty;
    }

    private void Update()
    {
        this.targetTime -= Time.deltaTime;
        if ((double)this.targetTime < 0.0)
        {
            this.gameObject.SetActive(false);
            // With no receiver the countdown just hides itself. DontRequireReceiver keeps a
            // missing method from logging an error.
            if (!(this.eventReceiver != (GameObject)null))
                return;
            this.eventReceiver.SendMessage(this.callWhenFinished, (object)this, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // Example: 5400 gives one hour, so the label shows "01H". 754.3 gives 12 minutes and
            // 34 seconds, so it shows "12:34".
            int num1 = Mathf.FloorToInt(this.targetTime / 3600f);
            int num2 = Mathf.FloorToInt(this.targetTime % 3600f / 60f);
            int num3 = Mathf.FloorToInt(this.targetTime) % 60;
            if (num1 > 0)
                this.label.text = num1.ToString("00") + "H";
            else
                this.label.text = num2.ToString("00") + ":" + num3.ToString("00");
        }
    }
}
