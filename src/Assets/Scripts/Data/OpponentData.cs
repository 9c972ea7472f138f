/*
 * Holds an opponent's user, team, owned footballers and barcode footballer data. The footballers
 * live in two forms: the serialized array and a dictionary keyed by footballer ID that is not
 * serialized. AfterSetup sets up each footballer against the barcode data and then rebuilds that
 * dictionary from the array.
 */
using System.Collections.Generic;

/// <summary>
/// サーバから下ろされてくる対戦相手のデータ
/// </summary>
[JsonSerializableAttribute]
public class OpponentData : IDataAfterSetup
{
	/// <summary>
	/// 対戦相手のユーザ情報
	/// </summary>
	public readonly UserData user;
	/// <summary>
	/// 対戦相手のチーム情報
	/// </summary>
	public readonly TeamData user_team;
	/// <summary>
	/// 対戦相手の育成済みFP情報
	/// </summary>
	public readonly OwnedFootballerData[] user_footballers;
	/// <summary>
	/// 対戦相手のGKが使用するバーコード
	/// </summary>
	public readonly BarcodeFootballerData[] barcode_footballers;
	/// <summary>
	/// 対戦相手の育成済みFP情報をIDで取得できるように保持しておくヴァリアブル
	/// </summary>
	[JsonNonSerializedAttribute]
	public Dictionary<long, OwnedFootballerData> userFootballers = new Dictionary<long, OwnedFootballerData>();

	public OpponentData() {}
	/// <summary>
	/// Stores the passed dictionary itself as userFootballers and fills the array from its values
	/// in enumeration order.
	/// </summary>
	public OpponentData(UserData _user, TeamData _user_team, Dictionary<long, OwnedFootballerData> _user_footballers, BarcodeFootballerData[] _barcode_footballers ) {
		user = _user;
		user_team = _user_team;
        userFootballers = _user_footballers;
		barcode_footballers = _barcode_footballers;

		int cnt = 0;

		Dictionary<long, OwnedFootballerData> userFootBallors = _user_footballers;
		Debug.Log("OwnedFootballerData cnt = " + userFootBallors.Count);
		this.user_footballers = new OwnedFootballerData[userFootBallors.Count];
		
		foreach(OwnedFootballerData fp in userFootBallors.Values)
		{
			user_footballers[cnt++] = fp;
		}
	}

	/// <summary>
	/// Needs user_footballers to be non-null. A duplicate id makes Add throw ArgumentException, and
	/// the new dictionary replaces any earlier one.
	/// </summary>
	public void AfterSetup()
	{
		foreach(OwnedFootballerData o_fp in user_footballers)
		{
			o_fp.SetupOtherTeam(barcode_footballers);
		}
		
        Dictionary<long, OwnedFootballerData> tempFootballer = new Dictionary<long, OwnedFootballerData>();
        foreach (OwnedFootballerData fp in user_footballers)
        {
            tempFootballer.Add(fp.id, fp);
        }
		userFootballers = tempFootballer;
	}

	override public string ToString() {
		return Utility.ToDefaultString(this);
	}
}
