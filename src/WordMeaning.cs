/*
 * Serializable dictionary entry: a word and its meanings, grouped as string lists under each part
 * of speech.
 */
using System.Collections.Generic;

[System.Serializable]
public class PartOfSpeechMeaning
{
    public string PartOfSpeech;

    public List<string> MeaningList;
}
    [System.Serializable]
public class WordMeaning
    {
    public string Word;
    public List<PartOfSpeechMeaning> PartOfSpeechMeanings;
}
