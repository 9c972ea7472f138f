/*
 * Holds the skin, hair, face and body part ids of one avatar. Clone makes a new instance and fills
 * it through CopyFrom. CopyFrom copies every field by value, so the original and the copy can then
 * change independently.
 */
using System ;

[JsonSerializable]
public class PersonAvatarInfomation : ICloneable
{
	// スキン
	public int skin_id ;

	// 髪の毛
	public int hair_shape_id ;
	public int hair_color_id ;
	public int hair_texture_id ;

	// 顔
	public int face_shape_id ;
	/// <summary>
	/// JsonNonSerialized applies only to the next field, so face_all_id is left out of JSON. Of the
	/// per-part fields below, only nose_shape_id and body_id are also excluded.
	/// </summary>
	[JsonNonSerialized]
	public int face_all_id ;

	// 顔パーツの分割データから抜く
	[JsonNonSerialized]
	public int nose_shape_id ;	// 鼻
	public int wrinkle_id ;		// しわ
	public int eye_id ;			// 目
	public int eyebrow_id ;		// 眉
	public int mouth_id ;		// 口
	public int beard_id ;		// ヒゲ
	/// <summary>
	/// body_id starts at -1 and is not serialized, unlike the part ids just above it.
	/// </summary>
	[JsonNonSerialized]
	public int body_id = -1 ;	// 体

	public PersonAvatarInfomation()
	{
	}

	/// <summary>
	/// 文字列で中身を表現する
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}

	/// <summary>
	/// クローン
	/// </summary>
	public object Clone()
	{
		PersonAvatarInfomation newInfo = new PersonAvatarInfomation() ;
		newInfo.CopyFrom( this ) ;
		
		return newInfo ;
	}

	/// <summary>
	/// コピー
	/// </summary>
	public void CopyFrom( PersonAvatarInfomation src )
	{
		// スキン
		skin_id = src.skin_id;

		// 髪
		hair_shape_id = src.hair_shape_id;
		hair_color_id = src.hair_color_id;
		hair_texture_id = src.hair_texture_id;

		// 顔
		face_shape_id = src.face_shape_id;
		face_all_id = src.face_all_id;

		// 顔の分割データから抜く
		nose_shape_id = src.nose_shape_id;
		wrinkle_id = src.wrinkle_id;
		eye_id = src.eye_id;
		eyebrow_id = src.eyebrow_id;
		mouth_id = src.mouth_id;
		beard_id = src.beard_id;

		body_id = src.body_id;
	}


}
