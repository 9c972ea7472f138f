/*
 * Read-only master row that links a formation id and a Team.Roles value to the field player
 * numbers (0–9) filling that role. It is filled from serialized data through SerializeHelper.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// フォーメーション毎の役割（Team.Roles）を担う選手の番号
/// </summary>
[Serializable]
public class TeamTacticsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int formation_id;	// フォーメーション
	public readonly int role;			// Team.Roles
	public readonly int[] actors;		// フィールドプレイヤーの番号(0-9)

	//キャスト用
	private TeamTacticsData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected TeamTacticsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
