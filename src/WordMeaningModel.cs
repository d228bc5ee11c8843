/*
 * Serves word definitions for the current language and remembers which words have had their
 * meaning opened. init loads both and reruns the load on each language change. Found words live in
 * a per-language file under persistentDataPath, one upper-cased word per line, and each new word
 * is appended as it arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using wordScape;
using valnoVex;
using Model;

public class WordMeaningModel : Singleton<WordMeaningModel>
{
	private List<WordMeaning> _wordMeanings;
	private HashSet<string> wordFound;
	private bool _hasChanged;

	public WordMeaningModel ()
	{

	}

	protected override void init ()
	{
		base.init ();
		UpdateWordMeaningAndWordsFound ();
		LanguageDialog.OnLanguageChangeHandler += HandlerLanguageChanged;
	}

	void UpdateWordMeaningAndWordsFound ()
	{
		TextAsset textAsset = Resources.Load<TextAsset> (string.Format("wordScape/wordMeaning/{0}_wordMeanings",
			GameDataManager.getInstance ().languageType.GetName ()));
		// The asset holds a bare JSON array, so it is wrapped in an object with an Items field for
		// JsonHelper; a missing asset gives an empty list.
		_wordMeanings = textAsset ? JsonHelper.FromJson<WordMeaning> ("{\"Items\":" + textAsset.text + "}").ToList () : new List<WordMeaning>();
		wordFound = ReadWordsFound (GameDataManager.getInstance().languageType);
		_hasChanged = false;
	}

	public HashSet<string> ReadWordsFound (LanguageType languageType)
	{
		string path = SavePath (languageType);
		if (File.Exists (path)) {
			return new HashSet<string> (File.ReadAllLines (path));
		}

		return new HashSet<string> ();
	}

	internal List<PartOfSpeechMeaning> GetPartOfSpeechMeaningList (string word)
	{
		WordMeaning wordMeaning = _wordMeanings.Find (item => item.Word.Equals (word, StringComparison.OrdinalIgnoreCase));
		return wordMeaning != null ? wordMeaning.PartOfSpeechMeanings : new List<PartOfSpeechMeaning> ();
	}

	private static string SavePath (LanguageType languageType)
	{
		return Application.persistentDataPath + "/" + string.Format("{0}_WordMeaningFound",
			languageType.GetName ());
	}
	
	public void AddWord(string word){
		Debug.Log ("AddWord");
		if (string.IsNullOrEmpty (word)) {
			return;
		}
		// Words are stored upper-cased, but IsWordMeaningOpened compares exactly, so callers must
		// pass upper-case to get a match.
		bool isNewWord = wordFound.Add(word.ToUpper());
		if (isNewWord && !_hasChanged ) {
			_hasChanged = true;
			Save(word.ToUpper());
		}
	}

	public bool IsWordMeaningOpened(string word){
		return wordFound.Contains(word);
	}

	private void HandlerLanguageChanged(object sender, EventArgs args){
		Debug.Log ("HandlerLanguageChanged");
		UpdateWordMeaningAndWordsFound ();
	}

	public void Save(string word)
	{
		Debug.Log ("SaveBonusWord");
		// AddWord sets the flag just before calling, so each new word is appended once and the
		// flag is cleared for the next one.
		if (!_hasChanged) {
			return;
		}
		string path = SavePath (GameDataManager.getInstance().languageType);
		File.AppendAllText (path, word + Environment.NewLine);
		_hasChanged = false;
	}
}
