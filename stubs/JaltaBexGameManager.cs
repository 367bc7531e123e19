// Stand-in for the maker's "more games" service (a store page of the maker's other apps): requests are only logged.
namespace JaltaBex.Platform
{
	public class JaltaBexGameManager
	{
		public static JaltaBexGameManager current;

		public JaltaBexGameManager(string appId, bool debug, float rate) {
			JaltaBexConsole.writeLine("JaltaBexGameManager", appId, debug, rate);
		}

		public void showAllGames() {
			JaltaBexConsole.writeLine("JaltaBexGameManager.showAllGames");
		}
	}
}
