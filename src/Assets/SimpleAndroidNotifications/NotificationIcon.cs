/*
 * Six notification icon choices, numbered zero to five in declared order.
 */
namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Bell,
		Clock,
		Event,
		Heart,
		Message,
		Star,
	}
}
