using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData
{
    public List<LevelItem> LevelItems = new List<LevelItem>();
    
    public void Add(LevelItem level)
    {
        LevelItems.Add(level);
    }
}

/// <summary>
/// Equality comparer for the enum keys so dictionaries compare by integer value.
/// </summary>
public class MyEnumComparer : IEqualityComparer<LanguageType>
{
    public bool Equals(LanguageType x, LanguageType y)
    {
        return  x == y;
    }

    // If Equals() returns true for a pair of objects 
    // then GetHashCode() must return the same value for these objects.

    public int GetHashCode(LanguageType x)
    {
        return (int) x;
    }
}

public static class LanguageTypeExtensions
{
    /// <summary>
    /// Only US and DE have codes; any other language gives an empty string.
    /// </summary>
    public static string GetName(this LanguageType languageType)
    {
        switch (languageType)
        {
            case LanguageType.US:
                return "us";
            case LanguageType.DE:
                return "de";
        }

        return string.Empty;
    }
}
