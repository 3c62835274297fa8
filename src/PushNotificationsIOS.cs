/*
 * Declares an iOS-named singleton component whose only member, Start, is empty.
 */
using UnityEngine;
using DrareVo.Common;

public class PushNotificationsIOS : ZalbeZaMono<PushNotificationsIOS> {

	void Start () {
	}
}
