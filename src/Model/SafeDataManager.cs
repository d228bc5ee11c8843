/*
 * Encrypts the bundled level, special-word and bonus-word text assets into files on disk, decrypts
 * those files back and checks the round trip. encryAllLevels keeps each plain text in the origin
 * dictionaries and writes a Base64 cipher file. decryAllLevels reads those files, keeps the
 * decrypted text and writes decry_-prefixed copies. checkCryption compares the two sets, so the
 * three calls must run in that order on one instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Model
{
    public class SafeDataManager
    {
        /// <summary>
        /// Plain text per language, filled by EncryptText; because of Dictionary.Add, running
        /// encryAllLevels twice on one instance throws on the repeated language key.
        /// </summary>
        Dictionary<LanguageType, string> originLevelDictionary = new Dictionary<LanguageType, string>();
        Dictionary<LanguageType, string> originSpecialDictionary = new Dictionary<LanguageType, string>();
        Dictionary<LanguageType, string> originBonusDictionary = new Dictionary<LanguageType, string>();


        /// <summary>
        /// Decrypted text per language, filled by DecryptText and compared against the origin
        /// dictionaries.
        /// </summary>
        Dictionary<LanguageType, string> decryptLevelDictionary = new Dictionary<LanguageType, string>();
        Dictionary<LanguageType, string> decryptSpecialDictionary = new Dictionary<LanguageType, string>();
        Dictionary<LanguageType, string> decryptBonusDictionary = new Dictionary<LanguageType, string>();
        const string levelsFormat = "wordScape/levels/{0}_levels";
        const string SpecialWordPath = "wordScape/levels/{0}_special_words";
        const string BonusWordPath = "wordScape/levels/{0}_bonus_words";
        const string directory = @"E:\dev\work\wordConnect\关卡加密\WordFind\";

        public SafeDataManager()
        {
        }

        public void encryAllLevels()
        {
            // As the bounds stand, the loop runs once, for LanguageType.US only.
            for (LanguageType languageType = LanguageType.US; languageType <= LanguageType.US; languageType = languageType + 1)
            {
                EncryptText(levelsFormat, languageType, "levels", originLevelDictionary);
                EncryptText(SpecialWordPath, languageType, "special_words", originSpecialDictionary);
                EncryptText(BonusWordPath, languageType, "bonus_words", originBonusDictionary);
            }
        }

        private void EncryptText(string resourceFormat, LanguageType languageType, string outPath, Dictionary<LanguageType, string> dictionary)
        {
            TextAsset textAsset = Resources.Load<TextAsset>(string.Format(resourceFormat, languageType.GetName()));
            string encryptString = Encrypt(textAsset.text);
            dictionary.Add(languageType, textAsset.text);
            // The output name is directory + language name + _ + outPath + .txt, the same name
            // DecryptText later reads.
            File.WriteAllText(string.Format("{0}{1}_{2}.txt", directory, languageType.GetName(), outPath), encryptString);
        }

        private void DecryptText(string readIn, LanguageType languageType, string outPath, Dictionary<LanguageType, string> dictionary)
        {
            // Reads the file EncryptText wrote under the same name, so encryAllLevels must already
            // have written it.
            string encryptString = File.ReadAllText(string.Format("{0}{1}_{2}.txt", directory, languageType.GetName(), readIn));
            string decryptString = Decrypt(encryptString);
            dictionary.Add(languageType, decryptString);
            File.WriteAllText(string.Format("{0}decry_{1}_{2}.txt", directory, languageType.GetName(), outPath), decryptString);
        }

        public void decryAllLevels()
        {
            for (LanguageType languageType = LanguageType.US; languageType <= LanguageType.US; languageType = languageType + 1)
            {
                DecryptText("levels", languageType, "levels", decryptLevelDictionary);
                DecryptText("special_words", languageType, "special_words", decryptSpecialDictionary);
                DecryptText("bonus_words", languageType, "bonus_words", decryptBonusDictionary);
            }
        }

        public void checkCryption()
        {
            checkCryption(originLevelDictionary, decryptLevelDictionary);
            checkCryption(originSpecialDictionary, decryptSpecialDictionary);
            checkCryption(originBonusDictionary, decryptBonusDictionary);
        }

        /// <summary>
        /// Logs a warning for each language whose two texts differ; a language missing from d2
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        public void checkCryption(Dictionary<LanguageType, string> d1, Dictionary<LanguageType, string> d2)
        {
            foreach (var pair in d1)
            {
                if (pair.Value.Equals(d2[pair.Key]))
                {
                }
                else
                {
                    Debug.LogWarning(pair.Key.GetName() + " not right");
                }
            }
        }

        /// <summary>
        /// Returns the Base64 of the Rijndael-encrypted UTF-8 bytes with one byte pair swapped; any
        /// exception is logged and an empty string is returned instead.
        /// </summary>
        public string Encrypt(string input)
        {
            try
            {
                string password = "CHANGEME";
                UnicodeEncoding ByteConverter = new UnicodeEncoding();
                // The key bytes are the UTF-16 little-endian encoding of the password, and the
                // same array is passed as both key and IV, so Decrypt must derive identical bytes.
                byte[] KEY_192 = ByteConverter.GetBytes(password);
                MemoryStream memoryStream = new MemoryStream();
                RijndaelManaged myRijndael = new RijndaelManaged();
                CryptoStream encStream =
                    new CryptoStream(memoryStream, myRijndael.CreateEncryptor(KEY_192, KEY_192),
                        CryptoStreamMode.Write);

                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(input);
                MemoryStream sourceMemoryStream = new MemoryStream(inputByteArray);
                int data;
                while ((data = sourceMemoryStream.ReadByte()) != -1)
                    encStream.WriteByte((byte)data);
                // FlushFinalBlock writes the padded last block; reading memoryStream before this
                // call would lose the tail.
                encStream.FlushFinalBlock();

                byte[] encryptedData = memoryStream.ToArray();
                sourceMemoryStream.Close();
                // The swap runs after encryption and before Base64, so the stored text is not the
                // raw cipher output.
                Swap(encryptedData);
                string s = Convert.ToBase64String(encryptedData, 0, encryptedData.Length);
                memoryStream.Close();
                encStream.Close();
                return s;
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            return String.Empty;
        }

        /// <summary>
        /// Exchanges byte 0 with the second-to-last byte in place. Doing it twice restores the
        /// array, which is how Decrypt undoes it. It needs at least two bytes.
        /// </summary>
        static void Swap(byte[] encryptedData)
        {
            byte temp = encryptedData[0];
            encryptedData[0] = encryptedData[encryptedData.Length - 2];
            encryptedData[encryptedData.Length - 2] = temp;
        }

        /// <summary>
        /// Reverses Encrypt: Base64-decode, undo the swap, decrypt with the same key and IV, then
        /// decode as UTF-8. Unlike Encrypt it has no catch, so bad Base64 or padding errors reach
        /// the caller.
        /// </summary>
        public string Decrypt(String content)
        {
            MemoryStream memoryStream = new MemoryStream();
            string password = "CHANGEME";
            UnicodeEncoding ByteConverter = new UnicodeEncoding();
            byte[] KEY_192 = ByteConverter.GetBytes(password);
            RijndaelManaged myRijndael = new RijndaelManaged();
            CryptoStream decStream =
                new CryptoStream(memoryStream, myRijndael.CreateDecryptor(KEY_192, KEY_192),
                    CryptoStreamMode.Write);
            byte[] encryptedData = Convert.FromBase64String(content);
            Swap(encryptedData);
            decStream.Write(encryptedData, 0, encryptedData.Length);
            decStream.FlushFinalBlock();

            byte[] decryedData = memoryStream.ToArray();
            string decryptedString = System.Text.Encoding.UTF8.GetString(decryedData, 0, decryedData.Length);
            memoryStream.Close();
            decStream.Close();
            return decryptedString;
        }
    }
}
