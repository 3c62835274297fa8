/*
 * Shows advice bubbles for one seat. Each AddAdvice run spawns a bubble for a zone, waits
 * aliveDuration seconds, and then destroys the oldest bubble in the list, so bubbles leave in the
 * order they arrived.
 */
using System.Collections;
using System.Collections.Generic;
using App.Models;
using JOB;
using UnityEngine;

public class BaccaratAdvicePlayer : MonoBehaviour
{
	[SerializeField]
	private GameObject[] bubbleAdvice;
	
	[SerializeField]
	private float aliveDuration = 3.0f;
	
	private List<GameObject> bubbleList = new List<GameObject>();
	
	private void Start()
	{
	
	}
	
	public IEnumerator AddAdvice(BonusKind zone)
	{
		if(this.bubbleAdvice == null)
			yield break;
		
		// The prefab array must hold exactly five entries, indexed by the BonusKind value cast to
		// int.
		if(this.bubbleAdvice.Length != 5)
			yield break;
		
		if(this.bubbleAdvice[(int)zone] == null)
			yield break;
		
		GameObject bubble = (GameObject)GameObject.Instantiate(this.bubbleAdvice[(int)zone]);
		bubble.transform.parent = this.transform;
		bubble.transform.localPosition = this.bubbleAdvice[(int)zone].transform.localPosition;
		
		CommonTools.SetActive(bubble, false);
		CommonTools.SetActive(bubble, true);
		
		this.bubbleList.Add(bubble);
		// After the wait this removes the oldest bubble, not necessarily this one; if ClearAdvice
		// emptied the list meanwhile, nothing is removed.
		yield return Manager.Instance.WaitForSeconds(aliveDuration);
		DestroyBubbleAtFirst();
	}
	
	private void DestroyBubbleAtFirst()
	{
		if(this.bubbleList.Count > 0)
		{
			GameObject bubble = this.bubbleList[0];
			this.bubbleList.RemoveAt(0);
			GameObject.Destroy(bubble);
		}
	}
	
	//반드시 나가는 순서대로 지워준다. (먼저 나간 순서대로 지운다.)
	//윈로스창과 거의 같이 나가므로 순서대로 지워지지 않으면 안움직인다.
	public void ClearAdvice()
	{
		while(this.bubbleList.Count > 0)
		{
			DestroyBubbleAtFirst();
		}
	}
}
