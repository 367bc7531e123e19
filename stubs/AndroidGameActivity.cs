// Stand-in for MonoGame's Android activity base (MonoGame.Framework.Android), which DesktopGL does not have.
namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity
	{
		protected virtual void OnCreate(Android.OS.Bundle bundle) {
		}
	}
}
