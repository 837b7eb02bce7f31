// Stand-in for NGUI's UILabel, UIFont and NGUIText. A label keeps its text, font, size and effect colour.
// With no font to read glyphs from, NGUIText measures text with fixed advances: a wide (CJK, full-width)
// character is fontSize wide, any other character half that; each line is fontSize high. NGUI's colour and
// style codes ([ff0000], [-], [b] ...) take no room, as in NGUI.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}

public class UILabel : UIWidget
{
	[SerializeField] private string mText = string.Empty;
	[SerializeField] private UIFont mFont;
	[SerializeField] private int mFontSize = 16;
	[SerializeField] private Color mEffectColor = Color.black;
	public string sResource = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	// Puts this label's settings into NGUIText, which then measures with them.
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
	}

	// The size the given text takes when printed with this label's settings.
	public Vector2 GetLabelSize(string strText)
	{
		UpdateNGUIText();
		return NGUIText.CalculatePrintedSize(strText);
	}
}

public static class NGUIText
{
	public static int fontSize = 16;

	private static readonly Regex s_symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new Vector2(0f, 0f);
		}
		string[] lines = s_symbols.Replace(text, string.Empty).Split('\n');
		float fWidest = 0f;
		foreach (string line in lines)
		{
			float fWidth = 0f;
			for (int i = 0; i < line.Length; ++i)
			{
				fWidth += IsWide(line[i]) ? fontSize : fontSize * 0.5f;
			}
			fWidest = Mathf.Max(fWidest, fWidth);
		}
		return new Vector2(fWidest, lines.Length * fontSize);
	}

	private static bool IsWide(char ch)
	{
		return (ch >= '\u1100' && ch <= '\u115F') || (ch >= '\u2E80' && ch <= '\uA4CF') || (ch >= '\uAC00' && ch <= '\uD7A3')
			|| (ch >= '\uF900' && ch <= '\uFAFF') || (ch >= '\uFF00' && ch <= '\uFF60') || (ch >= '\uFFE0' && ch <= '\uFFE6');
	}
}
