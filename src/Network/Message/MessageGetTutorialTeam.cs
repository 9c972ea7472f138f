/*
 * Requests the tutorial team and, when the response succeeds, fills TeamData, OwnedFootballers
 * keyed by footballer id, Formations, and the field and keeper uniform item sets.
 * CallbackNetworkContent calls the public static parsers one after another and stops at the first
 * that returns false, so properties set earlier stay filled while later ones keep their previous
 * values. Each parser checks NetworkTest.IsTest and in test mode ignores the response, giving a
 * SetTest team, empty collections or a null uniform. UpdateWorkUniform builds FieldUniform and
 * KeeperUniform from the parsed item sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

namespace Network
{
	/// <summary>
	/// チュートリアルチーム
	/// </summary>
	public class MessageGetTutorialTeam : Message
	{
		/// <summary>
		/// エリップ内で使用するフィールドプレイヤー用のユニフォーム
		/// </summary>
		[JsonNonSerializedAttribute]
		public UniformAvatarInfomation FieldUniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);

		/// <summary>
		/// エリップ内で使用するキーパーのユニフォーム
		/// </summary>
		[JsonNonSerializedAttribute]
		public UniformAvatarInfomation KeeperUniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);

		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetTutorialTeam(Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(
			Command.GetTutorialTeam,
			callback,
			callbackErrorDialog
		)
		{
		}

		// result parameters

		/// <summary>
		/// チーム
		/// </summary>
		public TutorialTeamData TeamData { get; private set; }

		/// <summary>
		/// 自分が所持しているフットボーラー
		/// </summary>
		public Dictionary<long, TutorialFootballerData> OwnedFootballers { get; private set; }

		/// <summary>
		/// 自分が所持しているフォーメーション
		/// </summary>
		public List<int> Formations { get; private set; }

		/// <summary>
		/// 自分のフィールドプレイヤー用のユニフォーム
		/// </summary>
		public UniformItemSet field_uniform_items { get; private set; }

		/// <summary>
		/// 自分のキーパー用のユニフォーム
		/// </summary>
		public UniformItemSet keeper_uniform_items { get; private set; }

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed request returns false without reading data, so every result property keeps
			// its previous value.
			if (!success)
				return false;

			TutorialTeamData team_data;
			if (!GetTeamData(data, out team_data))
				return false;
			TeamData = team_data;

			Dictionary<long, TutorialFootballerData> footballers;
			if (!GetOwnedFootballerData(data, out footballers))
				return false;
			OwnedFootballers = footballers;

			List<int> formations;
			if (!GetFormationData(data, out formations))
				return false;
			Formations = formations;

			UniformItemSet field_uniform_items;
			// Both uniform sets go through the same parser with different key names, so a missing
			// keeper entry fails the callback after the field set has already been stored.
			if (!GetUniformData(data, out field_uniform_items, "field_uniform_items"))
				return false;
			this.field_uniform_items = field_uniform_items;

			UniformItemSet keeper_uniform_items;
			if (!GetUniformData(data, out keeper_uniform_items, "keeper_uniform_items"))
				return false;
			this.keeper_uniform_items = keeper_uniform_items;

			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		public static bool GetTeamData(IDictionary data, out TutorialTeamData team)
		{
			team = null;
			// Outside test mode the team is read from the user_team key, and any parse failure
			// returns false.
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out team, "user_team"))
					return false;
			}
			else
			{
				team = new TutorialTeamData().SetTest();
			}
			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, TutorialFootballerData> footballers)
		{
			footballers = null;
			if (!NetworkTest.IsTest)
			{
				List<object> user_footballer_data_list;
				// The footballers arrive as a JSON array under user_footballers; each element must
				// be an object or the whole parse fails.
				if (!GetData(data, "user_footballers", out user_footballer_data_list))
					return false;
				Dictionary<long, TutorialFootballerData> f = new Dictionary<long, TutorialFootballerData>();
				foreach (var footballerSource in user_footballer_data_list)
				{
					var footballerValue = footballerSource as IDictionary;
					if (footballerValue == null) { Debug.LogWarning("wrong footballerSource"); return false; }
					TutorialFootballerData footballer;
					if (!JsonHelper.FromJson(footballerValue, out footballer))
						return false;
					// Keyed by footballer id; Dictionary.Add throws on a repeated id instead of
					// returning false.
					f.Add(footballer.id, footballer);
				}
				footballers = f;
			}
			else
			{
				footballers = new Dictionary<long, TutorialFootballerData>();
			}
			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;
			if (!NetworkTest.IsTest)
			{
				List<object> data_list;
				if (!GetData(data, "formation_ids", out data_list))
					return false;
				List<int> f = new List<int>();
				try
				{
					// Convert.ToInt32 turns numeric JSON values into ints, for example 4L or 4.0
					// become 4 and a null element becomes 0; a non-numeric string throws and is
					// caught below.
					foreach (var v in data_list)
						f.Add(Convert.ToInt32(v));
				}
				catch (Exception e)
				{
					// The log shows the list object and the exception, and the whole formation
					// list is discarded rather than keeping the ids converted so far.
					Debug.LogWarning(string.Format("wrong formation_ids idnt=[{0}] e={1}", data_list, e));
					return false;
				}
				formations = f;
			}
			else
			{
				formations = new List<int>();
			}
			return true;
		}

		/// <summary>
		/// ユニフォームデータ取得
		/// </summary>
		public static bool GetUniformData(IDictionary data, out UniformItemSet uniform, string fieldName)
		{
			uniform = null;
			// Unlike the other parsers there is no test branch that creates a value, so in test
			// mode uniform stays null and the call still succeeds.
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out uniform, fieldName))
					return false;
			}
			return true;
		}

		/// <summary>
		/// ユニフォームデータ更新
		/// </summary>
		private void UpdateWorkUniform()
		{
			this.field_uniform_items.SetupUniform(ref this.FieldUniform);
			this.keeper_uniform_items.SetupUniform(ref this.KeeperUniform);
		}
	}
}
