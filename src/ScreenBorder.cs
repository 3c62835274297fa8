/*
 * On Start, loads a prefab from Resources/Prefabs, instantiates it and places it under the camera
 * that renders its layer, at unit scale and the serialized offset.
 */
using UnityEngine;

/// <summary>
/// 가장 앞에서 보여지는 검은화면의 경계선.
/// </summary>
public class ScreenBorder : MonoBehaviour
{
	[SerializeField] string prefabName = "ScreenBorder";
	[SerializeField] Vector3 pos = new Vector3(0, 0, -1500f);
	
	void Start () 
	{
		Create (prefabName);
	}

	public void Create(string prefab)
	{
		Object rs = Resources.Load("Prefabs/" + prefab);
		if (rs == null)
			return;

		GameObject go = Instantiate(rs) as GameObject;
		
		if (go == null)
		{
			return;
		}

		// Attach to the camera
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		
		if (cam == null)
		{
			// Without a camera for the prefab's layer, the instance is destroyed rather than left
			// unparented.
			Destroy(go);
			return;
		}
		
		// The instance is left at the root if it is itself the camera's root object.
		go.transform.parent = ((NGUITools.GetRoot(cam.gameObject) == go) ? null : cam.gameObject.transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = pos;
	}
}
