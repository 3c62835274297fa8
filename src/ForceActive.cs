/*
 * On Awake, when useForce is set, sets every non-null entry of forceEnableObjects active or
 * inactive to match value. SettinForce is public, so the same override can be applied again later.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceActive : MonoBehaviour
{
	[SerializeField]
	private bool useForce;
	[SerializeField]
	private bool value;
	[SerializeField]
	private GameObject[] forceEnableObjects;
	
	#region Unity Methods
	private void Awake()
	{
		SettinForce();
	}
	#endregion
	
	#region Public Methods
	public void SettinForce()
	{
		if(useForce == true) 
		{
			if (forceEnableObjects != null) 
			{
				// The array is copied into a temporary list, which is cleared after the loop.
				List<GameObject> forceList = new List<GameObject>();
				forceList.AddRange(forceEnableObjects);
				
				for (int i = 0; i < forceList.Count; ++i) 
				{
					if (forceList[i] != null)
						CommonTools.SetActive(forceList[i], value);
				}
				
				forceList.Clear();
				forceList = null;
			}
		}
	}
	#endregion

}
