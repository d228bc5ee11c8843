/*
 * Serializable record pairing a language name with a list of integer level values.
 */
using System;
using System.Collections.Generic;

namespace Model.Data{

	[Serializable]
	public class WordFlyBonus  {
		public string Language;
		public List<int> Levels;
	}
}
