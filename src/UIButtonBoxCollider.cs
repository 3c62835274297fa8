/*
 * Keeps a BoxCollider fitted to a button sprite's local scale and position every frame, in the
 * editor as well as in play mode. Awake fills in any missing reference from this object's
 * BoxCollider and the first child UISprite. Update sizes the box as the sprite's scale times
 * relativeSize. It then centres the box on the sprite, corrected for the sprite's pivot, and
 * shifts it by relativeCenter.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("GALVELIO/NGUI Extension/Button Box Collider")]
public class UIButtonBoxCollider : MonoBehaviour {

	[SerializeField]
	private 	BoxCollider 	boxCollider;
	[SerializeField]
	private 	UISprite 	buttonImage;
	[SerializeField]
	private 	Vector2 	relativeCenter	= Vector2.zero;
	[SerializeField]
	private 	Vector2 	relativeSize	= Vector2.one;

#region - [MonoBehaviour] 메서드 -
	private void Awake()
	{
		if(null == boxCollider)
		{
			boxCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		}

		if(null == buttonImage)
		{
			buttonImage = GetComponentInChildren<UISprite>();
		}
	}

	// Update is called once per frame
	private void Update () {
		if(null != buttonImage)
		{
			if(null != boxCollider)
			{
				Transform buttonImageTransform = buttonImage.cachedTransform;	//링크건 버튼 이미지.
				//box의 사이즈를 설정.(버튼 스크린 사이즈 * 원하는 비율)

				boxCollider.size = new Vector3(
					buttonImageTransform.localScale.x * this.relativeSize.x,
					buttonImageTransform.localScale.y * this.relativeSize.y,
					0);

				// The existing center is read so that its z value is kept.
				Vector3 center = boxCollider.center;
				center.x = buttonImageTransform.localPosition.x;

				if(UIWidget.Pivot.Left == buttonImage.pivot || 			//왼쪽
				   UIWidget.Pivot.TopLeft == buttonImage.pivot || 		//왼쪽 상단
				   UIWidget.Pivot.BottomLeft == buttonImage.pivot )		//왼쪽 하단
				{
					// With a left-edge pivot the position marks the left side, so half the width
					// is added to reach the middle. For example, position x 0 and scale x 100 give
					// a center x of 50.
					center.x += (buttonImageTransform.localScale.x/2);
				}
				else if(UIWidget.Pivot.Right == buttonImage.pivot || 	//오른쪽
				        UIWidget.Pivot.TopRight == buttonImage.pivot || //오른쪽 상단
				        UIWidget.Pivot.BottomRight == buttonImage.pivot)//오른쪽 하단
				{
					center.x -= (buttonImageTransform.localScale.x/2);
				}
				center.x += this.relativeCenter.x;
				
				center.y = buttonImageTransform.localPosition.y;
				
				if(UIWidget.Pivot.Bottom == buttonImage.pivot || 		//하단
				   UIWidget.Pivot.BottomLeft == buttonImage.pivot || 	//왼쪽 아래
				   UIWidget.Pivot.BottomRight == buttonImage.pivot )	//오른쪽 아래
				{
					// A bottom pivot puts the position at the lower edge, so half the height moves
					// the center up. A top pivot moves it down.
					center.y += (buttonImageTransform.localScale.y/2);
				}
				else if(UIWidget.Pivot.Top == buttonImage.pivot || 		//위
				        UIWidget.Pivot.TopLeft == buttonImage.pivot || 	//왼쪽 상단
				        UIWidget.Pivot.TopRight == buttonImage.pivot )	//오른쪽 상단
				{
					center.y -= (buttonImageTransform.localScale.y/2);
				}
				center.y += this.relativeCenter.y;
				
				boxCollider.center = center;
			}
		}
	}
#endregion
}
