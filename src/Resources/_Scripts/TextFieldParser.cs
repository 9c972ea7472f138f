/*
 * Splits text into CSV-style records: a constructor loads the whole text and cuts it at '\n', then
 * each ReadFields call returns the fields of the next record, skipping empty and comment lines and
 * joining lines while a quoted field is open. AnalyzeFields drives the line loop, AnalyzeRow
 * splits one line, AnalyzeColumn reads one field and CheckStartsWithArray matches delimiter and
 * comment tokens. LineNumber is the shared read position, and after each read a dry run of
 * AnalyzeFields looks ahead to set EndOfData. Syntax errors raise MalformedLineException.
 */
using System;
using System.Collections.Generic;

//=============================================================
// CSVパース処理クラス
//=============================================================

public class TextFieldParser {
	// CSV区切りで扱う文字定数
	private static readonly char MARK_QUOTATION = '"';
	private static readonly char MARK_NEWLINE = '\n';

	//============================================
	// 行末(これ以上データがない) #READONLY
	//============================================
	public bool			EndOfData		{ get; private set; }

	//============================================
	// コメント判定用のトークン
	//============================================
	public string[]		CommentTokens	{ get; set; }

	//============================================
	// フィールドを区切る文字
	//============================================
	public string[]		Delimiters		{ get; set; }

	//============================================
	// フィールドにクォーテーションで囲まれた部分があるかどうか
	//============================================
	public bool			HasFieldsEnclosedInQuotes	{ get; set; }
	
	//============================================
	// フィールドの空白をトリムするかどうか
	//============================================
	public bool			TrimWhiteSpace	{ get; set; }

	//============================================
	// 現在の行番号
	//============================================
	public long			LineNumber		{ get; private set; }

	//============================================
	// エラー判定用 - 行
	//============================================
	public string ErrorLine {
		get; private set;
	}
	
	//============================================
	// エラー判定用 - 行番号
	//============================================
	public long ErrorLineNumber {
		get; private set;
	}



	/// <summary>
	/// Lines of the loaded text, split only at '\n', so a '\r' from CRLF text stays at the end of
	/// the last field of each line unless trimming removes it.
	/// </summary>
	private string[]	source	= null;

	//#####################
	// コンストラクタ
	//#####################
	private TextFieldParser () {
		EndOfData = false;

		CommentTokens		= new string[] {};
		Delimiters			= new string[] {};
		HasFieldsEnclosedInQuotes	= false;
		TrimWhiteSpace		= true;

		// -1 means no text is loaded yet; SetSource sets it to 0.
		LineNumber			= -1L;

		source				= null;
		ClearError ();
	}

	public TextFieldParser (string path) : this () {
		UnityEngine.TextAsset ta = UnityEngine.Resources.Load (path) as UnityEngine.TextAsset;
		string bomErased = Utility.EraseUtfBom (ta.text);
		// SetSource already runs the end-of-data look-ahead here, before any caller can set
		// CommentTokens, so a text holding only comment lines starts with EndOfData false and the
		// first ReadFields throws "nothing data".
		SetSource (bomErased);
	}

	public TextFieldParser (System.IO.TextReader reader) : this () {
		string st = reader.ReadToEnd ();
		// The reader is closed here, so the caller must not use it afterwards; this path does no
		// BOM removal.
		reader.Close ();
		SetSource (st);
	}

	public TextFieldParser (UnityEngine.TextAsset asset) : this () {
		string bomErased = Utility.EraseUtfBom (asset.text);
		SetSource (bomErased);
	}

	//#####################
	// CSVファイル全部読み込み
	//#####################
	private void SetSource (string text) {
		source = text.Split (new char[]{MARK_NEWLINE});

		// Reading starts at the first line; the look-ahead then sets EndOfData and resets
		// LineNumber to -1 if no data line exists.
		LineNumber = 0;
		UpdateEndFlag ();
	}
	
	//#####################
	// エラー判定クリア
	//#####################
	private void ClearError () {
		ErrorLine = string.Empty;
		ErrorLineNumber = -1;
	}

	//#####################
	// 次のレコードを読み込む
	//#####################
	public string[] ReadFields () {
		// Once EndOfData is set, further calls return null instead of throwing.
		if (EndOfData) { return null; }
		return AnalyzeFields (false);
	}
	
	//#####################
	// 行末フラグ更新
	//#####################
	private void UpdateEndFlag () {
		// A dry run from LineNumber returns null only when every remaining line is empty or a
		// comment, so EndOfData means no more records.
		EndOfData = AnalyzeFields (true) == null;
		if (EndOfData) {
			LineNumber = -1;
		}
	}

	//#####################
	// テキストをフィールドに分解
	//#####################
	private string[] AnalyzeFields (bool test) {
		string[]	values = null;
		try {
			List<string>	pushed = null;
			bool			continueLine = false;

			long		i;
			// i is the scan cursor; it is written back to LineNumber only on a real read, so the
			// dry run leaves the position untouched.
			for (i = LineNumber; i < source.Length; ) {
				string line = source [i];
				// After a MalformedLineException these still name the line being parsed, because
				// ClearError resets them only on success.
				ErrorLineNumber = i;
				ErrorLine = line;

				List<string> fields = AnalyzeRow (line, ref continueLine, test);
				i++;
				// An empty or comment line outside a quote is skipped without starting a record.
				if (fields == null) { continue; }

				if (pushed == null) {
					pushed = fields;
				} else {
					// The first field of a continuation line is the rest of the quoted field left
					// open on the previous line, so it is appended to the last field. Example:
					// 'a,"x' then 'y",b' gives [a, x\ny, b] with TrimWhiteSpace off, and [a, xy,
					// b] with it on, since the trim strips the line-break marker.
					pushed[pushed.Count - 1] += fields[0];
					fields.RemoveAt (0);
					pushed.AddRange (fields);
				}
				// Stop after the first line that closes all quotes; otherwise keep consuming
				// lines.
				if (!continueLine) {
					break;
				}
			}
			// The text ended while a quoted field was still open.
			if (continueLine) {
				throw new MalformedLineException ("not found end quoation.");
			}
			// A real read found no data line; in dry-run mode null is the answer instead.
			if (!test && pushed == null) {
				throw new MalformedLineException ("nothing data.");
			}

			if (pushed != null) {
				values = pushed.ToArray ();
			}

			ClearError ();
			if (!test) {
				// Move past every line consumed, skipped ones included, then look ahead for the
				// next record.
				LineNumber = i;
				UpdateEndFlag ();
			}
		} catch (MalformedLineException me) {
			throw me;
		} catch (System.Exception e) {
			// Every other exception is wrapped, so callers see only MalformedLineException.
			throw new MalformedLineException ("fail e=" + e);
		}
		return values;
	}
	
	//#####################
	// 行内を解析
	//  test: true=次の行の存在チェックだけ(ポインタ更新せず)
	//#####################
	private List<string> AnalyzeRow (string text, ref bool continueLine, bool test) {
		int		currIndex = 0;
		// Empty-line and comment checks apply only at the start of a record; inside an open quote
		// an empty line is still a piece of the field and becomes a line break.
		if (!continueLine) {
			if (text.Length <= 0) { 
				return null; 
			}

			// 行コメントの場合、スキップ (nullを返却しておく)
			if (CheckStartsWithArray (text, ref currIndex, CommentTokens)) { return null; }
		}
		
		List<string>	values = new List<string>();
		// In dry-run mode the line is not split: a non-null empty list just reports that a data
		// line exists.
		if (!test) {
			bool newLine = false;
			while (!newLine) {
				// Each call consumes one field plus its delimiter; newLine turns true once the
				// line end is reached without a trailing delimiter. Example with Delimiters {","}:
				// 'a,' yields [a, ""] because the second call starts at the end and returns empty.
				string val = AnalyzeColumn (text, ref currIndex, out newLine, ref continueLine);
				values.Add (val);
			}
		}

		return values;
	}
	
	//#####################
	// フィールドを解析
	//#####################
	private string AnalyzeColumn (string text, ref int index, out bool newLine, ref bool continueLine) {
		System.Text.StringBuilder 	sb = new System.Text.StringBuilder ();
		int	startIndex = index;

		newLine = false;
		bool delimited = false;

		char val;
		while (index < text.Length) {
			// continueLine true means the cursor is inside a quoted field, where delimiters are
			// literal text and only '"' is special.
			if (continueLine) {
				val = text [index++];
				// "が来たら終端orエスケープ
				if (val == MARK_QUOTATION) {
					// 行末のとき
					if (index >= text.Length) {
						// A quote as the last character closes the field and also ends the
						// record's line.
						continueLine = false;
						break;
					}
					
					val = text [index++];
					// 次も"ならエスケープとして追加
					if (val == MARK_QUOTATION) {
						// Two quotes in a row stand for one literal quote.
						sb.Append (MARK_QUOTATION);
					} else {
						continueLine = false;

						// 一文字戻してデリミタを確認
						index --;
						// A closing quote must be followed directly by a delimiter; anything else
						// is a syntax error.
						if (CheckStartsWithArray (text, ref index, Delimiters)) { 
							delimited = true;
							break;
						} else {
							throw (new MalformedLineException ("wrong end quoation. index=" + index + " line-text=[" + text + "]"));
						}
					}
				} else {
					sb.Append (val);
				}
			} else {
				// デリミタで判定
				if (CheckStartsWithArray (text, ref index, Delimiters)) { delimited = true; break; }

				
				val = text [index++];
				// 最初が"なら文字列入力モード(終了まで改行を含む
				if (HasFieldsEnclosedInQuotes && val == MARK_QUOTATION) {
					// An opening quote counts only as the very first character of the field; even
					// a leading space before it makes the quote an error.
					if (index - 1 != startIndex) {
						throw (new MalformedLineException ("wrong start quoation. index=" + (index - 1) + " line-text=[" + text + "]"));
					}
					continueLine = true;
				} else {
					sb.Append (val);
				}
			}
		}
		
		// 行末のとき
		newLine |= (index >= text.Length && !delimited);
		if( newLine ) {
			if (continueLine) {
				// Still inside quotes, so the line break belongs to the value and '\n' is
				// appended; with TrimWhiteSpace on, the trim below removes it again from this
				// piece.
				sb.Append (MARK_NEWLINE);
			}
		}

		string buf = sb.ToString ();
		if (TrimWhiteSpace) {
			buf = buf.Trim ();
		}
		return buf;
	}

	//#####################
	// 配列から先頭を調べる
	//#####################
	private static bool CheckStartsWithArray(string text, ref int index, string[] array) {
		// Tokens are tried in array order and the first match wins, so a longer token sharing a
		// prefix with a shorter one must come first. index moves past the token only on a match.
		bool	ret = false;

		string target = text.Substring (index);
		foreach (string x in array) {
			ret = target.StartsWith (x, System.StringComparison.Ordinal);
			if (ret) {
				// A StartsWith hit is confirmed by comparing the exact leading substring; on a
				// mismatch a warning is logged, except when the text starts with 'ー', and the next
				// token is tried.
				string dbg = target.Substring (0, x.Length);
				ret = (dbg == x);
				if (!ret) {
					// 全角文字だと誤動作っぽい・・・
					if (target[0] != 'ー') {
						UnityEngine.Debug.LogWarning("Follow up with failed String#StartsWith. test=[" + dbg + "] check=[" + x + "]");
					}
					continue;
				}

				// 該当したので位置を進める
				index = index + x.Length;
				break;
			}
		}
		
		return ret;
	}

	//============================================
	// 構文エラー用
	//============================================
	public class MalformedLineException : System.Exception {
		/// <summary>
		/// Raised for unterminated or misplaced quotes, a real read with no data left, and wrapped
		/// unexpected errors.
		/// </summary>
		public MalformedLineException(string message) : base (message) { }
	}

}//■end class
