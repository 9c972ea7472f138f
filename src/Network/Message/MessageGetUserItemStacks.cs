/*
 * Fetches the item stacks under items and stores them keyed by item_id; in test mode the response
 * is ignored and ItemStacks becomes an empty dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// アイテム情報取得
	/// </summary>
	public class MessageGetUserItemStacks : Message
	{
		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUserItemStacks(Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(
			Command.GetUserItemStacks,
			callback,
			callbackErrorDialog
		)
		{
		}

		// result parameters

		/// <summary>
		/// 所持アイテム情報
		/// </summary>
		public Dictionary<int, ItemStack> ItemStacks { get; private set; }

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
				return false;

			Dictionary<int, ItemStack> s;
			if (!getUserItemStacks(data, out s))
				return false;
			// Assigned only after the full parse, so a failure keeps the earlier ItemStacks.
			ItemStacks = s;
			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		private static bool getUserItemStacks(IDictionary data, out Dictionary<int, ItemStack> stacks)
		{
			stacks = null;
			if (!NetworkTest.IsTest)
			{
				// アイテム情報
				List<object> dataList;
				if (!GetData(data, "items", out dataList))
					return false;
				Dictionary<int, ItemStack> s = new Dictionary<int, ItemStack>();
				// A null items value is treated as no items rather than a failure.
				if(dataList != null)
				{
					foreach (var stackSource in dataList)
					{
						var stackValue = stackSource as IDictionary;
						// One element that is not an object or fails to deserialize discards the
						// whole set and returns false.
						if (stackValue == null) { Debug.LogWarning("wrong stackSource"); return false; }
						ItemStack stack;
						if (!JsonHelper.FromJson(stackValue, out stack))
							return false;
						// Keyed by item_id; Dictionary.Add throws if two stacks share an item id.
						s.Add(stack.item_id, stack);
					}
				}
				stacks = s;
			}
			else
			{
				stacks = new Dictionary<int, ItemStack>();
			}
			return true;
		}
	}
}
