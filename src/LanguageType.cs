/*
 * Serializable so Unity can store it; NONE is -1, US 0, DE 1.
 */
using UnityEngine;

[System.Serializable]
public enum LanguageType
{
    NONE = -1,
    US = 0,//美国英語
    DE,//德国德语
}
