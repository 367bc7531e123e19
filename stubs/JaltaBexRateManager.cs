// Stand-in for the app store's rating prompt: play counts and rate requests are only logged.
namespace JaltaBex.Platform
{
	public class JaltaBexRateManager
	{
		private static JaltaBexRateManager instance = new JaltaBexRateManager();

		public static JaltaBexRateManager getInstance() {
			return instance;
		}

		public void addPlayCount() {
			JaltaBexConsole.writeLine("JaltaBexRateManager.addPlayCount");
		}

		public void showRateAlert() {
			JaltaBexConsole.writeLine("JaltaBexRateManager.showRateAlert");
		}
	}
}
