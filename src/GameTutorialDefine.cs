/// <summary>
/// Step ids of GameTutorial.Show that are not a game's own. A game's first tutorial step uses its
/// SSN (500 and up), so these stay below.
/// </summary>
public class GameTutorialDefine
{
	public enum TutorialType
	{
		TUTORIALTYPE_TNMT = 1,		// the slot tournament overlay (TNMTGameMain.Startup)
	}
}
