using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// CSVファイルのReader.
/// </summary>
/// <remarks>
/// <para>
/// RFC4180 に準拠したCSVファイルを読むreader
/// </para>
/// <para>
/// REF: RFC4180
/// http://www.cypress.com/?docID=48922
/// </para>
/// </remarks>
public static class CsvReader
{
	static CsvReader()
	{
		// The default is empty, so no line is skipped as a comment until a caller sets tokens.
		CommentTokens = new string[0];
	}
	
	/// <summary>
	/// Gets or sets the comment tokens.
	/// </summary>
	/// <value>The comment tokens.</value>
	public static string[] CommentTokens { get; set; }

	/// <summary>
	/// CSVテキストを解析する.
	/// </summary>
	/// <remarks>
	/// 注意：CSVファイルは復帰コードは unix形式(LF) であること.
	/// </remarks>
	/// <returns>The analyze.</returns>
	/// <param name="text">text.</param>
	public static string[,] Analyze(string text)
	{
		string[,] data = null;
		try {
			// 解析
			TextFieldParser parser = new TextFieldParser(new StringReader(text));
			parser.Delimiters = new string[]{","};
			parser.HasFieldsEnclosedInQuotes = true;
			parser.TrimWhiteSpace = false;
			parser.CommentTokens = CommentTokens;
			
			// ２次元配列化
			
			List<string[]> list = new List<string[]>();
			int columnMax = 0;
			// Rows may differ in length. The array width is the longest row, and cells past a
			// shorter row's end stay null; e.g. "a,b,c" and "d" give a 2x3 array with [1,1] and
			// [1,2] null.
			while(!parser.EndOfData) {
				string[] element = parser.ReadFields();
				list.Add(element);
				columnMax = Math.Max(columnMax, element.Length);
			}
			int rowMax = list.Count;
			data = new string[rowMax, columnMax];
			for(int r = 0; r < rowMax; ++r){
				for(int c = 0; c < list[r].Length; ++c){
					data[r, c] = list[r][c];
				}
			}
		} catch(Exception e) {
			// Any parse error yields null rather than a partial array, so callers must check for
			// null.
			data = null;
			Debug.LogError("CsvReader#Analyze fail e=" + e);
		}
		return data;
	}
	
	/// <summary>
	/// Analyze the specified data from utf8 with BOM.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public static string[,] Analyze(TextAsset asset)
	{
		string text = Utility.EraseUtfBom(asset.text);
		return Analyze(text);
	}
	
	/// <summary>
	/// Analyzes from resource.
	/// </summary>
	/// <returns>The from resource.</returns>
	/// <param name="path">Path.</param>
	public static string[,] AnalyzeFromResource(string path)
	{
		// The load happens outside Analyze's try block, so a missing resource throws here instead
		// of returning null.
		TextAsset asset = Resources.Load(path) as TextAsset;
		string text = Utility.EraseUtfBom(asset.text);
		return Analyze(text);
	}
	
	/// <summary>
	/// 解析用のデータから空行のチェック(行単位処理).
	/// </summary>
	/// <returns><c>true</c>, if line was emptied, <c>false</c> otherwise.</returns>
	/// <param name="data">To.</param>
	/// <param name="line">Line.</param>
	public static bool IsEmptyLine(string[,] data, int line){
		int width = data.GetLength(1);
		for(int col = 0; col < width; ++col){
			// Null and empty cells both count as empty, which covers the null padding of short
			// rows.
			if(string.IsNullOrEmpty(data[line, col]) == false){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Dumps the log.
	/// </summary>
	/// <param name="data">To.</param>
	public static void DumpLog(string[,] data){
		Debug.Log ("===== START =========================");
		Debug.Log ("data = " + data);
		if(data != null){
			int rows = data.GetLength (0);
			int cols = data.GetLength (1);
			Debug.Log ("size " + cols + " x " + rows);
			// ヘッダ
			string header = string.Empty;
			// line
			for(int col = -1; col < cols; ++col){
				string text = col < 0 ? "(line)" : "(" + col + ")"; 
				text = (text + "          ").Substring(0, "          ".Length);
				header = header + text + "  ";
			}
			// データ
			for(int row = 0; row < rows; ++row){
				if(row % 10 == 0){
					Debug.Log(header);
				}
				string log = string.Empty;
				for(int col = -1; col < cols; ++col){
					string item = col < 0 ? string.Empty + (row + 0) : (data[row, col] == null) ? "(null)" : "\"" + data[row, col] + "\"";
					// Items shorter than 10 characters are padded to 10. Longer items are kept
					// whole, so the columns can shift.
					if(item.Length < "          ".Length){
						item = (item + "          ").Substring(0, "          ".Length);
					}
					log = log + item + "  ";
				}
				Debug.Log(log);
			}
		}
		Debug.Log ("====== END ========================");
	}
}
