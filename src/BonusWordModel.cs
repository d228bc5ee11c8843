/*
 * Keeps the set of bonus words already found for the current language, backed by one text file per
 * language under persistentDataPath. AddBonusWord stages new words in upper case. Save merges the
 * staged words into the found set and rewrites the whole file, one word per line. IsBonusWordFound
 * checks only the merged set, so a word added but not yet saved is not reported as found.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Model;
using valnoVex;

public class BonusWordModel : Singleton<BonusWordModel>
{
    private HashSet<string> bonusWordFound;
    private HashSet<string> bonusWordToAddSet = new HashSet<string>();
    /// <summary>
    /// Set only when AddBonusWord stages a word not already staged; Save does nothing while it is
    /// false.
    /// </summary>
    private bool _hasChanged;
    /// <summary>
    /// The language whose file bonusWordFound was read from, and where Save writes it.
    /// </summary>
    private LanguageType _languageType;

    protected override void init()
    {
        base.init();
        LoadBonusWordFound();
        // Saves pending words to their own language's file and reloads the found set when the
        // language changes, so lookups always match the current language file.
        LanguageDialog.OnLanguageChangeHandler += HandlerLanguageChanged;
    }

    private void LoadBonusWordFound()
    {
        _languageType = GameDataManager.getInstance().languageType;
        bonusWordFound = ReadBonusWordsFound(_languageType);
        _hasChanged = false;
    }

    public HashSet<string> ReadBonusWordsFound(LanguageType languageType)
    {
        string path = SavePath(languageType);
        if (File.Exists(path))
        {
            return new HashSet<string>(File.ReadAllLines(path));
        }
        return new HashSet<string>();
    }

    private static string SavePath(LanguageType languageType)
    {
        return Application.persistentDataPath + "/" + string.Format("{0}_bonusWordFound", languageType.GetName());
    }

    public void AddBonusWord(string bonusWord)
    {
        Debug.Log("AddBonusWord");
        if (string.IsNullOrEmpty(bonusWord))
        {
            return;
        }
        // Staged words are upper-cased, and HashSet lookups are case-sensitive, so
        // IsBonusWordFound("cat") will not match a stored "CAT".
        var added = bonusWordToAddSet.Add(bonusWord.ToUpper());
        Debug.Log("AddBonusWord" + added);
        if (added && !_hasChanged)
        {
            _hasChanged = true;
        }
    }

    public bool IsBonusWordFound(string bonusWord)
    {
        return bonusWordFound.Contains(bonusWord);
    }

    private void HandlerLanguageChanged(object sender, System.EventArgs args)
    {
        Debug.Log("HandlerLanguageChanged");
        Save();
        LoadBonusWordFound();
    }

    public void Save()
    {
        if (!_hasChanged)
        {
            return;
        }
        foreach (var str in bonusWordToAddSet)
        {
            bonusWordFound.Add(str);
        }
        bonusWordToAddSet.Clear();
        var savePath = SavePath(_languageType);
        // Overwrites the file with the full set; line order follows the HashSet's enumeration and
        // is not preserved.
        File.WriteAllLines(savePath, bonusWordFound.ToArray());
        _hasChanged = false;
    }
}
