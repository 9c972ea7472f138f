/*
 * Serializable row of the banner_types table, holding display, link and campaign settings.
 * LoadIcon fetches the banner texture, preferring a local asset bundle and falling back to
 * Resources.
 */
using System;
using DataBase;

	[Serializable]
	public class BannerTypesData : DataBasis
	{
		public readonly int id;
		public readonly int seq;
		public readonly string file_name;
		public readonly string url;
		public readonly string scene_name;
		public readonly int type;
		public readonly int campaign_type;
		public readonly int campaign_target_id;
		public readonly int assetbundle_id;
		public readonly string description;
		
		/// <summary>
		/// Resources folder, used only when no banner bundle is found locally.
		/// </summary>
		public static readonly string RESOURCE_TEXTURE_PATH = "Top/Banner/";
		
		#region デシリアライズ関連(変更禁止)
		private BannerTypesData() {}
		protected BannerTypesData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
		
		
		/// <summary>
		/// バナーリソースをロード
		/// </summary>
		public UnityEngine.Texture LoadIcon()
		{
			UnityEngine.Texture icon = null;
			
			string path = this.file_name;
			Debug.Log ("<color=lime>" + string.Format( "banner{0}", assetbundle_id ) + "</color>");
			
			// Asset bundleから画像をロードする
			UnityEngine.AssetBundle ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(string.Format( "banner{0}", assetbundle_id  ));
			
			if(ab == null)
			{
				// Fallback path, e.g. file_name "a" becomes "Top/Banner/a".
				path = $"{RESOURCE_TEXTURE_PATH}{path}";
				icon = UnityEngine.Resources.Load(path) as UnityEngine.Texture;
			}
			else
			{
				icon = ab.Load(path) as UnityEngine.Texture;
				Debug.Log ("<color=cyan>" + $"BannerTypesData#LoadIcon Read OK = {path}" + "</color>");
			}
			
			if (icon == null)
			{
				Debug.Log($"BannerTypesData#LoadIcon not found path = {path}");
			}
				
			// Null when neither source had the texture, so callers must handle it.
			return icon;
		}
	}
