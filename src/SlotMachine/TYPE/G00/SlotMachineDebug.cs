/*
 * Shows debug text on screen. Awake hides the input field and enter button. Log shows a message
 * that is cleared after three seconds, and each call runs its own coroutine.
 */
using UnityEngine;
using System.Collections;

namespace SlotMachine.TYPE.G00
{
  public class SlotMachineDebug : MonoBehaviour
  {
#region Serialize Fields
    [SerializeField] protected UILabel message;
    [SerializeField] protected UIInput input;
    [SerializeField] protected UIButton enter;
#endregion

    SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

    public void Reset()
    {
      if (input != null)
        input.gameObject.SetActive(false);
      if (enter != null)
        enter.gameObject.SetActive(false);
    }

    protected void Awake()
    {
      Reset();
    }

    public void Log(string msg)
    {
      StartCoroutine(ShowDebugMsg(msg));
    }

    protected IEnumerator ShowDebugMsg(string msg)
    {
      if (message != null)
      {
        message.gameObject.SetActive(true);
        message.text = msg;
        // The label stays active after the wait; only its text is cleared.
        yield return new WaitForSeconds(3.0f);
        message.text = string.Empty;
      }
    }
  }
}
