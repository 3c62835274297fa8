/// <summary>
/// Asks whether to sign in to the account that already exists (OnClickOK) or to keep the current
/// one (OnClickCancel).
/// </summary>
public class PopupAlreadySignedUp : PopupConfirm
{
}
