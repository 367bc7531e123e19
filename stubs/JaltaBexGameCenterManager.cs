// Stand-in for the leaderboard service (Game Center / Play Games): scores and leaderboard requests are only logged.
namespace JaltaBex.Platform
{
	public class JaltaBexGameCenterManager
	{
		private static JaltaBexGameCenterManager instance = new JaltaBexGameCenterManager();

		public static JaltaBexGameCenterManager getInstance() {
			return instance;
		}

		public void submitScoreById(string id, int score) {
			JaltaBexConsole.writeLine("JaltaBexGameCenterManager.submitScoreById", id, score);
		}

		public void showLeadboard(string id) {
			JaltaBexConsole.writeLine("JaltaBexGameCenterManager.showLeadboard", id);
		}
	}
}
