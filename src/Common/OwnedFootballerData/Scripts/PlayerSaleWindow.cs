/*
 * Shows a sale window for one owned player and runs the sale. UpdateTheInformation moves the
 * player object onto BALL_LAYER and places the avatar camera according to the animation that is
 * playing. It then fills the labels, icons and stars and stores the sale price. OnClickSaleButton
 * checks IsCanSalePlayer, asks for confirmation and sends a sell request. On success,
 * CallbackSellItem fetches the team, and CallbackGetTeamData refreshes local data, shows a success
 * dialog and closes with result 1. CloseTheWindow restores the layer, deselects the player, calls
 * the callback and destroys the window, and isPushButton keeps it from running while a sale dialog
 * is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSaleWindow : MonoBehaviour {
	/// <summary>
	/// The callback receives result, which stays 0 unless the sale completes and
	/// CallbackGetTeamData sets it to 1.
	/// </summary>
	public delegate void Callback( int _result );

	public GameObject	thisPlayer;
	public OwnedFootballerData	playerData;
	
	public PlayerNameLabel		theName;
	
	public PlayerParameterRenderer[] FieldPlayerParameters;
	public PlayerParameterRenderer[] GoalKeeperParameters;
	public PlayerParameterRenderer parametersLevel;
	public PlayerParameterRenderer exp;
	
	public  PlayerParameterTextLabel	labelsL, labelsR, labelsGK;
	public	PlayerParameterTextLabel	labelsLevel;
	public	PlayerParameterTextLabel	labelsEXP;
	public	PlayerParameterTextLabel	labelsLvMax;
	public GameObject                   iconSkillBall;
	
	public Label labelsNotPresent;
	public Label labelYear;
	
	public PlayerInformationCamera	avatarCamera;
	// アバターのズレ量を指定
	public float cameraOffsetX;
	public float cameraOffsetY;
	public float cameraW;
	public float cameraH;

	/// <summary>
	/// The player and its children, apart from objects tagged Stadium, are moved to this layer
	/// while the window is open, and oldLayer holds the layer to restore on close.
	/// </summary>
	public static readonly int	BALL_LAYER	= 30;

	public Label skill1;
	public Label skill2;
	public Label skill3;

	private int				oldLayer;

	public GameObject	barcodeIcon;		
	public	GameObject					positionIcon;
	public	GameObject					nationalityIcon;

	public GameObject starPrefab;
	public GameObject screenMaskPrefab;
	private GameObject screenMaskObject;

	public GameObject saleButton;
	private int sellPrice;
	public Label labelSell;
	/// <summary>
	/// Copied from the player component; values of 15 or more make CloseTheWindow hide the player
	/// again.
	/// </summary>
	private int				positonID;

	// 保持している選手情報
	private OwnedFootballerData ownedData;

	// 閉じた時に呼ばれるコールバック関数
	private Callback callback = null;

	// 複数回押下対策
	private bool isPushButton = false;

	// 結果
	private int result;

	// ポイント
	private long newGamePoint;


	/// <summary>
	/// The mask is made a child so it is destroyed with the window, and CloseTheWindow is
	/// registered with the escape handler so a back action closes the window; CloseTheWindow
	/// removes that registration.
	/// </summary>
	public void Awake()
	{
		screenMaskObject = Instantiate( screenMaskPrefab ) as GameObject;
		screenMaskObject.transform.parent = gameObject.transform;

		EscapeHandler.Instance.Push(CloseTheWindow);
	}

	// 全情報を設定して開く
	public void UpdateTheInformation( OwnedFootballerData _data, GameObject player, int _price, Callback _callback = null)
	{
		Debug.Log("UpdateTheInformation");
		thisPlayer = player;
		// oldLayer is read only from the root before SetLayer overwrites it, so on close every
		// child gets the root's old layer.
		oldLayer = thisPlayer.layer;
		SetLayer(thisPlayer, BALL_LAYER);

		ownedData = _data;
		callback = _callback;

		// The offsets are reset on every call; Y starts at 64 and each matched animation adds a
		// fixed amount plus kakimasen_isa (-10), e.g. half speed gives 64 + 15 - 10 = 69. The
		// camera is parented to the player for every matched animation except C_Select.
		cameraOffsetX=0;
		cameraOffsetY=64f;

		PlayerAvatar.AvatarController action = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if( action != null )
		{
			
			float kakimasen_isa = -10;

			if ( action.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Fullspeed))
			{

				cameraOffsetY+=0+kakimasen_isa;
				avatarCamera.transform.parent = player.transform;
			}
			else if( action.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Halfspeed))
			{
				cameraOffsetY+=15f+kakimasen_isa;
				avatarCamera.transform.parent = player.transform;
			}
			else if( action.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Walk))
			{
				
				cameraOffsetY+=22f+kakimasen_isa;
				avatarCamera.transform.parent = player.transform;
			}
			else if( action.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Decline))
			{
				cameraOffsetY+=20f+kakimasen_isa;
				
				avatarCamera.transform.parent = player.transform;
			}
			else if( action.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.C_Select))
			{
				
				cameraOffsetY+=50f+kakimasen_isa;
				
			}
			else
			{
				Debug.Log("not found");
			}

		 }

		avatarCamera.transform.position = transform.position;

		// Places the camera at the player's x and y plus the offsets, keeping the window's z.
		avatarCamera.transform.position= new Vector3(player.transform.position.x  + cameraOffsetX,  player.transform.position.y +  cameraOffsetY,transform.position.z); 

		avatarCamera.UpdateSetting();

		PlayerParameterRenderer.GetPlayerParameters( player, false );
		PlayerDragAndDrop.windowOn = true;

		bool isMaxLevel = false;
		int skill_slot_number=-1;

		// Each kind shows its own parameter renderers and labels and destroys those of the other
		// kind.
		FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
		if(fieldPlayer)
		{
			fieldPlayer.Selected();

			// playerData is looked up by NumberInTheClub in the global owned-footballer data,
			// separately from ownedData, which the sale flow uses.
			playerData = GameStateManager.OwnedFootballerData.Value[ fieldPlayer.NumberInTheClub];
			if( playerData != null ) 
			{
				skill_slot_number = playerData.skill_slot_number;
			}
			skill1.Text = fieldPlayer.GetSkillNameByIndex(0);
			skill2.Text = fieldPlayer.GetSkillNameByIndex(1);
			skill3.Text = fieldPlayer.GetSkillNameByIndex(2); 

			foreach( PlayerParameterRenderer prarm in FieldPlayerParameters )
			{
				if(prarm)
				{
					prarm.ShowTheNumber();
				}
			}

			foreach( PlayerParameterRenderer prarm in GoalKeeperParameters )
			{
				if(prarm)
				{
					Destroy(prarm.gameObject);
				}
			}

			Destroy(labelsGK.gameObject);
			labelsL.ShowTheLabel(player);
			labelsR.ShowTheLabel(player);
			SetupIcons(fieldPlayer);

			positonID = fieldPlayer.positionID;
			isMaxLevel = (fieldPlayer.CurrentLevel >= fieldPlayer.MaxLevel);
		}
		else
		{
			// If the object has neither component, no per-kind setup runs and skill_slot_number
			// stays -1, but labelsGK is still shown.
			GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();
			if( goalKeeper )
			{
				goalKeeper.Selected();

				playerData = GameStateManager.OwnedFootballerData.Value[ goalKeeper.NumberInTheClub];
				if( playerData != null ) 
				{
					skill_slot_number = playerData.skill_slot_number;
				}
				skill1.Text = goalKeeper.GetSkillNameByIndex(0);
				skill2.Text = goalKeeper.GetSkillNameByIndex(1);
				skill3.Text = goalKeeper.GetSkillNameByIndex(2);

				foreach( PlayerParameterRenderer prarm in GoalKeeperParameters )
				{
					if(prarm)
					{
						prarm.ShowTheNumber();
					}
				}

				foreach( PlayerParameterRenderer prarm in FieldPlayerParameters )
				{
					if(prarm)
					{						
						Destroy(prarm.gameObject);
					}
				}

				Destroy(labelsL.gameObject);
				Destroy(labelsR.gameObject);
				SetupIcons(goalKeeper);

				positonID = goalKeeper.positionID;
				isMaxLevel = (goalKeeper.CurrentLevel >= goalKeeper.MaxLevel);
			}

			labelsGK.ShowTheLabel(player);
		}

		theName.UpdatePlayerName( player );

		parametersLevel.ShowTheNumber();
		exp.ShowTheNumber();

		labelsLevel.ShowTheLabel(player);
		// At max level the LvMax label is shown instead of the EXP label.
		if( isMaxLevel )
		{
			labelsLvMax.ShowTheLabel(player);
		}
		else
		{
			labelsEXP.ShowTheLabel(player);
		}

		labelYear.text = string.Empty;
		if( playerData != null ) 
		{
			labelYear.Text = playerData.commonData.playing_year;

			// プレゼントフラグ
			bool flag = true;

			// When flag stays true, labelsNotPresent gets the C_PRESENT_LABEL_SEND_NG text;
			// otherwise it is left unchanged. For example, a Pc player whose pcData.can_gift is 1
			// and whose own can_gift is 0 ends with flag true.
			if( playerData.footballer_type == OwnedFootballerType.Pc ) {
				if( playerData.pcData.can_gift != 0 ) {
					// 選手本体がプレゼントできない
					flag = false;

					// 選手IDがプレゼントできないを優先
					if( playerData.can_gift == 0 ) {
						flag = true;
					}
				}
			}
			else if( playerData.footballer_type == OwnedFootballerType.Barcode ) {
				if( playerData.barcodeData.can_gift != 0 ) {
					// バーコード本体がプレゼントできない
					flag = false;
				}
			}

			if( flag ) {
				labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
			}
		}

		// The barcode icon is shown for Barcode players and for Pc players whose id passes
		// Utility.IsBarcodeAwards; without a Player component the icon is left as it was.
		Player Kyodai = player.GetComponent<Player>();
		if( Kyodai != null )
		{
		
		//概要: 選手とバーコードのアイコン。表示有無

			bool isBarcode = false;
			if (Kyodai.footballer_type == OwnedFootballerType.Pc) {
				if( Utility.IsBarcodeAwards( Kyodai.id ) )
				{
					isBarcode = true;					
				}
			}
			else if (Kyodai.footballer_type == OwnedFootballerType.Barcode) {
				isBarcode = true;					
			}

			Debug.LogWarning("_commonPlayer.footballer_type=" + Kyodai.footballer_type);
			Debug.LogWarning("isBarcode=" + isBarcode);
			
		
		
		if( isBarcode )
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
		// Receives -1 when no owned data was found, which hides the icon.
		SetupSkillBallIcon( skill_slot_number );

		//販売価格
		sellPrice = _price;
		// The label shows the price number followed by the localized game-point title.
		labelSell.Text = sellPrice + TextDataManager.Change("C_STATUSBAR_LABEL_GAMEPOINT_TITLE");
		
		Debug.Log("UpdateTheInformation_end");
	}

	// スキルボール設定
	private void SetupSkillBallIcon( int no ) {
		Vector2 size = iconSkillBall.transform.localScale;
		Vector3 pos = iconSkillBall.transform.localPosition;

		if( no > 0 ) {
			size.x = 32;
			size.y = 32;
			if( no == 1 ) { 
				pos.y = skill1.transform.localPosition.y + 5; 
			}
			else if( no == 2 ) {
				pos.y = skill2.transform.localPosition.y + 5; 
			}
			else if( no == 3 ) {
				pos.y = skill3.transform.localPosition.y + 5; 
			}
			else {
				size.x = 0;
				size.y = 0;
			}
		}
		else {
			size.x = 0;
			size.y = 0;
		}

		iconSkillBall.transform.localPosition = pos;
		iconSkillBall.transform.localScale = size;
	}

	// ウィンドのを消す
	public void CloseTheWindow()
	{
		Debug.Log("CloseTheWindow");

		if (isPushButton == false) {
			EscapeHandler.Instance.RemoveIfContain(CloseTheWindow);

			isPushButton = true;

			SetLayer( thisPlayer, oldLayer );
			
			// Reparents the camera back under the window so it is not left on the player and is
			// destroyed together with the window.
			avatarCamera.transform.parent = gameObject.transform;

			if( positonID >= 15 )
			{
				PlayerShowOrHide( thisPlayer, false );
			}
			
			PlayerDragAndDrop.windowOn=false;
			// Deselection goes by tag, so a player with any other tag stays selected.
			if( thisPlayer.tag == "Goal Keeper" )
			{
				thisPlayer.GetComponent<GoalKeeper>().NotSelected();
			}
			else if( thisPlayer.tag == "Field Player" )
			{
				thisPlayer.GetComponent<FieldPlayer>().NotSelected();
			}

			// The callback is called before the window is destroyed, with 0 unless the sale
			// completed.
			if( callback != null ) {
				callback( result );
			}

			Destroy( gameObject );        
		}
	}
	
	//position,nation,star
	private void SetupIcons( Player _player )
	{
		positionIcon.renderer.material.mainTexture = Resources.Load( PlayerPositionIcon.GetIconPath(_player.positionCategory,true), typeof( Texture2D ) ) as Texture2D;
		
		NationalityData nationalityData = DataBase.ManagerBase<NationalityDataManager,NationalityData>.Get(_player.nationalityID);
		if( nationalityData != null )
		{
			nationalityIcon.renderer.material.mainTexture = nationalityData.LoadIcon();
		}
		int rarity = _player.rarityCount;
		Vector3 pos = new Vector3( -300, 170, -2);
		for(int i=0; i < rarity; i++)
		{
			GameObject theStar = Instantiate( starPrefab ) as GameObject;
			theStar.transform.parent = gameObject.transform;
			theStar.transform.position = gameObject.transform.position + pos;
			theStar.layer = gameObject.layer;
			pos.x += 30;
		}
	}

	/// <summary>
	/// Falls back to the GoalKeeper component when there is no FieldPlayer.
	/// </summary>
	private void PlayerShowOrHide( GameObject player, bool flag)
	{
		FieldPlayer field = player.GetComponent<FieldPlayer>();

		if(field)
		{
			field.ShowOrHide(flag);
		}
		else
		{
			player.GetComponent<GoalKeeper>().ShowOrHide(flag);
		}
	}

	// 販売ボタンが押された
	public void OnClickSaleButton()
	{
		Debug.Log("OnClickSaleButton");

		if (isPushButton == false) {

			isPushButton = true;

			DialogManager dialogManager = DialogManager.Instance;

			// 売れる？
			if (IsCanSalePlayer (ownedData) == false) {
				if (ownedData.commonData.position_id == FootballerPositionType.GK) {
					dialogManager.CallAppliDialog (TextDataManager.Change ("C_PLAYERLIST_MESSAGE_NOT_SELL_KEEPER"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog _dialog, int _result) {
						isPushButton = false;
					});
				} else {
					dialogManager.CallAppliDialog (TextDataManager.Change ("C_PLAYERLIST_MESSAGE_NOT_SELL_MEMBER11"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog _dialog, int _result) {
						isPushButton = false;
					});
				}
			} else {

				// 売却価格表示を確認
				string message = string.Format (TextDataManager.Change ("C_PLAYERLIST_MESSAGE_CONFIRM_SELL"), sellPrice);
			
				// When the text ID with a name exists, it replaces the message; it is formatted
				// with the price as argument 0 and the name as argument 1.
				if( TextDataManager.ContainsId ("C_PLAYERLIST_MESSAGE_CONFIRM_SELL_WITH_NAME"))
				{
					message = string.Format (TextDataManager.Change ("C_PLAYERLIST_MESSAGE_CONFIRM_SELL_WITH_NAME"), sellPrice , ownedData.commonData.name );
				}
							
				dialogManager.CallAppliDialog (message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog _dialog, int _result) {
					isPushButton = false;
					if (_result == 1) {

						// 変換型
						Network.MessageSellItem.ItemType type = Network.MessageSellItem.ItemType.PC_FOOTBALLER;

						if (ownedData.footballer_type == OwnedFootballerType.Barcode) {
							type = Network.MessageSellItem.ItemType.BC_FOOTBALLER;
						}

						int id = ownedData.footballer_id;

						Debug.Log(id + "_" + type.ToString());

						(new Network.MessageSellItem(CallbackSellItem, type, id)).Send();
					}
				});
			}
		}
	}

	// 結果待ち(売却結果)
	private bool CallbackSellItem( Network.Message message ) {
	
		Network.MessageSellItem msg = (Network.MessageSellItem)message;

		if (msg.Command == Network.Command.SellItem) {
			if (msg.IsSuccess) {
				Debug.Log ("success");

				// ローカルデータを更新
				if (ownedData.footballer_type == OwnedFootballerType.Barcode) {
					Debug.Log(ownedData.barcodeData.id);
					GameStateManager.BarcodeFootballerData.Value.Remove (ownedData.barcodeData.id);
				}

				// 先行してポイント設定しておく
				newGamePoint = msg.MyData.game_point;

				// 通信(最新チーム情報取得)
				(new Network.MessageGetUserTeam (CallbackGetTeamData)).Send ();

				return true;
			} else if (msg.IsCannotSell) {
				DialogManager dialogManager = DialogManager.Instance;

				dialogManager.CallAppliDialog (TextDataManager.Change ("C_PLAYERLIST_MESSAGE_NOT_SELL_THIS_PLAYER"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);

				return true;
			}
		}

		return false;
	}

	// 結果待ち(CallbackGetTeamData)
	private bool CallbackGetTeamData( Network.Message message ) {
		
		if (message.IsSuccess) {

			Network.MessageGetUserTeam msg = (Network.MessageGetUserTeam)message;

			// ローカルデータを更新
			GameStateManager.TeamData.UpdateData( msg.TeamData );
			GameStateManager.OwnedFootballerData.UpdateData( msg.OwnedFootballers );
			
			// 売却成功
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog( TextDataManager.Change("C_PLAYERLIST_MESSAGE_SUCESS_SELL"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog __dialog , int __result) {
						// 結果だけ保存しておく
						UserData userData = GameStateManager.UserData.Value;
						if( userData != null ) {
							userData.game_point = newGamePoint;
						}

						result = 1;
						CloseTheWindow();
			} );

			return true;
		}
		
		return false;
	}

	// レイヤーを子供まで設定
	public void SetLayer( GameObject _obj, int _layer )
	{
		if( _obj == null )
		{
			return;
		}

		if( _obj.tag != "Stadium" )
		{
			_obj.layer = _layer;
		}

		int count = _obj.transform.childCount;
		for( int i = 0; i < count; i++ )
		{
			GameObject child = _obj.transform.GetChild(i).gameObject;
			SetLayer( child, _layer );
		}
	}

	// 売却可能か
	public bool IsCanSalePlayer( OwnedFootballerData _data )
	{
		List<OwnedFootballerData> ownedList = new List<OwnedFootballerData>( GameStateManager.OwnedFootballerData.Value.Values );

		if( _data.commonData.position_id == FootballerPositionType.GK )
		{
			// 他にキーパーがいれば売れる
			for( int i = 0; i < ownedList.Count; i++ )
			{
				if( ownedList[i].commonData.position_id == FootballerPositionType.GK && _data.id != ownedList[i].id )
				{
					return true;
				}
			}
		}
		else if( ownedList.Count >= 12 )
		{
			return true;
		}

		return false;
	}
}
