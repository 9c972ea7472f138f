/*
 * Shows a detail panel for an item with a 3D avatar preview that wears the item on the current
 * uniform, and lets the player equip the item or move on to the sale flow. activate brings the
 * panel in and runs setup, which moves the preview object under this panel, fills the texts and
 * picks one of two button sets. Update then builds the avatar once an AvatarController exists
 * under the preview. createAvatar, ApplyAvatar and cleanupAvatar are static and share the static
 * preview and uniform fields, so ItemTabPanelChildAvatarSaleConfirm can reuse the same preview
 * through getAvatarPreview.
 */
using UnityEngine;

using PlayerAvatar;

public class ItemTabPanelChildAvatarDetail : ItemTabPanelChild
{
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		void onCLickSale(ItemTabPanelChild itemTabPanelChild);
	}

	private const AnimationId AVATAR_ANIM_ID = AnimationId.C_Select;
	
	public UnityEngine.GameObject mAvatarPreview;
	public Label mItemName;
	public Label mItemDesc;

	public UnityEngine.GameObject mButtonOkCancel;
	public UnityEngine.GameObject mButtonOkCancelSale;

	private static UniformAvatarInfomation sAvatarOrgUniform;
	private static UniformAvatarInfomation sAvatarNewUniform;

	/// <summary>
	/// setup sets this to false, and Update sets it back to true after building the avatar, so the
	/// avatar is built once per setup and not on every frame.
	/// </summary>
	private bool crateAvatarFlg = true;

	public override void initialize(UIPanelManager panelManager, ItemTabPanelChild.OnClickListenerBase onClickListener)
	{
		base.initialize(panelManager, onClickListener);
		// With the static preview cleared, the next createAvatar builds a fresh avatar instead of
		// only replaying the animation.
		sAvatarPreview = null;
	}
	
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null) return;
		
		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);

	}

	void Update()
	{
		
		// Building waits until the preview has an AvatarController child. After that, createAvatar
		// runs only while crateAvatarFlg is false.
		AvatarController avatar = this.mAvatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();

		if (avatar != null) {
			if (!crateAvatarFlg) {
				createAvatar((ItemData)mCurrentItemData, mAvatarPreview, null);
				crateAvatarFlg = true;
			}
		}
	}

	private void setup(ItemData itemData)
	{
		// Asks Update to build the avatar again for this item.
		crateAvatarFlg = false;

		this.mAvatarPreview.transform.parent = this.GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(this.mAvatarPreview, true);
		this.mAvatarPreview.SetActiveRecursively(true);

		this.mItemName.Text = itemData.name;
		this.mItemDesc.Text = itemData.description;

		GameObject buttonRoot;
		// The sale button set is used only when the item is sellable and IsCanSaleAvater allows
		// it. The other button root is hidden, so only one set shows.
		if ((itemData.can_sell > 0) && IsCanSaleAvater(itemData))
		{
			GameStateManager.DeactivateChildren(mButtonOkCancel, false);
			mButtonOkCancel.SetActiveRecursively(false);
			buttonRoot = mButtonOkCancelSale;
		}
		else
		{
			GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
			mButtonOkCancelSale.SetActiveRecursively(false);
			buttonRoot = mButtonOkCancel;
		}

		// When the scene was opened for a specified item, changeButtonLabel relabels the chosen
		// button root.
		if (mParent.getSpecifiedItemId () > 0) {
			ItemTabPanelChild.changeButtonLabel(buttonRoot);
		}
	}

	/// <summary>
	/// Holding more than one of the item allows a sale. With one or fewer, the sale is refused
	/// while the user's uniform uses the item. Example: a stack of 2 returns true even if the item
	/// is worn; a stack of 1 that is worn returns false.
	/// </summary>
	private bool IsCanSaleAvater(ItemData _item)
	{
		if (_item == null)
		{
			return false;
		}
		
		if (GameStateManager.HaveItemStack(_item.id) > 1)
		{
			return true;
		}

		UserData userData = GameStateManager.UserData.Value;
		if (userData.CheckUniformUseItem(_item.id)) {
			return false;
			}
		
		return true;
	}

	public void onCLickOk()
	{

			// Works on a clone of the user data, so the live data changes only after the server
			// save succeeds.
			UserData userData = (UserData)GameStateManager.UserData.Value.Clone();
			ItemData itemData = (ItemData)mCurrentItemData;
			userData.SetUniformItem(itemData.id);

			mParent.sendSeveUser (userData, delegate (bool isSuccess) {

					if (!isSuccess) {
								return;
						}

					// After a successful save, only the uniform item sets are copied back into the
					// live user data. On failure nothing changes and the panel stays open.
					GameStateManager.UserData.Value.SetUniformItemSets (userData.GetUniformItemSets ());

					if (mParent.getSpecifiedItemId () > 0) {
							GameStateManager.GotoPrevScene ();
					} else {
							mParent.backFromChild (0);
					}

			});


	}
	
	public void onCLickCancel()
	{
		if (mParent.getSpecifiedItemId () > 0) {
				GameStateManager.GotoPrevScene ();
		} else {
				mParent.backFromChild (0);
		}
	}

	public void onCLickSale()
	{
		if(mOnClickListener != null) {
			((ItemTabPanelChildAvatarDetail.OnClickListener)mOnClickListener).onCLickSale(this);
		}
	}

	private static GameObject sAvatarPreview = null;

	public static GameObject getAvatarPreview()
	{
		return sAvatarPreview;
	}

	public static void cleanupAvatar()
	{
		sAvatarPreview = null;
		sAvatarNewUniform = null;
		sAvatarOrgUniform = null;
	}
	
	public static void createAvatar(ItemData itemData, GameObject avatarPreview, CommonFootballerData playerData)
	{
		 PlayerAvatar.AvatarController avatar = avatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
	
		 // Once a preview exists, the avatar is not rebuilt; only the select animation replays.
		 // initialize and cleanupAvatar clear the field.
		 if (sAvatarPreview != null) {
		 	 avatar.PlayAnimation(AVATAR_ANIM_ID);
			 return;
		 }
		
		PersonAvatarInfomation person;
		UniformAvatarInfomation uniform;

		bool gk = false;
		
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null) {
			
			// If a footballer is given, its position decides goalkeeper or not, and its look comes
			// from the PcFootballerData person or else the BarcodeFootballerData appearance.
			// Otherwise the item's avatar type decides, and the team's goalkeeper or first field
			// player supplies the look.
			if (playerData != null) {
				gk = playerData.position_id == FootballerPositionType.GK;
				if (playerData.GetType() == typeof(PcFootballerData)) {
					person = ((PcFootballerData)playerData).person;
				} else {
					person = ((BarcodeFootballerData)playerData).appearance;
				}

			} else {
				gk = itemData.avatar_player_type == PlayerAvatarType.GoalKeeper;
				TeamData teamData = GameStateManager.TeamData.Value;
				long footballerId = gk ? teamData.goalKeeper : teamData.fieldPlayers[0];
				OwnedFootballerData footballerData = GameStateManager.OwnedFootballerData.Value[footballerId];
				person = footballerData.commonData.person;
			}

			uniform = gk ? userData.keeper_uniform : userData.field_uniform;
		}
		else {
			// Without user data, entry 1 of the footballer and uniform-set master data supplies
			// the person and the uniform. gk is still false here, so the field uniform is taken.
			person = PcFootballerDataManager.Get(1).person;
			uniform = new UniformAvatarInfomation();
			UniformSetData uniformData = UniformSetDataManager.Get(1);
			uniform = gk ? uniformData.keeper_uniform : uniformData.field_uniform;
		}

		// sAvatarOrgUniform keeps the source uniform object. The preview works on a copy, so the
		// source stays untouched until ApplyAvatar copies the new values into it.
		sAvatarOrgUniform = uniform;
		uniform = copyUniform(new UniformAvatarInfomation(), sAvatarOrgUniform);
		
		// The item is applied only when no footballer is given.
		if(playerData == null){
		applyPartToUniform(itemData, uniform, gk);
		}

		sAvatarNewUniform = uniform;
		
		avatar.Infomation.SetInfomation(person);
		avatar.Infomation.SetInfomation(uniform);
		avatar.Infomation.Correct();
		avatar.Generate();
		avatar.PlayAnimation(AVATAR_ANIM_ID);
		
		UnityEngine.Animation[] animations = avatar.GetAnimations();
		// Every animation of the avatar is set to loop so the select pose keeps playing.
		foreach(UnityEngine.Animation anim in animations) {
			anim.wrapMode = WrapMode.Loop;
		}

		sAvatarPreview = avatarPreview;

	}
	
	public static void animateAvatar(GameObject avatarPreview)
	{
		PlayerAvatar.AvatarController avatar = avatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		avatar.PlayAnimation(AVATAR_ANIM_ID);
	}

	public static void ApplyAvatar()
	{
		// Copies the previewed uniform into the object that createAvatar read as the source
		// uniform. Call it only after createAvatar has set both static fields.
		copyUniform(sAvatarOrgUniform, sAvatarNewUniform);		
	}

	private static UniformAvatarInfomation copyUniform(UniformAvatarInfomation dst, UniformAvatarInfomation src)
	{
		dst.CopyFrom(src);
		return dst;
	}

	private static void applyPartToUniform(ItemData itemData, UniformAvatarInfomation uniform, bool isKeeper)
	{
		itemData.SetupUniform(ref uniform);
	}
}
