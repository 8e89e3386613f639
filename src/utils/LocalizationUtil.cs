/*
 * Loads one language column from a CSV resource into a key-to-text dictionary. Init maps the
 * device language to a code and creates the empty dictionary, so it must run before
 * LoadLocalization. GetText then looks keys up and returns an empty string for unknown ones.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.selredor.utils {
	public class LocalizationUtil {

		private static LocalizationUtil _instance;

		public const string LANGUAGE_ENGLISH = "en_US";

		public const string LANGUAGE_CHINESE_SIMPLIFIED = "zh_CN";

		public const string LANGUAGE_CHINESE_TRADITIONAL = "zh_TW";

		private static readonly object lockHelper = new object();

		private string _SystemLanguage;

		private Dictionary<string, string> _Contents;
		
		public static LocalizationUtil Instance()
		{
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new LocalizationUtil ();
					}
				}
			}
			return _instance;
		}

		public void Init(SystemLanguage language)
		{
			_SystemLanguage = GetLanguageAB(language);
			Debug.Log("Current language is " + _SystemLanguage);

			_Contents = new Dictionary<string, string> ();
		}

		/// <summary>
		/// Chinese and ChineseSimplified both give zh_CN, and ChineseTraditional gives zh_TW. Every
		/// other language falls back to en_US.
		/// </summary>
		private string GetLanguageAB(SystemLanguage language)
		{
			switch (language) {
			case SystemLanguage.Chinese:
				return LANGUAGE_CHINESE_SIMPLIFIED;
			case SystemLanguage.ChineseSimplified:
				return LANGUAGE_CHINESE_SIMPLIFIED;
			case SystemLanguage.ChineseTraditional:
				return LANGUAGE_CHINESE_TRADITIONAL;
			}
			return LANGUAGE_ENGLISH;
		}

		public void LoadLocalization()
		{
			List<string[]> data = LoadCSVData();

			// Row 0 is the header, and the column whose title equals the language code is used.
			// For example, header "key,en_US,zh_CN" with zh_CN selects column 2; if no title
			// matches, index stays 0 and every key maps to itself.
			string[] titles = data [0];
			int index = 0;
			for(int i = 0; i < titles.Length; i++)
			{
				if(titles[i].Equals(_SystemLanguage))
				{
					index = i;
					break;
				}
			}

			for(int i = 1; i < data.Count; i++)
			{
				// Column 0 of each later row is the key, and Dictionary.Add throws on a repeated
				// key. A row without the language column, such as a blank last line, is skipped.
				if(data[i].Length <= index) continue;
				_Contents.Add(data[i][0], data[i][index]);
			}

		}

		private List<string[]> LoadCSVData()
		{
			List<string[]> data = new List<string[]>();
			TextAsset textAsset = Resources.Load<TextAsset> ("localization");
			// Stripping '\r' from each line handles Windows line endings. Fields are split on
			// every comma, with no quoting.
			string[] texts = textAsset.text.Split ('\n');

			for (int i = 0; i < texts.Length; i++) {
				data.Add(texts[i].Replace("\r", string.Empty).Split(','));
			}

			return data;
		}

		public string GetText(string key)
		{
			if (_Contents.ContainsKey (key)) {
				return _Contents[key];
			}
			return string.Empty;
		}

		public string GetSystemLanuage()
		{
			return _SystemLanguage;
		}

	}
}
