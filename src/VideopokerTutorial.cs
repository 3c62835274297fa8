/*
 * Defines the tutorial steps from Betting to RetryDouble, followed by Max, and holds an array of
 * tutorial objects.
 */
using UnityEngine;

public class VideopokerTutorial : MonoBehaviour {
    public enum Step {
        Betting,
        Dealing,
        Locking,
        Drawing,
        TryDouble,
        ChoiceDouble,
        RetryDouble,
        Max
    }

    public GameObject[] tutorial;

    void Start() {
    }

    public void Show(Step step) {
    }

    public void Hide() {
    }
}
