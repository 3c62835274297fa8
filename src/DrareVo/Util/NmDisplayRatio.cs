/*
 * Lists screen aspect ratios; Ratio_Invalid is -1, and the valid ratios run from 0 to 3.
 */
namespace DrareVo.Util
{
	public enum NmDisplayRatio
	{
		Ratio_Invalid = -1,
		Ratio_16_9,
		Ratio_5_3,
		Ratio_3_2,
		Ratio_4_3
	}
}
