using valnoVex;

/// <summary>
/// Swaps the pictures that carry words when the language changes. The only pictures that differ
/// by language (guli's letter and bonus sprites) are picked by language each time guli shows
/// them, so UpdateImage finds nothing on screen to swap.
/// </summary>
public class LanguageImageManager : Singleton<LanguageImageManager>
{
    public void UpdateImage()
    {
        Debugger.Log("images follow " + Model.GameDataManager.getInstance().languageType);
    }
}
