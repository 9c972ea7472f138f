/*
 * Sends the gacha play requests and the history requests, and hands their results to the owning
 * GachaScene. One play goes through a chain: sendPlayGacha or sendPlayGachaEleven sends the play
 * request, and its callback updates game state and the scene's result. It then asks for the
 * campaign histories, and that callback asks for the normal histories. The caller's callback runs
 * only when the last request in that chain succeeds. All requests share one stored callback and
 * the cached results, so a new send replaces whatever an earlier one stored.
 */
using System.Collections.Generic;
using Network;

public class GachaMessenger {

	#region 親
	/// <summary>
	/// Owning scene; its user-data refresh, button flag, cost and dialogs are used on every request
	/// outcome.
	/// </summary>
	private GachaScene mGachaScene;
	public GachaMessenger( GachaScene gachaScene ) {
		mGachaScene = gachaScene;
	}
	#endregion

	#region パブリックメソッド
	/// <summary>
	/// Signature of the callback that ends every chain; it receives the normal play histories just
	/// fetched.
	/// </summary>
	public delegate void OnMessageCompletedCallback( Dictionary< int, MessageGetGachaPlayHistories.GachaPlayHistory > gachaHistories );

	/// <summary>
	/// Returns null between a history send and its successful reply, because each send clears the
	/// cache first.
	/// </summary>
	public Dictionary< int, MessageGetGachaPlayHistories.GachaPlayHistory > getGachaHistories() {
		return mGachaHistories;
	}

	public Dictionary< int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory > getGachaCampaignsHistories() {
		return mGachaCampaignHistories;
	}

	public int getSelectedPlayerNo() {
		return mSelectedPlayerNo;
	}
	#endregion

	#region 通信成功時
	/// <summary>
	/// Clearing the cache first means a failed reply leaves it null rather than stale; the callback
	/// is stored so the reply handler can reach it.
	/// </summary>
	public void sendGetGachaPlayHistories( OnMessageCompletedCallback callback ) {
		mGachaHistories = null;
		mMessageOnCompletedCallback = callback;
		new MessageGetGachaPlayHistories( callbackGetGachaPlayHistories ).Send();
	}

	/// <summary>
	/// Returns true only when the histories arrived and the caller's callback was run; on failure
	/// it asks the scene to refresh user data and returns false.
	/// </summary>
	private bool callbackGetGachaPlayHistories( Message message ) {
		if( message.Command == Command.GetGachaPlayHistories ) {
			MessageGetGachaPlayHistories messageRm = ( MessageGetGachaPlayHistories )message;
			if( message.IsSuccess ) {
				// ガチャ履歴取得成功
				mGachaHistories = messageRm.GachaHistories;
				// This is the last step of every chain, so a play's caller is notified here.
				mMessageOnCompletedCallback( mGachaHistories );
				return true;
			}
			else {
				// ガチャ履歴取得失敗
				mGachaScene.updateUserData();
			}
		}
		return false;
	}
	#endregion

	#region 通信成功時
	/// <summary>
	/// Step between a play and the normal-history fetch; the stored callback is passed along
	/// unchanged.
	/// </summary>
	public void sendGetGachaPlayCampaignsHistories( OnMessageCompletedCallback callback ) {
		mGachaCampaignHistories = null;
		mMessageOnCompletedCallback = callback;
		new MessageGetCampaignGachaPlayHistories( callbackGetGachaPlayCampaignsHistories ).Send();
	}

	private bool callbackGetGachaPlayCampaignsHistories( Message message ) {
		if( message.Command == Command.GetGachaPlayHistories ) {
			MessageGetCampaignGachaPlayHistories messageRm = ( MessageGetCampaignGachaPlayHistories )message;
			if( message.IsSuccess ) {
				// ガチャ履歴取得成功
				mGachaCampaignHistories = messageRm.GachaHistories;

				// Chains on to the normal-history fetch, which will run the caller's callback when
				// it succeeds.
				sendGetGachaPlayHistories( mMessageOnCompletedCallback );
				return true;
			}
			else {
				// ガチャ履歴取得失敗
				mGachaScene.updateUserData();
			}
		}
		return false;
	}
	#endregion

	#region ガチャ実行
	/// <summary>
	/// Resets the result code and stores the group before sending, because the reply handler reads
	/// both.
	/// </summary>
	public void sendPlayGacha( GachaGroupData groupData, OnMessageCompletedCallback callback ) {
		mGachaGroupData = groupData;
		mResultCode = MessagePlayGacha.Status.NONE;
		mMessageOnCompletedCallback = callback;

		// The price type sent is 1 when the scene is using its own gold ticket, otherwise 0.
		int priceType = 0;
		if( mGachaScene.isUseMyGoldGacha ) {
			priceType = 1;
		}
		else {
			priceType = 0;
		}

		new MessagePlayGacha(
			callbackPlayGacha
			, groupData.id
			, priceType
			, mGachaScene.requestCost
		).Send();
	}

	/// <summary>
	/// On success with a status other than NONE, it finds the drawn player, applies the team join
	/// and user counters, gives the result to the scene and starts the history chain.
	/// Point-mismatch and out-of-period errors show a dialog and return true. Every other path
	/// clears the scene's button flag and returns false.
	/// </summary>
	private bool callbackPlayGacha( Network.Message message ) {
		if( message.Command == Command.PlayGacha ) {
			MessagePlayGacha messageRm = ( MessagePlayGacha )message;
			if( message.IsSuccess ) {
				// ガチャ実行成功
				if( (mResultCode = messageRm.GachaPcFootballerStatus) != MessagePlayGacha.Status.NONE ) {
					// The full list for the group is built so the drawn footballer's index can be
					// found in it; if nothing matches, mSelectedPlayerNo keeps its previous value.
					GachaData[] gachaDatas = GachaDataManager.MakeList( mGachaGroupData.id, false );		// 位置検索用

					// ランダムで選出された結果のガチャ対象選手の位置を取得
					for( int gachaPlayerIndex = 0; gachaPlayerIndex < gachaDatas.Length; gachaPlayerIndex++ ) {
						if( gachaDatas[ gachaPlayerIndex ].pc_footballer_id == messageRm.GachaPcFootballerId ) {
							// 見つけた
							mSelectedPlayerNo = gachaPlayerIndex;
							break;
						}
					}

					// カウンターのパラメータ取得
					int count = 0;            // 残数.
					int max = 0;            // 最大値.
					int init = 0;            // フリー提供回数.

					// 入団の場合.
					if( messageRm.GachaPcFootballerStatus == MessagePlayGacha.Status.JOINED_TEAM ) {
						// Only a JOINED_TEAM result adds the footballer to the owned set and
						// replaces the team data, and only when both arrive in the reply.
						OwnedFootballerData newFootball = messageRm.OwnedFootballer;

						if( newFootball != null && messageRm.TeamData != null ) {
							// 選手オーナー設定
							newFootball.SetupMyTeam();
							GameStateManager.OwnedFootballerData.Value.Add( newFootball.id, newFootball );

							// チームのデータもDLする
							messageRm.TeamData.ParamToWork( false );
							GameStateManager.TeamData.UpdateData( messageRm.TeamData );

						}

					}

					// ユーザ情報の新着数更新
					if( messageRm.MyData != null ) {
						// The new-item and invite counts come from the reply's user data, which
						// may be missing.
						GameStateManager.SetInboxNum( messageRm.MyData.user_box_cnt );
						GameStateManager.SetInvitedNum( messageRm.MyData.friend_invited_count );		// お誘い入団新着数


						UserData userData = GameStateManager.UserData.Value;
						if( userData != null ) {
							userData.tutorial2.CopyFrom( messageRm.MyData.tutorial2 );
						}
					}

					// ガチャ演出用に結果情報を入れる.
					mGachaScene.setResult( mResultCode, gachaDatas[ mSelectedPlayerNo ], count, max, init );

					// ガチャ履歴取得.
					sendGetGachaPlayCampaignsHistories( mMessageOnCompletedCallback );

					// The caller's callback has not run yet; it runs when the history chain
					// finishes.
					return true;
				}
			} else {
				// User data is refreshed on every failed play, before the error kind is checked.
				mGachaScene.getUserData();
				// エラー詳細によって処理を分ける
				if( messageRm.IsNgDiffPoint ) {
					// 手持ちポイント数と見積もり額が違う
					mGachaScene.isPushButton = false;
					diffErrorDialog( messageRm.StatusCode );
					return true;
				} else if( messageRm.IsOutOfPeriod ) {
					// 抽選開催期間ではない
					mGachaScene.isPushButton = false;
					mGachaScene.CallOutOfPeriodDialog();
					return true;
				}
			}

			// Reached for a success whose status is NONE and for unhandled errors, so the button
			// can be pressed again.
			mGachaScene.isPushButton = false;
		}
		return false;
	}

	#region 11連ガチャ通信
	/// <summary>
	/// Same flow as a single play, but no price type is sent; the reply holds one entry per draw.
	/// </summary>
	public void sendPlayGachaEleven( GachaGroupData groupData, OnMessageCompletedCallback callback )
	{
		mGachaGroupData = groupData;
		mResultCode = MessagePlayGacha.Status.NONE;
		mMessageOnCompletedCallback = callback;

		new MessagePlayGachaEleven(
			callbackPlayGachaEleven
			, groupData.id
			, mGachaScene.requestCost
		).Send();
	}
	
	/// <summary>
	/// Builds one ElevenResultData per draw whose status is not NONE, stores the list on
	/// GachaScene, then updates counters and starts the history chain. A point-mismatch failure
	/// shows the dialog and returns true, and other failures return false.
	/// </summary>
	private bool callbackPlayGachaEleven( Message message ) {
		if( message.Command == Command.PlayGachaEleven ) {
			MessagePlayGachaEleven messageRm = ( MessagePlayGachaEleven )message;
			if( message.IsSuccess ) {
				// ガチャ実行成功................。

				// 一時的に結果リストを格納
				List<GachaScene.ElevenResultData> resultList = new List<GachaScene.ElevenResultData>();

				int index;

				int i;
				for( i = 0; i < messageRm.ElevenDataList.Count; i++ )
				{
					GachaScene.ElevenResultData resultData = new GachaScene.ElevenResultData();

					MessagePlayGachaEleven.ElevenData elevenData = messageRm.ElevenDataList[ i ];

					//ガチャ結果を保存.
					GachaElevensData gachaElevenData = GachaElevensDataManager.GetGachaElevensData( mGachaGroupData.gacha_eleven_id );
					// Eleven-draw groups search a list combined from the high and low group ids
					// instead of the group's own list.
					GachaData[] gachaDatas = GachaDataManager.MakeList2( gachaElevenData.gacha_group_id_high, gachaElevenData.gacha_group_id_low, false );		// 位置検索用

					UnityEngine.Debug.LogWarning( "_data.gacha_result=" + elevenData.gacha_result + "i=" + i);
					UnityEngine.Debug.Log( "Result Gacha : " + ( MessagePlayGacha.Status )( elevenData.gacha_result ) );

					// A NONE draw is skipped and never added, so the stored list can hold fewer
					// than eleven entries.
					if( ( MessagePlayGacha.Status )( elevenData.gacha_result ) != MessagePlayGacha.Status.NONE)
					{
						// ランダムで選出された結果のガチャ対象選手の位置を取得
						for( index = 0; index < gachaDatas.Length; index++ ) {
							if( gachaDatas[ index ].pc_footballer_id == elevenData.pc_footballer_id ) {
								// 見つけた
								mSelectedPlayerNo = index;
								// Each entry keeps its own index, while mSelectedPlayerNo ends up
								// holding the last match found.
								resultData.SelectedPlayerNo = index;	// 選択ナンバーを格納
								break;
							}
						}

						// 入団の場合.
						if( (MessagePlayGacha.Status)(elevenData.gacha_result) == MessagePlayGacha.Status.JOINED_TEAM )
						{
							OwnedFootballerData newFootball = elevenData.user_footballer;

							if( newFootball != null && messageRm.TeamData != null )
							{
								// 選手オーナー設定
								newFootball.SetupMyTeam();
								GameStateManager.OwnedFootballerData.Value.Add( newFootball.id, newFootball );

								// チームのデータもDLする
								messageRm.TeamData.ParamToWork( false );
								GameStateManager.TeamData.UpdateData( messageRm.TeamData );

							}
						}

						resultData.gacha_result = elevenData.gacha_result;

						resultList.Add( resultData );
					}
				}

				// ガチャ演出用に結果情報を入れる.
				GachaScene.ElevenResultDataList = resultList;

				// デバッグ用に出す
				for( i = 0; i < resultList.Count; i++ )
				{
					UnityEngine.Debug.LogWarning( "resultList=" + resultList[i].SelectedPlayerNo );
					UnityEngine.Debug.LogWarning( "resultState=" + resultList[ i ].gacha_result );
				}

				// ユーザ情報の新着数更新
				if( messageRm.MyData != null ) {
					GameStateManager.SetInboxNum( messageRm.MyData.user_box_cnt );
					GameStateManager.SetInvitedNum( messageRm.MyData.friend_invited_count );		// お誘い入団新着数


					UserData userData = GameStateManager.UserData.Value;
					if( userData != null ) {
						userData.tutorial2.CopyFrom( messageRm.MyData.tutorial2 );
					}
				}

				// ガチャ履歴取得.
				sendGetGachaPlayCampaignsHistories( mMessageOnCompletedCallback );

				// As with a single play, the caller is notified only after both history fetches
				// succeed.
				return true;
			} else {
				mGachaScene.getUserData();
				// エラー詳細によって処理を分ける
				if( messageRm.IsNgDiffPoint ) {
					// 手持ちポイント数と見積もり額が違う
					mGachaScene.isPushButton = false;
					diffErrorDialog( messageRm.StatusCode );

					return true;
				}
			}

			mGachaScene.isPushButton = false;
		}
		return false;
	}
	#endregion


	#endregion

	#region フィールド
	/// <summary>
	/// Caches filled by the history replies and returned by the getters.
	/// </summary>
	private Dictionary< int, MessageGetGachaPlayHistories.GachaPlayHistory > mGachaHistories;
	private Dictionary< int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory > mGachaCampaignHistories;
	private GachaGroupData mGachaGroupData;
	/// <summary>
	/// Index of the drawn player in the group's list, written when a play reply succeeds.
	/// </summary>
	private int mSelectedPlayerNo;
	private MessagePlayGacha.Status mResultCode;

	/// <summary>
	/// One slot shared by every request; each send overwrites it.
	/// </summary>
	private OnMessageCompletedCallback mMessageOnCompletedCallback;

	/// <summary>
	/// 差異エラーダイアログ.
	/// </summary>
	private void diffErrorDialog(StatusCode statusCode)
	{
		// Chooses the message key by point type; any other status code keeps the default key, the
		// same one used for the BFB point case.
		string titleLabel = "C_GACHA_ERROR_DIFF_BFB_POINT";
		if( statusCode == StatusCode.GACHA_NG_DIFF_FRIEND_POINT )
		{
			// フレンドポイント不足
			titleLabel = "C_GACHA_ERROR_DIFF_FRIEND_POINT";
		}
		else if( statusCode == StatusCode.GACHA_NG_DIFF_CLUB_MOMEY )
		{
			// クラブマネー不足
			titleLabel = "C_GACHA_ERROR_DIFF_CLUB_MONEY";
		}
		else if( statusCode == StatusCode.GACHA_NG_DIFF_BFB_POINT )
		{
			// 桃フットコイン不足
			titleLabel = "C_GACHA_ERROR_DIFF_BFB_POINT";
		}

		// Closing the dialog reloads the gacha scene.
		DialogManager.Instance.CallAppliDialog(
			TextDataManager.Change( titleLabel )
			, SystemDialog.AppearanceType.Warning
			, SystemDialog.ButtonType.Ok
			, new Dialog.Callback( ( Dialog dialog,  int result ) => { GameStateManager.GotoScene( GameScene.Gachapon, true ); })
		);
	}
	#endregion
}
