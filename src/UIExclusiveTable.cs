using UnityEngine;

/// <summary>
/// Tracks one open item: opening another plays the previous item's tween forward once more, and
/// clicking the open item again just forgets it.
/// </summary>
public class UIExclusiveTable : MonoBehaviour {
	GameObject	lastItem;
	
	// Use this for initialization
	void	Start () {
	}
	
	// Update is called once per frame
	void	Update () {
	}

	void	OnClickItem( Object obj ) 
	{
		if( obj == lastItem )
		{
			lastItem = null;
			return;
		}

		if( lastItem != null )
		{
			UIButtonTween lastTween = lastItem.GetComponent<UIButtonTween>();
			if( lastTween != null )
			{
				lastTween.Play(true);
			}
		}

		lastItem = obj as GameObject;
	}
}
