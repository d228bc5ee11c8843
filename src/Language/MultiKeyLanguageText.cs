using UnityEngine;
using UnityEngine.UI;

namespace Language.Language
{
    /// <summary>
    /// A text with one key per state (the scene fills Keys, e.g. a button's logged-out and
    /// logged-in labels); KeyIndex picks the state and UpdateText shows its text in the current
    /// language on the Text of this object.
    /// </summary>
    public class MultiKeyLanguageText : MonoBehaviour
    {
        public string[] Keys;

        public int KeyIndex { get; set; }

        /// <summary>
        /// Without a key for KeyIndex the text stays as it is.
        /// </summary>
        public void UpdateText()
        {
            if (Keys == null || KeyIndex < 0 || KeyIndex >= Keys.Length)
            {
                return;
            }
            GetComponent<Text>().text = LanguageService.Instance.GetStringByKey(Keys[KeyIndex]);
        }
    }
}
