/*
 * Relays an OnInputChanged message to eventReceiver under the method name held in eventMessage;
 * DontRequireReceiver means a receiver without that method raises no error.
 */
using UnityEngine;

public class OnInputChangedDelegate : MonoBehaviour {
	public GameObject eventReceiver;
	public string eventMessage = "OnInputChanged";

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnInputChanged(object data)
    {
        if (eventReceiver != null)
        {
            eventReceiver.SendMessage(eventMessage, data, SendMessageOptions.DontRequireReceiver);
        }
    }
}
