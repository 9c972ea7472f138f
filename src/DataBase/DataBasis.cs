using System;

namespace DataBase
{
	/// <summary>
	/// マスタデータ１レコードの基底クラス
	/// readonlyフィールドはManagerBaseがテーブルの同名の列から埋める
	/// </summary>
	[Serializable]
	public abstract class DataBasis : IDataAfterSetup
	{
		// 改ざんチェック用の値（AfterSetupで作り、CheckHashで比べる）
		[NonSerialized]
		protected string hashString;

		protected DataBasis()
		{
		}

		/// <summary>
		/// db読み込み直後呼び出し処理
		/// </summary>
		public virtual void AfterSetup()
		{
		}

		/// <summary>
		/// 読み込み後に値が書き換えられていないか
		/// </summary>
		public virtual bool CheckHash()
		{
			return true;
		}
	}
}
