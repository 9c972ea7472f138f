/*
 * Declares the read-only row type for a login bonus (required login days, name, description) and a
 * manager with no extra lookups. The bonus's items sit in rows carrying a matching login_bonus_id.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LoginBonusData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int login_days;
	public readonly string name;
	public readonly string description;
	
	private		LoginBonusData(){}

	protected LoginBonusData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LoginBonusDataManager : DataBase.ManagerBase<LoginBonusDataManager, LoginBonusData>
{
	public LoginBonusDataManager() : base("login_bonuses", 1)
	{
	}
}
