// Stand-in for the I2 Localization plug-in (I2.Loc): the term table, read from the CSV that ships
// with the game (a Key column, then one column a language headed "Name [code]"), the current
// language, and the components that show a term's translation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public const string TableFile = "I2Languages.csv";

		static readonly List<(string name, string code)> languages = new List<(string, string)>();
		static readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
		static int current = -1;

		/// <summary>Raised when the language changes, so every shown term is translated again.</summary>
		public static event Action OnLocalizeEvent;

		static void load()
		{
			if (current >= 0)
				return;
			using (TextFieldParser parser = new TextFieldParser(Path.Combine(AppContext.BaseDirectory, TableFile)))
			{
				parser.SetDelimiters(",");
				parser.HasFieldsEnclosedInQuotes = true;
				string[] header = parser.ReadFields();
				for (int i = 1; i < header.Length; i++)
				{
					Match m = Regex.Match(header[i], @"^(.*?)\s*\[(.*)\]$");
					languages.Add((m.Groups[1].Value, m.Groups[2].Value));
				}
				while (!parser.EndOfData)
				{
					string[] row = parser.ReadFields();
					terms[row[0]] = row;
				}
			}
			current = 0;
		}

		/// <summary>Takes only a language that the term table has.</summary>
		public static string CurrentLanguageCode
		{
			get
			{
				load();
				return languages[current].code;
			}
			set
			{
				load();
				int index = languages.FindIndex(l => l.code == value);
				if (index < 0 || index == current)
					return;
				current = index;
				OnLocalizeEvent?.Invoke();
			}
		}

		/// <summary>The term in the current language; null when the table lacks it.</summary>
		public static string GetTranslation(string _term)
		{
			load();
			if (_term == null || !terms.TryGetValue(_term, out string[] row) || row.Length <= current + 1 || row[current + 1].Length == 0)
				return null;
			return row[current + 1];
		}
	}

	/// <summary>Shows its term's translation in the Text or TextMeshProUGUI on its object.</summary>
	public class Localize : MonoBehaviour
	{
		[SerializeField]
		private string mTerm = "";

		public string Term
		{
			get { return mTerm; }
			set
			{
				mTerm = value;
				OnLocalize();
			}
		}

		public void OnLocalize()
		{
			string translation = LocalizationManager.GetTranslation(mTerm) ?? "";
			TMP_Text tmp = GetComponent<TMP_Text>();
			if (tmp != null)
				tmp.text = translation;
			Text text = GetComponent<Text>();
			if (text != null)
				text.text = translation;
		}

		void OnEnable()
		{
			LocalizationManager.OnLocalizeEvent += OnLocalize;
			OnLocalize();
		}

		void OnDisable()
		{
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		}
	}

	[Serializable]
	public class LocalizedString
	{
		public string mTerm;

		public static implicit operator LocalizedString(string _term)
		{
			return new LocalizedString { mTerm = _term };
		}
	}
}
