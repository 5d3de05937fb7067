// Stand-in for the ArabicSupport plug-in (ArabicFixer): returns the text unchanged, since no selectable language is Arabic; written for this project, not the real library.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string str) { return str; }

		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) { return str; }
	}
}
