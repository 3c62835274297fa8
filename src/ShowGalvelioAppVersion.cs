using UnityEngine;

public class ShowGalvelioAppVersion : MonoBehaviour {

	[SerializeField] UILabel currentGalvelioAppVersion = null;

	void Start () 
	{
		// currentGalvelioAppVersion must be assigned in the inspector, otherwise Start throws.
		currentGalvelioAppVersion.text = "ver " + GalvelioPlugin.GetAppVersion ();
	}
}
