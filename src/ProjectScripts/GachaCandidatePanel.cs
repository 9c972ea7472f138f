/*
 * Fills the gacha candidate panel. initialize must come first, because setup returns early without
 * the scene and selectPlayer calls into it. setup sets the banner, builds the candidate list from
 * an eleven gacha's high/low groups or from the group id, writes price texts through setText, then
 * shows the first candidate. selectPlayer steps cyclically through the list and has the scene and
 * ItemTabPanelChildPlayerDetail display the chosen PC footballer.
 */
using System;
using Network;

/// <summary>
/// ガチャ 候補選択パネル: 選んだガチャ群のバナーと価格、出現する選手を左右の矢印で一人ずつ見せる
/// </summary>
public class GachaCandidatePanel : UnityEngine.MonoBehaviour {

	#region シリアライズフィールド
	public UnityEngine.Renderer			mPanelImage = null;		// ガチャ群バナー
	public UnityEngine.GameObject		mAvatarTrans = null;	// 表示Avatarの親
	public Label						mCandCaption;			// 出現強化版選手
	public Label						mCandAttention;			// 注意点
	public Label						mCandPriceComment;
	public Label						mCandRestComment;
	public Label[]						mPlayerParams = new Label[ 12 ];		// プレイヤーパラメータ
	public UnityEngine.GameObject[]		mKeeperParams = new UnityEngine.GameObject[ 2 ];		// ゴールキーパーパラメータ
	public Label[]						mPlayerSkills = new Label[ 3 ];		// スキル
	#endregion

	#region フィールド
	private GachaScene mGachaScene;
	/// <summary>
	/// Starts as an empty array so that selectPlayer before setup returns without touching the
	/// scene.
	/// </summary>
	private GachaData[] mGachaDatas = new GachaData[0];
	private int mSelectedPlayerNo;
	#endregion

	public void initialize(GachaScene gachaScene) {
		mGachaScene = gachaScene;
	}

	public void setup( GachaGroupData groupData, int categoryItemIndex, UnityEngine.Texture texPanel ) {
		if( mGachaScene == null ) {
			return;
		}

		if( mPanelImage != null ) {
			mPanelImage.material.mainTexture = texPanel;
		}

		// 選手ガチャリストを取得
		if( groupData.gacha_eleven_id > 0 ) {
			GachaElevensData gachaElevenData = GachaElevensDataManager.GetGachaElevensData( groupData.gacha_eleven_id );
			// When the group links to an eleven gacha, candidates come from its high and low group
			// ids instead of groupData.id.
			mGachaDatas = GachaDataManager.MakeList2( gachaElevenData.gacha_group_id_high, gachaElevenData.gacha_group_id_low, false );
		} else {
			mGachaDatas = GachaDataManager.MakeList( groupData.id, false );
		}

		bool isSpecialPrice = mGachaScene.judgeSpecialPrice( categoryItemIndex, true );
		bool isSpecialPriceCampaigns = mGachaScene.judgeSpecialPriceCampaigns( categoryItemIndex, true );
		setText( groupData, isSpecialPrice, isSpecialPriceCampaigns );

		// Reset before showing offset 0, so each setup starts on the first candidate rather than
		// wherever the previous group stopped.
		mSelectedPlayerNo = 0;
		selectPlayer( 0 );
	}

	private void setText( GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns ) {
		// Later rules win. A campaign replaces price with price_campaign, but a special price
		// overrides both with init_price. Otherwise init_price_campaign applies only when both the
		// campaign flag and IsGachaInitPrice hold.
		int price = groupData.price;
		if( CampaginSchedulesDataManager.IsGachaPrice( groupData.id ) ) {
			price = groupData.price_campaign;
		}
		if( isSpecialPrice ) {
			price = groupData.init_price;
		} else if( isSpecialPriceCampaigns && CampaginSchedulesDataManager.IsGachaInitPrice( groupData.id ) ) {
			price = groupData.init_price_campaign;
		}

		string priceText = string.Empty;
		// Categories not listed leave the price text empty.
		switch( (GachaScene.Category)groupData.category_id ) {
		case GachaScene.Category.FRIEND:
			// A friend gacha at special price switches to the free label but still formats the
			// chosen price.
			priceText = GachaScene.getFormatedText<int>( isSpecialPrice ? GachaScene.GACHA_LABEL_START_FRIEND_POINT_FREE : GachaScene.GACHA_LABEL_START_FRIEND_POINT, price );
			break;
		case GachaScene.Category.ELEVEN:
		case GachaScene.Category.PREMIUM:
		case GachaScene.Category.OLYMPIC:
			priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_BFB_POINT, price );
			break;
		case GachaScene.Category.SILVER:
			priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_CLUB_MONEY, price );
			break;
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:
			priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_GACHA_TICKET, price );
			break;
		}

		mCandCaption.Text = TextDataManager.Change( GachaScene.GACHA_LABEL_CAND_CAPTION );
		mCandAttention.Text = TextDataManager.Change( GachaScene.GACHA_LABEL_CAND_ATTENTION );
		mCandPriceComment.Text = priceText;
		// The remaining count comes from GachaScene.getRest with the same two price flags used for
		// the price.
		mCandRestComment.Text = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_REST, GachaScene.getRest( groupData, isSpecialPrice, isSpecialPriceCampaigns ) );
	}

	/// <summary>
	/// 表示する選手を offset だけ送る(端は反対側へ回る)
	/// </summary>
	public void selectPlayer( int offset ) {
		if( mGachaDatas == null || mGachaDatas.Length == 0 ) {
			return;
		}
		int count = mGachaDatas.Length;
		// The second modulo keeps the index in 0..count-1 for negative offsets. With count 5 at 0,
		// offset -1 gives (-1 + 5) % 5 = 4. At 4, offset +1 wraps to 0.
		mSelectedPlayerNo = ( ( mSelectedPlayerNo + offset ) % count + count ) % count;

		// Each candidate shows the PC footballer named by its pc_footballer_id, always in scene
		// display slot 0.
		PcFootballerData playerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( mGachaDatas[ mSelectedPlayerNo ].pc_footballer_id );
		mGachaScene.setPlayerDisplayInfo( 0, playerData );
		mGachaScene.createAvatar( mAvatarTrans, playerData );
		ItemTabPanelChildPlayerDetail.setPlayerParamsLabel( playerData, mPlayerParams, mKeeperParams, mPlayerSkills );
	}
}
