// Stand-in for the Android host: at launch Android creates the MainLauncher activity and calls its OnCreate; this does that and no more.
using System.Reflection;
using Microsoft.Xna.Framework;

namespace Android.App
{
	public static class AndroidHost
	{
		static void Main() {
			AndroidGameActivity activity = new MyChickenFarm.Activity1();
			MethodInfo onCreate = typeof(AndroidGameActivity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic);
			onCreate.Invoke(activity, BindingFlags.DoNotWrapExceptions, null, new object[] { null }, null);
		}
	}
}
