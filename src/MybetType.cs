/// <summary>
/// MybetItemData.MybetProgress: where a placed bet stands.
/// </summary>
public enum MybetType
{
	Cancel = -1,
	Inprogress = 0,
	Success = 1,
	Fail = 2,
	Pending = 3,
}

/// <summary>
/// The outcome a bet picks (BetCode): win_0, draw, win_1.
/// </summary>
public enum MybetPickType
{
	Home = 0,
	Draw = 1,
	Away = 2,
}
