/// <summary>Constants shared by the client's screens.</summary>
public static class CommonDefine
{
	/// <summary>Words that CommonTools.ForbiddenCheck rejects in a text.</summary>
	public static readonly string[] forbidden = new string[0];

	/// <summary>Seconds the loading overlay waits for a server answer before it gives up.</summary>
	public const float ServerAnswerTimeOut = 10f;
}
