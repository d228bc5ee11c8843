namespace Language
{
    /// <summary>
    /// A language the texts can be shown in; LanguageService.LanguageTypeToLanguageInfo makes it.
    /// </summary>
    public class LanguageInfo
    {
        public readonly LanguageType Type;

        public LanguageInfo(LanguageType type)
        {
            Type = type;
        }
    }
}
