// Stand-in for the I2 Localization plug-in (I2.Loc): LocalizationManager.CurrentLanguage and
// ScriptLocalization.Get(term). The terms come, as I2's language source asset does, from Resources:
// "I2Languages", read in I2's spreadsheet form (comma-separated, quoted where needed): a header row
// "Key,Type,Desc,<language>,<language>..." then one row per term. Type and Desc columns are optional.
// Get gives the term's text in the current language, or null when the term is not there. The current
// language starts as the source's first language; a language the source does not have is not taken.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		private static bool s_bLoaded;
		private static readonly List<string> s_lstLanguages = new List<string>();
		private static readonly Dictionary<string, string[]> s_dictTerms = new Dictionary<string, string[]>();
		private static int s_nCurrent;
		private static string s_strCurrent = string.Empty;

		public static string CurrentLanguage
		{
			get
			{
				Load();
				return s_strCurrent;
			}
			set
			{
				Load();
				int nIndex = s_lstLanguages.IndexOf(value);
				if (nIndex >= 0)
				{
					s_nCurrent = nIndex;
					s_strCurrent = value;
				}
			}
		}

		internal static string GetTranslation(string term)
		{
			Load();
			string[] arrTexts;
			if (term == null || !s_dictTerms.TryGetValue(term, out arrTexts) || s_nCurrent >= arrTexts.Length)
			{
				return null;
			}
			return arrTexts[s_nCurrent];
		}

		private static void Load()
		{
			if (s_bLoaded)
			{
				return;
			}
			s_bLoaded = true;
			TextAsset source = Resources.Load("I2Languages") as TextAsset;
			if (source == null)
			{
				Debug.LogWarning("I2 Localization: no language source I2Languages in Resources; terms are not translated");
				return;
			}
			List<List<string>> lstRows = ReadCsv(source.text);
			if (lstRows.Count == 0)
			{
				return;
			}
			List<string> header = lstRows[0];
			List<int> lstColumns = new List<int>();
			for (int i = 1; i < header.Count; ++i)
			{
				if (header[i] != "Type" && header[i] != "Desc")
				{
					lstColumns.Add(i);
					s_lstLanguages.Add(header[i]);
				}
			}
			for (int r = 1; r < lstRows.Count; ++r)
			{
				List<string> row = lstRows[r];
				if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
				{
					continue;
				}
				string[] arrTexts = new string[lstColumns.Count];
				for (int c = 0; c < lstColumns.Count; ++c)
				{
					arrTexts[c] = lstColumns[c] < row.Count ? row[lstColumns[c]] : string.Empty;
				}
				s_dictTerms[row[0]] = arrTexts;
			}
			if (s_lstLanguages.Count > 0)
			{
				s_strCurrent = s_lstLanguages[0];
			}
		}

		private static List<List<string>> ReadCsv(string text)
		{
			List<List<string>> lstRows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool bQuoted = false;
			for (int i = 0; i < text.Length; ++i)
			{
				char ch = text[i];
				if (bQuoted)
				{
					if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						++i;
					}
					else if (ch == '"')
					{
						bQuoted = false;
					}
					else
					{
						cell.Append(ch);
					}
				}
				else if (ch == '"')
				{
					bQuoted = true;
				}
				else if (ch == ',')
				{
					row.Add(cell.ToString());
					cell.Clear();
				}
				else if (ch == '\n' || ch == '\r')
				{
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						++i;
					}
					row.Add(cell.ToString());
					cell.Clear();
					lstRows.Add(row);
					row = new List<string>();
				}
				else if (ch != '\uFEFF' || i != 0)
				{
					cell.Append(ch);
				}
			}
			if (cell.Length > 0 || row.Count > 0)
			{
				row.Add(cell.ToString());
				lstRows.Add(row);
			}
			return lstRows;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTranslation(Term);
		}
	}
}
