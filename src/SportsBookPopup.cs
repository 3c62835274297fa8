using UnityEngine;

public class SportsBookPopup : MonoBehaviour {
	/// <summary>
	/// Returns true when the popup was active and took the escape press, so callers can stop
	/// passing it on.
	/// </summary>
	public virtual bool OnKeyUpEscape () {
        if (gameObject.activeInHierarchy) {
            OnClickClose();
            return true;
        }
        return false;
	}

    public virtual void OnClickClose()
    {

    }

    /// <summary>
    /// The sportsbook screen this popup sits in.
    /// </summary>
    protected SportsBookUI ParentUI
    {
        get { return GetComponentInParent<SportsBookUI>(); }
    }

}
