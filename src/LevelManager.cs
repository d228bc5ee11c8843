/*
 * Loads the encrypted level list, bonus-word and special-word tables and the chapter layout from
 * Resources, then serves per-level copies and pack lookups. Init fills every table and
 * LanguageChanged reruns it. ReadLevel hands out a JSON deep copy so play state never touches the
 * loaded data. Packs get consecutive level ranges in chapter order, and the pack queries search
 * those ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Level 管理器
/// </summary>
public class LevelManager : valnoVex.SingletonMono<LevelManager>
{
    static string[] levelword;

    LevelData _levelData;
    public int maxLevel
    {
        get
        {
            switch (valnoVex.Singleton<Model.GameDataManager>.getInstance().languageType)
            {
                case LanguageType.US:
                    return 1955;
                case LanguageType.DE:
                    return 995;
                default:
                    return 1;
            }
        }
    }
    public static string moreW;
    LanguageType _languageType;
    Dictionary<string, string> _specialWordsDictionary = new Dictionary<string, string>();
    Dictionary<string, string> _extraWordsDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Levels above maxLevel are clamped to it; returns null if no level has that order.
    /// </summary>
    public LevelItem ReadLevel(int level)
    {
        if (level > maxLevel)
            level = maxLevel;
        LevelItem item = _levelData.LevelItems.Find(lev => lev.order == level);
        LevelItem clone = null;
        if (item != null)
        {
            // The JsonUtility round trip yields an independent copy whose NonSerialized fields
            // start at defaults.
            clone = DeepClone<LevelItem>(item);

            clone.finishedBonusWords = new List<string>();
            // Sets the static moreW to this level's extra-word entry, or to null when the level
            // has none.
            _extraWordsDictionary.TryGetValue(item.words, out moreW);
            clone.Language = valnoVex.Singleton<Model.GameDataManager>.getInstance().languageType;
        }
        return clone;
    }

    private static T DeepClone<T>(T obj)
    {
        string json = JsonUtility.ToJson(obj);
        return JsonUtility.FromJson<T>(json);
    }
    /// <summary>
    /// Bonus-word lines are "key-value" split on '-'; lines with no value after the dash are
    /// skipped. Every special-word line is expected to contain a dash. Pack data is rebuilt last.
    /// </summary>
    protected override void Init()
    {
        _levelData = LoadLevels();

		_extraWordsDictionary.Clear();
		_specialWordsDictionary.Clear();

        
		var safeDataManager = new Model.SafeDataManager();
		TextAsset extraWordText = Resources.Load(LevelResourcePath.BonusWordPath) as TextAsset;
		if (extraWordText != null)
		{
			var str = safeDataManager.Decrypt(extraWordText.text);
			var strs = str.Split(new char[] { '\r', '\n' },StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < strs.Length; i++)
			{
				var text = strs[i];
				var textSplits = text.Split(new char[] { '-' });
				if (textSplits.Length > 1 && !string.IsNullOrEmpty(textSplits[1]))
					_extraWordsDictionary[textSplits[0]] = textSplits[1];
			}
		}
		{
			TextAsset specialText = Resources.Load(LevelResourcePath.SpecialWordPath) as TextAsset;
			{
				var str = safeDataManager.Decrypt(specialText.text);
				var strs = str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (var item in strs)
				{
					var strSplits = item.Split(new char[] { '-' });
					_specialWordsDictionary[strSplits[0]] = strSplits[1];
				}
				LoadPackItems();
			}
			
		}
        
    }

	/// <summary>
	/// Keyed by the level's words string; TryGetValue leaves null, not the empty string, when no
	/// entry exists.
	/// </summary>
	public string GetSpecialWord(int level)
	{
		var str = string.Empty;
		_specialWordsDictionary.TryGetValue(ReadLevel(level).words, out str);
		return str;
	}

    /// <summary>
    /// Returns null when the asset is missing or empty.
    /// </summary>
    static LevelData LoadLevels()
    {
        var safeDataManager = new Model.SafeDataManager();

        TextAsset levelData = Resources.Load(LevelResourcePath.LevelPath) as TextAsset;

        if (levelData!=null && !string.IsNullOrEmpty(levelData.text))
        {

            string json = safeDataManager.Decrypt(levelData.text);
            return JsonUtility.FromJson<LevelData>(json);
        }
        return null;
    }
    /// <summary>
    /// 已经通过了的关卡列表
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<PackLevel> GetPlayedPackLevels(int level)
    {
        //这一关所在的pack
        var packLevel = _packLevels.Find(packlevel => level >= packlevel.startOrder &&
            level <= packlevel.startOrder + packlevel.levelCount - 1);
        if (packLevel == null)
            return _packLevels;
        return _packLevels.GetRange(0, _packLevels.IndexOf(packLevel) + 1);
    }
    /// <summary>
    /// 当前的关卡位于那一个pack
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetPackByLevel(int level)
    {
        // Returns the pack's index, or the pack count when the level lies beyond every range.
        var packLevel = _packLevels.Find(packlevel => level >= packlevel.startOrder &&
        level <= packlevel.startOrder + packlevel.levelCount - 1);
        if (packLevel == null)
            return _packLevels.Count;
        return packLevel.index;
    }
    /// <summary>
    /// Out-of-range pack numbers are clamped to the last pack.
    /// </summary>
    public int GetPackLevelCount(int pack,out int startCount)
    {
        if (pack >= _packLevels.Count)
            pack = _packLevels.Count - 1;
        var level = _packLevels[pack];


        startCount = level.startOrder;

        return level.levelCount;
    }
    List<PackItem> _packItems;
    void LoadPackItems()
    {
        var languageName = LanguageTypeExtensions.GetName(_languageType);
        var textAsset = Resources.Load<TextAsset>(LevelResourcePath.ChapterPath);
        var chapters = new List<Chapeter>();

        // JsonUtility cannot read a top-level JSON array, so each element is parsed separately.
        var rootNode = SimpleJSON.JSONNode.Parse(textAsset.text);
        var its = rootNode.AsArray.Childs;
        foreach (var it in its)
        {
            chapters.Add(JsonUtility.FromJson<Chapeter>(it.ToString()));
        }
        int levelSum = 0;
        _packItems = chapters.Select(chapeter =>
        {
            PackItem pack = new PackItem();
            pack.name = chapeter.ChapterName;

            pack.PackLevels = chapeter.Packages.Select(x =>
            {
                // levelSum carries the last order assigned, so packages of 20 and 30 levels get
                // start orders 1 and 21.
                var startCount = levelSum + 1;
                var endCount = startCount + x.Count - 1;

                var level = new PackLevel()
                {
                    name = x.Name,
                    startOrder = startCount,
                    levelCount = x.Count
                };
                levelSum = endCount;
                return level;
            }).ToList();

            return pack;
        }).ToList();

        _packLevels.Clear();
        for (int i = 0; i < _packItems.Count; i++)
        {
            var item = _packItems[i];

            for(int j = 0;j<item.PackLevels.Count;j++)
            {
                var pj = item.PackLevels[j];
                // index is the pack's position across all chapters, the value GetPackByLevel
                // returns.
                pj.index = _packLevels.Count;
                _packLevels.Add(pj);
            }
            
        }
    }

    internal List<PackItem> GetPackItems()
    {
        return _packItems;
    }

    /// <summary>
    /// Pages past the end return the last pack.
    /// </summary>
    public PackLevel GetPackLevel(int page)
    {
        if (page >= _packLevels.Count)
            return _packLevels[_packLevels.Count - 1];
        return _packLevels[page];
    }
    List<PackLevel> _packLevels = new List<PackLevel>();

    public void LanguageChanged()
    {
        Init();
    }
}
