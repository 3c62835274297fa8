/*
 * Draws a strike-through over a UILabel by placing two labels made of dashes beside it, slightly
 * in front, each scaled to a third of the label's scale but no smaller than minLineSize. The
 * second line is shifted right by a quarter of its own width.
 */
using UnityEngine;

public class StrikeThrough : MonoBehaviour
{
	private const float minLineSize = 10f;
	[SerializeField] private int lineLength = 0;

	// Use this for initialization
	void Start ()
	{
		if(GetComponent<UILabel>())
		{
			 CreateStrikeThrough();
		}
	}

	private void CreateStrikeThrough()
	{
		UILabel label = GetComponent<UILabel>();

		for(int i=0; i<2; i++)  
		{
			GameObject go = new GameObject();
			Transform t = go.transform;
			go.name = "txt_StrikeThrough"+i;
			t.parent = transform.parent;
			// For example, a label scaled 24 gives lines scaled 10 after the minimum is applied.
			if(transform.localScale.x/3f >= minLineSize)
			{
				t.localScale = new Vector3(transform.localScale.x/3f, transform.localScale.y/3f, transform.localScale.z); 
			}
			else
			{
				t.localScale = new Vector3(minLineSize, minLineSize, transform.localScale.z); 
			}
			t.localPosition = new Vector3(transform.localPosition.x + (t.localScale.x/4f*i), transform.localPosition.y, transform.localPosition.z - 0.25f);
			
			UILabel script = go.AddComponent<UILabel>();
 			script.font = GetComponent<UILabel>().font;
			script.color = label.color;
 			script.depth = label.depth + 1;
			// With lineLength at zero, the count comes from the text; "Sale" gives (4+1)*3 = 15
			// dashes.
			for(int j=0; j<(float)((lineLength==0) ? (label.text.Length+1)*3 : lineLength); j++)
			{
				script.text += "-";
			}
		}  
	}
}
