using System;
using System.Runtime.Serialization;

/// <summary>
/// チュートリアル2の課題（id は課題番号）
/// </summary>
[Serializable]
public class Tutorial2Data : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;			// 課題名
	public readonly string description;		// 説明
	public readonly string award_name;		// 報酬名
	public readonly string icon;			// 報酬アイコン（Resources のパス）

	//キャスト用
	private Tutorial2Data()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected Tutorial2Data(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
