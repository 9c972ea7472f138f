/*
 * Sends emblem and uniform changes, including only the items that were given. The constructor
 * fills new UniformItemSet instances with CopyFrom, so the request does not keep the caller's
 * objects. SendContent builds the body from the fields that are set. The callback reads back the
 * updated user data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ユニフォーム情報送信.
	/// </summary>
	public class MessageSaveUserUniform : Message
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="callback">コールバック</param>
		/// <param name="id">エンブレムID</param>
		/// <param name="field">ユニフォームデータ(フィールド)</param>
		/// <param name="keeper">ユニフォームデータ(キーパー)</param>
		public MessageSaveUserUniform(Callback callback, int id, UniformItemSet field, UniformItemSet keeper) 
			: base(Network.Command.SaveUserUniform, callback, null)
		{
			emblemId = id;
			if (field != null)
			{
				// A null field or keeper set means that uniform is left out of the request.
				field_uniform_items = new UniformItemSet();
				field_uniform_items.CopyFrom(field);
			}
			if (keeper != null)
			{
				keeper_uniform_items = new UniformItemSet();
				keeper_uniform_items.CopyFrom(keeper);
			}
		}

		public UserData UserData
		{
			get;
			private set;
		}

		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(Command);

			// When nothing was given, it returns true with data left as passed in and no body
			// built.
			if (emblemId == 0 && field_uniform_items == null && keeper_uniform_items == null)
			{
				//変更項目が指定されていないので、送信を中止する
				return true;
			}
			
			// Each key is added only when its item is set; emblem ID 0 means no emblem change.
			data = new Dictionary<string, object>();
			if (emblemId != 0)
			{
				data.Add("emblem_id", emblemId);
			}
			if (field_uniform_items != null)
			{
				// The uniform sets are nested as serialized dictionaries within the body.
				data.Add("field_uniform_items", JsonHelper.ToJson( field_uniform_items));
			}
			if (keeper_uniform_items != null)
			{
				data.Add("keeper_uniform_items", JsonHelper.ToJson(keeper_uniform_items));
			}
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}
			
			UserData userData;
			if(MessageGetUser.GetUserData(data, out userData) == false)
			{
				return false;
			}
			
			UserData = userData;

			return true;
		}
		
		/// <summary>
		/// These fields are marked JsonNonSerialized; SendContent adds them to the body by hand.
		/// </summary>
		[JsonNonSerialized]
		private int emblemId;
		
		[JsonNonSerialized]
		private UniformItemSet field_uniform_items;

		[JsonNonSerialized]
		private UniformItemSet keeper_uniform_items;
	}
}
