/*
 * Shows an avatar image and, on click, opens a profile popup for the stored usn, ignoring clicks
 * while usn is zero or negative.
 */
using UnityEngine;

public class BroadcastAvatar : MonoBehaviour
{
	[SerializeField]
	UserAvatar avatar = null;
	
	int 	usn = 0 ;

	public void SetItem(string image, int usn)
	{
		if ( avatar != null )
		{
			avatar.SetAvatar( image );
		}
		
		this.usn = usn;
	}
	
	public void OnClick()
	{
		if ( usn <= 0 )
			return;
			
		PopupProfile popup = PopupTools.CreateProfilePopup( PopupTools.Layer.NORMAL, usn );
	}
}
