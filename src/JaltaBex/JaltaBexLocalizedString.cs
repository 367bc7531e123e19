using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace JaltaBex
{
	public static class JaltaBexLocalizedString
	{
		internal static string language = "en";

		private static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>> ();

		// The text of key in the app language (Content/Strings/<code>.json); a key with no text comes back as itself.
		public static string getString (string key)
		{
			Dictionary<string, string> table;
			if (!tables.TryGetValue (language, out table)) {
				string path = Path.Combine (JaltaBexGame.contentRoot, "Strings", language + ".json");
				table = File.Exists (path) ? JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (path)) : new Dictionary<string, string> ();
				tables [language] = table;
			}
			string text;
			return key != null && table.TryGetValue (key, out text) ? text : key;
		}
	}
}
