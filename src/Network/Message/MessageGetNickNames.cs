/*
 * Requests the user's nickname list and turns the reply into CNickNameData objects. SendContent
 * sends only the standard URL parameters. When the reply arrives, CallbackNetworkContent passes
 * the raw dictionary to getUserNickNameList, which reads the "nicknames" array and converts each
 * element. Only a fully converted, non-null list is stored in m_nickNameList. The success flag is
 * never consulted: a missing key, a bad element or a null list is what makes the callback return
 * false.
 */
using System.Collections.Generic;


namespace Network
{
	//==================================================.
	// ニックネーム取得
	public class MessageGetNickNames : Message
	{
		// ニックネームのリスト.
		public List<CNickNameData> m_nickNameList{ get; private set; }

		// コンストラクタ.
		public MessageGetNickNames(Callback callback)
			: base(Command.GetNickNames, callback)
		{
		}
		//--------------------------------------------------.
		// ネットワークに送る内容.
		//--------------------------------------------------.
		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

			return true;
		}

		//--------------------------------------------------.
		// メッセージの受信の受け取り.
		//--------------------------------------------------.
		protected override bool CallbackNetworkContent(bool success, 
		                                               System.Collections.IDictionary data, 
		                                               StatusCode statusCode)
		{
			// 取得結果の読み取り.
			List<CNickNameData> nickNameTempList = new List<CNickNameData>();
			// The empty list created above is replaced through the out argument, so only the
			// helper's result is used here.
			if( !getUserNickNameList(data, out nickNameTempList) )
			{
				Debug.Log("<color=lime> Error SendContent GetData</color>");
				return false;
			}

			// In test mode the helper returns true without building anything and the list stays
			// null, so this branch makes the callback return false.
			if ( nickNameTempList == null) 
			{
				Debug.Log("<color=lime> Error Null nickNameDictionary </color>");
				return false;
			}else
			{
				Debug.Log("<color=lime>nickNameDictionary </color>");
			}

			m_nickNameList = nickNameTempList;
			return true;
		}

		
		//--------------------------------------------------.
		// ニックネームデータ取得.
		//-------------------------------------------------.
		static bool getUserNickNameList(System.Collections.IDictionary in_data, out List<CNickNameData> out_nickNameList)
		{
			// Set first so that every early return leaves the out value null.
			out_nickNameList = null;
			if( !NetworkTest.IsTest)
			{
				List<object> nickNameDicList;

				if( !GetData(in_data,"nicknames", out nickNameDicList) ) 
				{
					Debug.Log("<color=lime> Error nicknames GetData</color>");
					return false;
				}

				List<CNickNameData> out_nickNames = new List<CNickNameData>();

				// A single element that is not a dictionary or fails conversion aborts the whole
				// list, and no partial result is returned.
				foreach(var obj in nickNameDicList)
				{
					Debug.Log("<color=yellow>" + nickNameDicList.Count + "</color>");
					System.Collections.IDictionary iNickNames = obj as System.Collections.IDictionary;
					if (iNickNames == null) 
					{
						Debug.Log("<color=lime> Error Null iNickNames foreach</color>");
						return false;
					}
					CNickNameData nickNameData = null;
					if( !JsonHelper.FromJson<CNickNameData>(iNickNames, out nickNameData, null) )
					{
						Debug.Log("<color=lime> Error nickName FromJson</color>");
						return false;
					}
					out_nickNames.Add (nickNameData);
				}
				out_nickNameList = out_nickNames;
			}
			return true;
		}

	}
}
