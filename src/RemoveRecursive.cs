using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  target 오브젝트로 부터 하위 오부젝트를 찾아 게임오브젝트를 파괴한다.
/// </summary>
[ExecuteInEditMode]
public class RemoveRecursive : MonoBehaviour
{
	public bool updateNow;
	public string strTag = string.Empty;
	public Transform target;
	
	// Use this for initialization
	void Start () {

		if(target == null)
		{
			target = transform;
		}	
	}
	
	// Update is called once per frame
	void Update () {
		if(updateNow)
		{
			UpdateNow();
		}	
	}

	private void UpdateNow()
	{
		updateNow = false;
		
		Run();		
	}

	/// <summary>
	/// With no target assigned, the search starts at this object itself.
	/// </summary>
	public void Run()
	{
		if(target == null)
		{
			target = transform;
		}

		RemoveActiveRecursiveWithTag(target, strTag);
	}

	/// <summary>
	/// 현재 트랜스폼으로 부터 하위오브젝트 중 태그와 같은 오브젝트를 찾아 파괴한다.
	/// </summary>
	public void RemoveActiveRecursiveWithTag(Transform rootTransform, string value)
	{
		if(rootTransform == null)
			return;
			
		// An empty tag matches everything, so the whole root is destroyed.
		if(value.Length == 0 || rootTransform.CompareTag(value))
		{
			DestroyImmediate(rootTransform.gameObject); 
			return;
		}
		
		// 해당 트랜스폼의 하위 오브젝트를 리스트로 만든다.
		List<Transform> objects = new List<Transform>();
		// Children are copied into a list first, because destroying them during the walk would
		// shift childCount and the child indices.
		for (int i = 0; i < rootTransform.childCount; i++)
		{
			 objects.Add(rootTransform.GetChild(i));          
		}
		// 현재오브젝트 부터 하위오브젝트 들을 재귀함수로 호출하여 지운다.
		for(int i = 0; i < objects.Count; ++i)
		{
			RemoveActiveRecursiveWithTag(objects[i], value);
		}
	}
}
