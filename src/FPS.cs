/*
 * An empty MonoBehaviour that defines nothing except an explicit parameterless constructor.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
	public FPS() {}
}
