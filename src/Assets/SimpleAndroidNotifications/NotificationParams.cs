/*
 * Carries the settings for one Android notification: id, delay, text, icons, and sound, vibration
 * and light flags that default to on.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public class NotificationParams
	{
		public int Id;

		public TimeSpan Delay;

		public string Title;

		public string Message;

		public string Ticker;

		public NotificationIcon SmallIcon;

		public Color SmallIconColor;

		public string LargeIcon;

		public bool Sound = true;

		public bool Vibrate = true;

		public bool Light = true;
	}
}
