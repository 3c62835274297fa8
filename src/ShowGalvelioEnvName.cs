/*
 * Declares one inspector-assigned UILabel field and no behavior.
 */
using UnityEngine;

public class ShowGalvelioEnvName : MonoBehaviour {

	[SerializeField] UILabel currentGalvelioEnvirementName = null;


}
