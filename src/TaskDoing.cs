/// <summary>
/// Flags for the sign-in and purchase tasks in progress, so that the lobby join can tell which
/// task brought the user in.
/// </summary>
public static class TaskDoing
{
	public static bool ChoosingMembership;
	public static bool RequestGuestRegistration;
	public static bool RequestTorbetiaRegistration;
	public static bool RequestTorbetiaLogin;
	public static bool TorbetiaLoginDone;
	public static bool FacebookLoginDone;
	public static bool ReloginFacebookQuittingGuest;
	public static bool ItemBuySuccess;

	/// <summary>
	/// Tracks which sign-in task ended in the lobby, then clears the sign-in flags.
	/// </summary>
	public static void OnJoinLobby()
	{
		string task = RequestGuestRegistration ? "RequestGuestRegistration"
			: RequestTorbetiaRegistration ? "RequestTorbetiaRegistration"
			: RequestTorbetiaLogin || TorbetiaLoginDone ? "TorbetiaLogin"
			: FacebookLoginDone || ReloginFacebookQuittingGuest ? "FacebookLogin"
			: "LoginByHistory";
		UserTracking.Instance.OneGroupEvent("JoinLobby", task);

		ChoosingMembership = false;
		RequestGuestRegistration = false;
		RequestTorbetiaRegistration = false;
		RequestTorbetiaLogin = false;
		TorbetiaLoginDone = false;
		FacebookLoginDone = false;
		ReloginFacebookQuittingGuest = false;
	}
}
