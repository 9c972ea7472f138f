/*
 * Static helpers for text formatting, SHA-256 of an object's public fields, XOR masking with a key
 * built from a type's full name, period checks, hierarchy walks, and UI camera and texture sizing.
 * GetSha256String chains ToDefaultString, CalcSha256 and BytesToHexString, so any change to the
 * string format changes every hash.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 共通の便利関数.
/// </summary>
public static class Utility
{
	//==================================================
	// 文字列

	/// <summary>
	/// 公開フィールドを並べた文字列（ToString用）.
	/// </summary>
	public static string ToDefaultString(object obj)
	{
		StringBuilder builder = new StringBuilder(obj.GetType().Name);
		builder.Append(" {");
		foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// For public fields a=1 and b=2 the result is "Name { a=1, b=2, }". Field order
			// follows GetFields, and a null value appends nothing after "=".
			builder.Append(" ").Append(field.Name).Append("=").Append(field.GetValue(obj)).Append(",");
		}
		return builder.Append(" }").ToString();
	}

	/// <summary>
	/// 先頭の BOM を取る.
	/// </summary>
	public static string EraseUtfBom(string text)
	{
		if (!string.IsNullOrEmpty(text) && text[0] == '\uFEFF')
		{
			return text.Substring(1);
		}
		return text;
	}

	/// <summary>
	/// 「最小〜最大」の表示. 同じなら値一つ.
	/// </summary>
	public static string MakeValueRangeLabel(int min, int max)
	{
		if (min == max)
		{
			return min.ToString();
		}
		return string.Format("{0}〜{1}", min, max);
	}

	//==================================================
	// ハッシュ

	public static byte[] CalcSha256(byte[] data)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return sha.ComputeHash(data);
		}
	}

	public static string BytesToHexString(byte[] bytes)
	{
		StringBuilder builder = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes)
		{
			// "x2" writes two lowercase hex digits per byte, so the 32 bytes of a SHA-256 hash
			// become 64 characters.
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}

	/// <summary>
	/// 公開フィールドの値の SHA-256（改竄チェック用）.
	/// </summary>
	public static string GetSha256String(object obj)
	{
		return BytesToHexString(CalcSha256(Encoding.UTF8.GetBytes(ToDefaultString(obj))));
	}

	//==================================================
	// メモリ改竄対策（型ごとの鍵で XOR した値を持っておく）

	private static int XorKey(Type type)
	{
		int key = 0;
		foreach (char c in type.FullName)
		{
			// Multiply-by-31 hash over the full type name. Overflow wraps unless the build enables
			// checked arithmetic, and the same type always gives the same key.
			key = key * 31 + c;
		}
		return key;
	}

	/// <summary>
	/// XOR is its own inverse: Xor(Xor(v, t), t) == v, so the same call both masks and unmasks a
	/// value.
	/// </summary>
	public static int Xor(int value, Type type)
	{
		return value ^ XorKey(type);
	}

	public static long? Xor(long? value, Type type)
	{
		if (value == null)
		{
			return null;
		}
		// The int key is widened to long with sign extension, so a negative key also flips the
		// upper 32 bits.
		return value.Value ^ XorKey(type);
	}

	/// <summary>
	/// value と XOR で持っている値が一致するか.
	/// </summary>
	public static bool CompareValue(int value, int xorValue, Type type)
	{
		return value == Xor(xorValue, type);
	}

	public static bool CompareValue(long? value, long? xorValue, Type type)
	{
		// Two null values compare equal here, because Xor returns null for null and the lifted ==
		// is true for two nulls.
		return value == Xor(xorValue, type);
	}

	//==================================================
	// データ

	/// <summary>
	/// バーコードアワードの選手か.
	/// </summary>
	public static bool IsBarcodeAwards(long footballerId)
	{
		foreach (BarcodeAwardsData data in BarcodeAwardsDataManager.AllData)
		{
			if (data.footballer_id == footballerId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 今が期間内か（サーバーとの時差込み）. 空の日時は制限なし.
	/// </summary>
	public static bool CheckInPeriod(string start_at, string end_at)
	{
		// TIME_DIFFERENCE must be stored in TimeSpan format. An empty or missing value makes
		// TimeSpan.Parse throw.
		TimeSpan difference = TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"));
		DateTime now = DateTime.Now;
		// Both bounds are inclusive. Example: a start of 10:00 with a difference of 00:05 opens at
		// exactly 10:05 local time.
		if (!string.IsNullOrEmpty(start_at) && now < DateTime.Parse(start_at).Add(difference))
		{
			return false;
		}
		if (!string.IsNullOrEmpty(end_at) && DateTime.Parse(end_at).Add(difference) < now)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// プッシュ通知のバッジを消す. バッジは iOS の通知のもので、ほかの端末では何もしない.
	/// </summary>
	public static void ResetPushBadge()
	{
	}

	//==================================================
	// GameObject

	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// obj 以下を、reference と同じアクティブ状態・レイヤーにする.
	/// </summary>
	public static void SetActiveAndLayerRecursively(GameObject obj, GameObject reference)
	{
		// This reads activeSelf, so a reference under an inactive parent passes on its own flag.
		bool active = reference.activeSelf;
		int layer = reference.layer;
		SetLayerRecursively(obj, layer);
		obj.SetActiveRecursively(active);
	}

	public static void SetVisibleRecursively(GameObject obj, bool visible)
	{
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = visible;
		}
	}

	public static void SetRendererAndColliderRecursively(GameObject obj, bool enable)
	{
		SetVisibleRecursively(obj, enable);
		foreach (Collider collider in obj.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = enable;
		}
	}

	public static void SetParent(GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
	}

	/// <summary>
	/// 子孫から名前で探す（depth 階層まで）.
	/// </summary>
	public static GameObject SearchGameObjectInChildren(GameObject obj, string name, int depth)
	{
		// Depth 1 checks only direct children. Each level checks all of its children before
		// descending, so a direct child of obj beats any deeper match.
		if (depth <= 0)
		{
			return null;
		}
		foreach (Transform child in obj.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
		}
		foreach (Transform child in obj.transform)
		{
			GameObject found = SearchGameObjectInChildren(child.gameObject, name, depth - 1);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// 自分と子孫から、名前が name で T を持つものを探す.
	/// </summary>
	public static T SearchComponentInChildren<T>(GameObject obj, string name) where T : Component
	{
		// With true, the search includes obj itself and inactive objects, and the first component
		// with the name, in that order, is returned.
		foreach (T component in obj.GetComponentsInChildren<T>(true))
		{
			if (component.name == name)
			{
				return component;
			}
		}
		return null;
	}

	//==================================================
	// 画面

	/// <summary>
	/// UIカメラ（正射影のカメラ）と、その写す範囲の大きさ.
	/// </summary>
	public static Camera CalcUiCameraScreenSize(out float width, out float height)
	{
		width = 0.0f;
		height = 0.0f;
		foreach (Camera camera in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
		{
			if (camera.orthographic)
			{
				// Only the first orthographic camera found is used. Example: size 320 on a
				// 1136x640 screen gives a height of 640 and a width of 1136.
				height = camera.orthographicSize * 2.0f;
				width = height * Screen.width / Screen.height;
				return camera;
			}
		}
		return null;
	}

	/// <summary>
	/// size 以上で最小の 2 の累乗（テクスチャの大きさ）.
	/// </summary>
	public static int CalcTextureSize(int size)
	{
		int result = 1;
		// Example: size 100 doubles through 1, 2, 4 … 64 to return 128. An exact power of two
		// returns itself, and 0 or less returns 1.
		while (result < size)
		{
			result <<= 1;
		}
		return result;
	}
}
