using UnityEngine;

/// <summary>
/// Holds a reference to the sportsbook UI and has no behaviour of its own.
/// </summary>
public class SportsBookOver : MonoBehaviour {
    public GameObject sportsBookUI;

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
