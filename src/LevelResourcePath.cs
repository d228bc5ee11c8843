/*
 * Builds resource paths for level, bonus word, special word and chapter data from the current
 * language and two test-user values, read afresh on every get. For US, a 2 in either test value
 * selects the test_ files; otherwise a 3 in either selects the new_ files. Every other case,
 * including any non-US language, uses the language-named file. ChapterPath ignores the test
 * values.
 */
using Model;

public class LevelResourcePath
{
    public static string BonusWordPath
    {
        get
        {
            int testUserType = GameDataManager.getInstance().GetWordScapeTestUserType();
            int newTestUserType = GameDataManager.getInstance().GetNewLevelTestUserType();
            LanguageType currentType = GameDataManager.getInstance().languageType;
            // 2 is checked before 3, so with testUserType 3 and newTestUserType 2 in US this
            // returns the test_ path. With testUserType 2 in a non-US language, both blocks fall
            // through to the language path.
            if (testUserType == 2 || newTestUserType == 2)
            {
                if (currentType == LanguageType.US)
                {
                    return "wordScape/levels/test_bonus_words";
                }
            }
            if (testUserType == 3 || newTestUserType == 3)
            {
                if (currentType == LanguageType.US)
                {
                    return "wordScape/levels/new_bonus_words";
                }
            }
            // A language whose GetName yields X gives wordScape/levels/X_bonus_words, a path with
            // no file extension.
            return string.Format("wordScape/levels/{0}_bonus_words", GameDataManager.getInstance().languageType.GetName());
        }
    }

    public static string SpecialWordPath
    {
        get
        {
            int testUserType = GameDataManager.getInstance().GetWordScapeTestUserType();
            int newTestUserType = GameDataManager.getInstance().GetNewLevelTestUserType();
            LanguageType currentType = GameDataManager.getInstance().languageType;
            if (testUserType == 2 || newTestUserType == 2)
            {
                if (currentType == LanguageType.US)
                {
                    return "wordScape/levels/test_special_words";
                }
            }
            if (testUserType == 3 || newTestUserType == 3)
            {
                if (currentType == LanguageType.US)
                {
                    return "wordScape/levels/new_special_words";
                }
            }
            return string.Format("wordScape/levels/{0}_special_words", GameDataManager.getInstance().languageType.GetName());
        }
    }

    public static string LevelPath
    {
        get
        {
            int testUserType = GameDataManager.getInstance().GetWordScapeTestUserType();
            int newTestUserType = GameDataManager.getInstance().GetNewLevelTestUserType();
            LanguageType currentType = GameDataManager.getInstance().languageType;
            if (testUserType == 2 || newTestUserType == 2)
            {
                if (currentType == LanguageType.US)
                {
                    return "wordScape/levels/test_levels";
                }
            }
            if (testUserType == 3 || newTestUserType == 3)
            {
                if (currentType == LanguageType.US)
                {
                    return "wordScape/levels/new_levels";
                }
            }
            return string.Format("wordScape/levels/{0}_levels", GameDataManager.getInstance().languageType.GetName());
        }
    }

    /// <summary>
    /// Always language-based, so test users share the normal chapter file even when their levels
    /// come from test_ or new_ files.
    /// </summary>
    public static string ChapterPath
    {
        get { return string.Format("wordScape/levels/{0}_chapters", GameDataManager.getInstance().languageType.GetName()); }
    }
}
