using System.IO;
using Newtonsoft.Json;

namespace JaltaBex.Core
{
	public static class JaltaBexJSON
	{
		// Content/<file> read into T (public fields are filled); a missing file gives null.
		public static T getTObjectFromFile<T> (string file)
		{
			string path = Path.Combine (JaltaBexGame.contentRoot, file);
			return File.Exists (path) ? JsonConvert.DeserializeObject<T> (File.ReadAllText (path)) : default (T);
		}
	}
}
