// Stand-in for the Android types that Game1.cs names (Xamarin.Android): the activity attribute, its enums, Bundle and View.
using System;

namespace Android.App
{
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		SingleInstance = 3
	}

	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 0x10,
		KeyboardHidden = 0x20,
		Orientation = 0x80,
		ScreenSize = 0x400
	}

	public enum ScreenOrientation
	{
		Landscape = 0
	}
}

namespace Android.OS
{
	/// <summary>
	/// Empty here, while Android's Bundle carries saved key-value state; AndroidHost passes null
	/// for it anyway.
	/// </summary>
	public class Bundle
	{
	}
}

namespace Android.Views
{
	public class View
	{
	}
}
