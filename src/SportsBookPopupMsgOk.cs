using UnityEngine;

/// <summary>
/// A message of up to two lines with an OK button.
/// </summary>
public class SportsBookPopupMsgOk : SportsBookPopup
{
    [SerializeField]
    private UILabel Message00Label;
    [SerializeField]
    private UILabel Message01Label;

    public void SetMessages(string msg0, string msg1)
    {
        if (Message00Label != null)
            Message00Label.text = msg0;
        if (Message01Label != null)
            Message01Label.text = msg1;
    }

    public void OnClickOk()
    {
        OnClickClose();
    }

    public override void OnClickClose()
    {
        SportsBookUI ui = ParentUI;
        if (ui != null)
            ui.ShowPopupMsgOk(false);
    }
}
