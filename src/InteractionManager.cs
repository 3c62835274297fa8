/*
 * Exposes one NmCallback instance, created along with the manager, through the Callback property.
 */
using UnityEngine;
using DrareVo.Common;

public sealed class InteractionManager : ZalbeZaMono<InteractionManager>, INmCallback
{
	private NmCallback callback = new NmCallback();

	public NmCallback Callback
	{
		get { return callback; }
	}
}
