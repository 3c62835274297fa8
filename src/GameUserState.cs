/// <summary>
/// State of a seated user (ExtendedProfile.Beta). USER_PLAYING is a bit: any state holding it counts
/// as playing.
/// </summary>
public enum GameUserState : int
{
	USER_SITLOCKUP = 0,
	USER_SITIN = 1,
	USER_PLAYING = 2,
}

/// <summary>
/// Exit registration of a seated user (ExtendedProfile.Gamma); 0 is none.
/// </summary>
public enum ExitRegistrationState : int
{
	NONE = 0,
	EXIT_REGISTERED = 1,
	OBSERVE_REGISTERED = 2,
}
