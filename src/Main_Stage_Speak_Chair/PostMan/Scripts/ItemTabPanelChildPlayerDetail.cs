/*
 * Shows a detail panel for one footballer item. activate brings the panel in, and setup fills the
 * name, year, stars, stat rows, skills, flag and position icons and the barcode icon from
 * CommonFootballerData. Creating the avatar is put off: setup stores the data in the static
 * _itemData, and Update builds the avatar once an AvatarController exists under the preview, then
 * clears the data. The OK and cancel handlers hand control to the listener or back to the parent
 * panel.
 */
using UnityEngine;

public class ItemTabPanelChildPlayerDetail : ItemTabPanelChild {
	public interface OnClickListener : OnClickListenerBase {
		void onCLickOk( ItemTabPanelChild itemTabPanelChild );
	}

	public GameObject			mAvatarPreview;
	public Label				mPlayerName;
	public Label				mPlayerYear;
	public Label[]				mPlayerParams = new Label[(int)Param.COUNT];
	public GameObject[]			mKeeperParams = new GameObject[2];
	public Label[]				mPlayerSkills = new Label[3];
	public	GameObject			barcodeIcon;		
	public	GameObject					mNationalityIcon;
	public	GameObject					mPositionIcon;
	public GameObject[]					mStars;
	
	/// <summary>
	/// Keeper captions, in the order setPlayerParamsLabel writes keeper values into slots 0 to 4.
	/// </summary>
	private static string[] sKeeperParamNames = new string[]{
		"C_BARCODE_LABEL_JUMP",
		"C_BARCODE_LABEL_TOUGHNESS",
		"C_BARCODE_LABEL_SAVING",
		"C_BARCODE_LABEL_STAMINA",
		"C_BARCODE_LABEL_DEFENSE",
	};
	/// <summary>
	/// Field player captions for slots KICK through STAMINA.
	/// </summary>
	private static string[] sFieldParamNames = new string[]{
		"C_BARCODE_LABEL_KICK",
		"C_BARCODE_LABEL_HEADING",
		"C_BARCODE_LABEL_SPEED",
		"C_BARCODE_LABEL_TOUGHNESS",
		"C_BARCODE_LABEL_STAMINA",
	};

	// アバター用セッティング情報
	static CommonFootballerData _itemData = null;

	private enum Keeper {
		JUMP = 0,
		TOUGHNESS,
		SAVING,
		STAMINA,
		DEFENSE,
		UNUSE_TOP,
		UNUSE1,
		UNUSE2,
		UNUSE3,
		UNUSE_BTM,
	}

	/// <summary>
	/// Indexes mPlayerParams, and COUNT (12) sizes that array. Keepers reuse the KICK to STAMINA
	/// slots for their own five values; the JUMP and SAVING slots are not written here.
	/// </summary>
	public enum Param {
		KICK = 0,
		HEADING,
		SPEED,
		TOUGHNESS,
		STAMINA,
		FINISH,
		ASSIST,
		CONTROL,
		DEFENSE,
		STRATEGY,
		JUMP,
		SAVING,
		COUNT,
	};

	public override void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false) {
		// Without a panel manager nothing happens, not even base.activate.
		if (mPanelManager == null) {
			return;
		}

		base.activate (parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());
		
		setup(itemData);
	}

	void Update() {
		PlayerAvatar.AvatarController avatarController = mAvatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (avatarController != null && _itemData != null) {
			ItemTabPanelChildAvatarDetail.createAvatar(null, mAvatarPreview, _itemData);
			_itemData = null;
		}
	}

	private void setup(CommonFootballerData itemData) {
		// アバター設定
		
		mAvatarPreview.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(mAvatarPreview, true);
		mAvatarPreview.SetActiveRecursively(true);

		// 星の数更新

		for( int i = 0; i < mStars.Length; ++i ) {
			// Star i is shown when i < rarity_id; for example, rarity 3 shows stars 0 to 2.
			GameStateManager.DeactivateChildren(mStars[i], (i < itemData.rarity_id));
			mStars[i].SetActiveRecursively((i < itemData.rarity_id));
		}

		_itemData = itemData;

		mPlayerName.Text = itemData.name;
		mPlayerYear.Text = itemData.playing_year;
		setPlayerParamsLabel (itemData, mPlayerParams, mKeeperParams, mPlayerSkills);
		mNationalityIcon.renderer.material.mainTexture = itemData.nationalityData.LoadIcon();
		mPositionIcon.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon( itemData.position_id );
		
		bool flag = false;
		int id = 0;

		// Only the exact type PcFootballerData is checked against IsBarcodeAwards; any other type,
		// including subclasses, shows the barcode icon.
		if (itemData.GetType () == typeof(PcFootballerData)) {
			id = ((PcFootballerData)itemData).id;
			
			if( Utility.IsBarcodeAwards( id ) )
			{
				flag = true;					
			}
		} else {
			flag = true;
		}
		
		Debug.LogWarning("isBarcode="+flag);
		
		if( flag )
		{
			GameStateManager.DeactivateChildren(barcodeIcon,true);
			barcodeIcon.SetActiveRecursively(true);					
		}
		else
		{
			GameStateManager.DeactivateChildren(barcodeIcon,false);
			barcodeIcon.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Static so that other panels can use it. For field players it shows rows FINISH to STRATEGY
	/// and writes ten values. For keepers it writes jump, toughness, saving, stamina and defense
	/// into the first five slots and hides rows 5 to 9. In both cases every other Label under each
	/// of the first five rows gets a caption, and every keeperParams object is hidden.
	/// </summary>
	public static void setPlayerParamsLabel(CommonFootballerData playerData, Label[] playerParams, GameObject[] keeperParams, Label[] playerSkills ) {
		bool isKeeper = (playerData.position_id == FootballerPositionType.GK);
		
		if (!isKeeper) {
			for (int i = (int)Param.FINISH; i <= (int)Param.STRATEGY; i++) {
				GameStateManager.DeactivateChildren(playerParams [i].transform.parent.gameObject, true);
				playerParams [i].transform.parent.gameObject.SetActiveRecursively (true);
			}
			playerParams [(int)Param.KICK].Text = playerData.kick.ToString ();
			playerParams [(int)Param.HEADING].Text = playerData.heading.ToString ();
			playerParams [(int)Param.SPEED].Text = playerData.speed.ToString ();
			playerParams [(int)Param.TOUGHNESS].Text = playerData.toughness.ToString ();
			playerParams [(int)Param.STAMINA].Text = playerData.stamina.ToString ();
			playerParams [(int)Param.FINISH].Text = playerData.finish.ToString ();
			playerParams [(int)Param.ASSIST].Text = playerData.assist.ToString ();
			playerParams [(int)Param.CONTROL].Text = playerData.control.ToString ();
			playerParams [(int)Param.DEFENSE].Text = playerData.defense.ToString ();
			playerParams [(int)Param.STRATEGY].Text = playerData.strategy.ToString ();
			
			for (int i = 0; i <= (int)Param.STAMINA; i++) {
				Label[] labels = playerParams [i].transform.parent.gameObject.GetComponentsInChildren<Label> ();
				foreach (Label label in labels) {
					if( label != playerParams[i] ) {
						label.Text = TextDataManager.Change (sFieldParamNames [i]);
					}
				}
			}
		} else {
			playerParams [(int)Param.KICK].Text = playerData.jump.ToString ();
			playerParams [(int)Param.HEADING].Text = playerData.toughness.ToString ();
			playerParams [(int)Param.SPEED].Text = playerData.saving.ToString ();
			playerParams [(int)Param.TOUGHNESS].Text = playerData.stamina.ToString ();
			playerParams [(int)Param.STAMINA].Text = playerData.defense.ToString ();
			
			for (int i = 0; i <= (int)Param.STAMINA; i++) {
				Label[] labels = playerParams [i].transform.parent.gameObject.GetComponentsInChildren<Label> ();
				foreach (Label label in labels) {
					if( label != playerParams[i] ) {
						label.Text =  TextDataManager.Change (sKeeperParamNames [i]);
					}
				}
			}

			for (int i = (int)Param.FINISH; i <= (int)Param.STRATEGY; i++) {
				GameStateManager.DeactivateChildren(playerParams [i].transform.parent.gameObject, false);
				playerParams [i].transform.parent.gameObject.SetActiveRecursively (false);
			}
		}
		
		foreach (GameObject obj in keeperParams) {
			GameStateManager.DeactivateChildren (obj, false);
			obj.SetActiveRecursively (false);
		}
		
		// スキル設定
		int[] skillIds = new int[] {
			playerData.skill_id1, playerData.skill_id2, playerData.skill_id3	
		};
		
		// Skills are filled only when there are exactly three labels. Ids of zero or below, and
		// unknown ids, are skipped, so later names move up; for example, ids (0, 12, 7) fill
		// labels 0 and 1, and label 2 is cleared.
		if (playerSkills.Length == skillIds.Length) {
			int idx = 0;
			foreach (int skill in skillIds) {
				if (skill > 0) {
					SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get (skill);
					if (skillData != null) {
						playerSkills [idx++].Text = skillData.name;
					}
				}
			}
			
			// 空も設定
			for (; idx < skillIds.Length; idx++) {
				playerSkills[idx].Text = string.Empty;
			}
		}
	}

	public void	onCLickOk() {
		if (mOnClickListener != null) {
			((OnClickListener)mOnClickListener).onCLickOk(this);
		}
	}

	/// <summary>
	/// Returns to the parent panel, passing 0.
	/// </summary>
	public void onCLickCancel() {
		mParent.backFromChild (0);
	}
}
