using System.Globalization;

namespace JaltaBex
{
	public static class JaltaBexUtils
	{
		public static string toIntStr (int v, int digits)
		{
			return v.ToString ().PadLeft (digits, '0');
		}

		public static string toFloatStr (float v, int dec)
		{
			return v.ToString ("F" + dec, CultureInfo.InvariantCulture);
		}

		// The English name of an image; the art is English already.
		public static string toEnglishStr (string name)
		{
			return name;
		}
	}
}
