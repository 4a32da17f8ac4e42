// Stand-in for WUL.Localization.ML, the language-pack lookup of the WUL control library, which can't
// be had here. No language packs ship, so every text is its default.
namespace WUL.Localization
{
    public static class ML
    {
        /// <summary>
        /// The text of the current language pack for the id; with no packs, the default text.
        /// </summary>
        public static string GetText(string textId, string defText)
        {
            return defText;
        }
    }
}
