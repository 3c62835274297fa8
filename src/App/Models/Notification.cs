/*
 * Wraps a packet with a kind from None to Critical, which is passed to NetMessage as a uint from 0
 * to 4.
 */
namespace App.Models
{
	public class Notification : NetMessage
	{
		public enum NotificationKind
		{
			None = 0,
			Info = 1,
			Warning = 2,
			Error = 3,
			Critical = 4,
		}
		
		public Notification()
		{
		}
		
		public Notification(Notification.NotificationKind a, IBinaryPacket b) : base((uint)a, b)
		{
		}
	}
}
