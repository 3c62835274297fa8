/// <summary>
/// Plain holder of a league's id and name with its category and game names.
/// </summary>
public class LeagueItemData
{
	public string LeagueId{ get; set; }
	public string LeagueName{ get; set; }
	public string CategoryName{ get; set; }
	public string GameName{ get; set; }
}
