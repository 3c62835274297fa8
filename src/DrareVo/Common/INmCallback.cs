/*
 * Declares an internal interface exposing a read-only NmCallback property from DrareVo.Util.
 */
using DrareVo.Util;
namespace DrareVo.Common
{
	internal interface INmCallback
	{
		NmCallback Callback
		{
			get;
		}
	}
}
