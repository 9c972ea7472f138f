/*
 * Holds the npc_footballers rows as CommonFootballerData with level and appearance ids. AfterSetup
 * runs the base setup, builds a new PersonAvatarInfomation in person from the appearance ids, and
 * then stores a SHA-256 string of the whole object in hashString. The hash is taken last, after
 * person is filled in.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class NpcFootballerData : CommonFootballerData
{
	public readonly int id;
	public readonly int level;

	public readonly int skin_id;
	public readonly int hair_shape_id;
	public readonly int hair_color_id;
	public readonly int hair_texture_id;
	public readonly int face_shape_id;
	public readonly int wrinkle_id;
	public readonly int eye_id;
	public readonly int eyebrow_id;
	public readonly int mouth_id;
	public readonly int beard_id;
	public readonly int face_all_id;
	/// <summary>
	/// The -1 initializer runs in both constructors before SerializeHelper.Constructor is called.
	/// In PcFootballerData the same value is named USE_DEFAULT_BODY.
	/// </summary>
	public readonly int body_id = -1; // M2PRE 2358対応 2012/06/11

	NpcFootballerData() {}
	protected NpcFootballerData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		this.person             = new PersonAvatarInfomation();
		this.person.skin_id      = this.skin_id     ;
		this.person.hair_shape_id  = this.hair_shape_id ;
		this.person.hair_color_id  = this.hair_color_id ;
		this.person.hair_texture_id= this.hair_texture_id;
		this.person.face_shape_id  = this.face_shape_id ;
		this.person.wrinkle_id     = this.wrinkle_id    ;
		this.person.eye_id         = this.eye_id        ;
		this.person.eyebrow_id     = this.eyebrow_id    ;
		this.person.mouth_id       = this.mouth_id      ;
		this.person.beard_id       = this.beard_id      ;
		this.person.face_all_id    = this.face_all_id   ;
		this.person.body_id        = this.body_id        ;	// M2PRE 2358対応 2012/06/11

		// Computed after person is assigned, so that assignment must stay above this line.
		hashString = Utility.GetSha256String(this);
	}
}

#region Manager
public class NpcFootballerDataManager : ManagerBase<NpcFootballerDataManager, NpcFootballerData>
{
    public NpcFootballerDataManager() : base("npc_footballers"){}

    /// <summary>
    /// The empty override does not call base.AfterSetup.
    /// </summary>
    public override void AfterSetup()
    {

    }
}
#endregion
