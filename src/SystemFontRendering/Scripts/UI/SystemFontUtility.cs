/*
 * Estimates text width for system-font rendering and wraps text to a width. Characters below
 * U+0100 and halfwidth katakana forms (U+FF61 to U+FF9F) count as half the font size, rounded up;
 * all other characters count as the full size.
 */
using System.Text;

/// <summary>
/// システムフォントの文字幅計算 (半角は文字サイズの半分、全角は文字サイズ)
/// </summary>
public static class SystemFontUtility
{
	private static int GetCharWidth(char c, int size)
	{
		if (c < 0x100 || (c >= 0xFF61 && c <= 0xFF9F))
		{
			// Rounds up for odd sizes: size 15 gives 8.
			return (size + 1) / 2;
		}
		return size;
	}

	// テキスト全体の横幅 (改行は幅に含めない)
	public static int GetWidth(string text, int size)
	{
		int width = 0;
		if (text == null)
		{
			return 0;
		}
		foreach (char c in text)
		{
			if (c != '\n' && c != '\r')
			{
				width += GetCharWidth(c, size);
			}
		}
		return width;
	}

	// 横幅に収まるように改行を入れた文字列を返す
	public static string MakeLineString(string text, int size, int width)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		StringBuilder builder = new StringBuilder();
		int lineWidth = 0;
		foreach (char c in text)
		{
			// Carriage returns are dropped, so CRLF text comes out with LF only.
			if (c == '\r')
			{
				continue;
			}
			if (c == '\n')
			{
				builder.Append(c);
				lineWidth = 0;
				continue;
			}
			int charWidth = GetCharWidth(c, size);
			// The lineWidth > 0 test keeps a character wider than width on its own line instead of
			// breaking before it again. With size 20 and width 30: 'a' and 'b' add 10 each, and a
			// following 'あ' would make 40, so a break goes in before it.
			if (lineWidth > 0 && lineWidth + charWidth > width)
			{
				builder.Append('\n');
				lineWidth = 0;
			}
			builder.Append(c);
			lineWidth += charWidth;
		}
		return builder.ToString();
	}
}
