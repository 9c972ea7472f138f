/*
 * Turns CSV text into a rectangular string table in a single pass over the characters, and pads
 * short rows with empty strings up to the widest row's length.
 */
using System.Collections.Generic;
using System.Text;

namespace CsvHelperEx
{
	/// <summary>
	/// CSVテキストを [行, 列] の表にする（ダブルクォート・クォート内の改行と "" に対応、空行は飛ばす）
	/// </summary>
	public static class CsvParser
	{
		public static string[,] Parse(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			int width = 0;

			for (int i = 0; i <= text.Length; i++)
			{
				// The loop runs one step past the end and feeds a virtual newline, so the last row
				// is flushed even without a trailing newline.
				char c = i < text.Length ? text[i] : '\n';
				if (quoted)
				{
					if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
					else if (c == '"') { quoted = false; }
					else if (i < text.Length) { cell.Append(c); }
					continue;
				}
				if (c == '"') { quoted = true; }
				else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; }
				else if (c == '\n')
				{
					row.Add(cell.ToString()); cell.Length = 0;
					// A row holding only one empty cell is a blank line and is dropped. A line
					// "a,b" gives two cells and is kept.
					if (row.Count > 1 || row[0].Length > 0)
					{
						rows.Add(row);
						if (width < row.Count) width = row.Count;
					}
					row = new List<string>();
				}
				else if (c != '\r') { cell.Append(c); }
			}

			string[,] csv = new string[rows.Count, width];
			for (int y = 0; y < rows.Count; y++)
			{
				for (int x = 0; x < width; x++)
				{
					csv[y, x] = x < rows[y].Count ? rows[y][x] : string.Empty;
				}
			}
			return csv;
		}
	}
}
