// Stand-in for the phone's share sheet and screenshot saving: requests are only logged.
namespace JaltaBex.Platform
{
	public class JaltaBexShareManager
	{
		private static JaltaBexShareManager instance = new JaltaBexShareManager();

		public static JaltaBexShareManager getInstance() {
			return instance;
		}

		public void showScreenShotShareUI(string content) {
			JaltaBexConsole.writeLine("JaltaBexShareManager.showScreenShotShareUI", content);
		}

		public void captrueScreenShot() {
			JaltaBexConsole.writeLine("JaltaBexShareManager.captrueScreenShot");
		}

		public void saveCaptrueScreenShot() {
			JaltaBexConsole.writeLine("JaltaBexShareManager.saveCaptrueScreenShot");
		}

		public void shareCaptrueScreenShot() {
			JaltaBexConsole.writeLine("JaltaBexShareManager.shareCaptrueScreenShot");
		}
	}
}
