/// <summary>
/// The result of the Facebook fan page reward (given, already given or expired).
/// </summary>
public class PopupFBFanPageReward : PopupMessage
{
}
