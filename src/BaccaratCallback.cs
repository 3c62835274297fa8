/*
 * Singleton holding the one NmCallback hub on which game components register named handlers.
 */
using UnityEngine;
using DrareVo.Common;

/// <summary>
/// Baccarat callback.
/// </summary>
public sealed class BaccaratCallback : ZalbeZaMono<BaccaratCallback>
{
	NmCallback callback = new NmCallback();

	public NmCallback Callback { get { return callback; } }
}
