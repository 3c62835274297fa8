/*
 * A confirmation popup that hands its shared data table to the OK or close callback and then hides
 * itself. OnDisable empties that table, so callbacks should read it before they return.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameConfirmPopup : MonoBehaviour
{
	public Action<Hashtable>	onClickOk = null;
	public Action<Hashtable>	onClose = null;

	public Hashtable		data = new Hashtable();

	void OnDisable()
	{
		data.Clear ();
	}	

	public void	OnClickOk()
	{
		if (onClickOk != null)
		{
			onClickOk(data);
		}
		CommonTools.SetActive (this.gameObject, false);
	}

	public void OnClickClose()
	{
		if (onClose != null)
		{	
			onClose(data);
		}
		CommonTools.SetActive (this.gameObject, false);
	}

	/// <summary>
	/// Returns true only when the popup was showing and has been hidden. It does not call onClose.
	/// </summary>
	public bool	OnKeyUpEscape()
	{
		if (this.gameObject.activeSelf)
		{
			CommonTools.SetActive (gameObject, false);
			return true;
		}
		return false;
	}
}
