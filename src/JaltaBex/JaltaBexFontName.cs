namespace JaltaBex
{
	public static class JaltaBexFontName
	{
		// Debian's fonts-comfortaa, linked into Content/ by the build.
		public const string COMFORTAA = "Comfortaa-Regular";
	}
}
