/*
 * Says when to disable after playing; -1 and 1 match Direction's Reverse and Forward values.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
