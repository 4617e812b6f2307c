// Plain stand-ins for the studio framework's platform, ad, notification and diagnostics services.
// Nothing is shown or scheduled: the alarm prints what it would schedule or clear.
using System;

namespace PriveLio
{
	public enum AppSkuIdentifier { dimension }

	public static class Platform
	{
		public static void Init() { }
	}

	public static class AdManager
	{
		public static void Run(AppSkuIdentifier sku) { }
		public static void SkipInterstitial(float seconds) { }
	}

	public static class BannerAnchor
	{
		public static bool BannerActive { get; set; }
	}
}

namespace PriveLio.Context
{
	public static class Alarm
	{
		public static void Register(string key, string title, string text, DateTime time, bool repeat)
		{
			Console.WriteLine("Alarm.Register " + key + " at " + time.ToString("yyyy-MM-dd HH:mm") + ": " + title + " - " + text);
		}

		public static void AllUnregister() { Console.WriteLine("Alarm.AllUnregister"); }
	}
}

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Assert(bool condition)
		{
			if (!condition) Console.WriteLine("Error: assertion failed");
		}
	}
}
