/*
 * Declares the interface each master-data database manager implements: its names and master
 * version, setup from downloaded text and a version, local save, load, clear and file deletion,
 * and a Region enum.
 */
using UnityEngine;


namespace DataBase
{
    #region "データベース名一覧"
    // 地域
    public enum Region{
        JP = 1,
        Kind,
        Start = 1
    }
    #endregion

    public interface IManagerBase {
		#region "プロパティ"		
        string DatabaseName {get;}
        string DatebaseNameWithLocale {get;}
		int MasterVersion { get; }
        #endregion

        #region "セーブ＆ロード"
        // セーブ
		void Save();
		// ロード
		bool Load();
		// クリア
		void Clear();
        // ローカルでダミーのマスタデータを生成する
        void LocalSetup();

        bool Setup(string text, int version);
        
        void DumpLog();

        void DeleteFile();
        #endregion
    }
}
