// Stand-in for the app store's in-app purchases: nothing is ever paid and a restore finds nothing; the callbacks are never called.
using System;

namespace JaltaBex.Platform
{
	public class JaltaBexIAPManager
	{
		public static readonly JaltaBexIAPManager current = new JaltaBexIAPManager();

		public void initWithProductArray(bool test, string[] ids) {
			JaltaBexConsole.writeLine("JaltaBexIAPManager.initWithProductArray", test, string.Join(",", ids));
		}

		public void purchaseProduct(string id, Action<string, string> callback) {
			JaltaBexConsole.writeLine("JaltaBexIAPManager.purchaseProduct", id, "(no store here: not paid)");
		}

		public void restoreTransactions(Action<string, string> callback) {
			JaltaBexConsole.writeLine("JaltaBexIAPManager.restoreTransactions", "(no store here: nothing found)");
		}
	}
}
