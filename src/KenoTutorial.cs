/*
 * Names three tutorial steps and holds the serialized tutorial objects.
 */
using UnityEngine;

public class KenoTutorial : MonoBehaviour {
    public enum Step
    {
        CardShape,
        CardNumber,
        BuyTicket,
        Max
    }

    public GameObject[] tutorial = null;

    void Awake() {
    }

    public void Show(Step step) {
    }

    public void Hide() {
    }
}
