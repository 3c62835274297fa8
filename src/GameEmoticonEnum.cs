/*
 * Exposes each GameDefine.Emoticon value as a serialized field. Greeting has no initializer, but
 * its default of 0 equals Emoticon.Greeting.
 */
using UnityEngine;

public class GameEmoticonEnum : MonoBehaviour
{
	public GameDefine.Emoticon Greeting;
	public GameDefine.Emoticon Happy	= GameDefine.Emoticon.Happy;
	public GameDefine.Emoticon Sad		= GameDefine.Emoticon.Sad;
	public GameDefine.Emoticon Warning	= GameDefine.Emoticon.Warning;
	public GameDefine.Emoticon Angry	= GameDefine.Emoticon.Angry;
	public GameDefine.Emoticon Embarrassed	= GameDefine.Emoticon.Embarrassed;
	public GameDefine.Emoticon Boring	= GameDefine.Emoticon.Boring;
}
