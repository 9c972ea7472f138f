/*
 * Serializable row of the assetbundles table: a bundle's file_name, four download file and version
 * pairs, and a file count, with deserialization deferred to SerializeHelper. Its two nested enums
 * name model parts and bundle kinds, each member tagged with a string key through a Label
 * attribute.
 */
using System;
using DataBase;

	[Serializable]
	public class AssetBundleData : DataBasis
	{
		public enum ModelType
		{
			[Label("tex_hair"  )]HAIR_TEXTURE ,	//!< ヘアテクスチャ
			[Label("tex_faceall")]FACEALL_TEXTURE ,//!< フェイステクスチャ
			[Label("tex_skin"  )]SKIN_TEXTURE ,	//!< スキンテクスチャ
			[Label("model_body")]BODY_MODEL ,	//!< 体モデル
			[Label("model_hair")]HAIR_MODEL ,	//!< ヘアモデル
			[Label("model_head")]HEAD_MODEL ,	//!< ヘッドモデル
			
			/// <summary>
			/// Equals the number of model types above, 6, and carries no Label.
			/// </summary>
			MAX	//!< 最大数
			
		};
		
		public enum Type
		{
		[Label("player")]PLAYER,	//!< ロビー用プレイヤーモデルなど
		[Label("sound")]SOUND ,		//!< サウンドデータ
		[Label("gacha")]GACHA ,		//!< ガチャ
		[Label("campaign")]CAMPAIGN ,		//!< キャンペーン
		[Label("stadium1")]STADIUM1,//!< ステージデータ
		[Label("stadium2")]STADIUM2,//!< ステージデータ
		[Label("stadium3")]STADIUM3,//!< ステージデータ
		[Label("stadium4")]STADIUM4,//!< ステージデータ
		/// <summary>
		/// TUTORIAL sits between STADIUM4 and STADIUM5, so the stadium values are not contiguous.
		/// Inserting or moving a member shifts the numeric value of every later one.
		/// </summary>
		[Label("tutorial")]TUTORIAL,//!< チュートリアル
		[Label("stadium5")]STADIUM5,//!< ステージデータ
		[Label("stadium6")]STADIUM6,//!< ステージデータ
		[Label("stadium7")]STADIUM7,//!< ステージデータ
		[Label("stadium8")]STADIUM8,//!< ステージデータ
		[Label("stadium9")]STADIUM9,//!< ステージデータ
		[Label("locale")]LOCALE,	//!< 各国語データ
		[Label("item")]ITEM,		//!< アイテムデータ
		[Label("cloth")]CLOTH,
		};
		
		public readonly int id;
		public readonly string file_name;
		public readonly string manage_download_file;
		public readonly int manage_version;
		public readonly string dev_download_file;
		public readonly int dev_version;
		public readonly string sta_download_file;
		public readonly int sta_version;
		public readonly string apple_download_file;
		public readonly int apple_version;
		public readonly int filenum;
		
		#region デシリアライズ関連(変更禁止)
		private AssetBundleData() {}
		protected AssetBundleData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
	}
