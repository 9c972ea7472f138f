/*
 * Shows one owned footballer in a selectable panel (name, level, total, year, rarity stars,
 * position icon) and passes Info and Select clicks back through a callback. SetData stores the
 * index, item and callback, then SetupParam fills the labels and calls SetupButton, which decides
 * which buttons appear. When an item is set, Update repeats SetupButton every frame, so button
 * state follows live footballer data.
 */
using UnityEngine;

using DataContext;

public class SelectPlayerPanel : MonoBehaviour
{
	/// <summary>
	/// Receives the panel's stored index and footballer, plus which button was pressed.
	/// </summary>
	public delegate void Callback( int _index, OwnedFootballerData _data, SelectPlayerState _result );
	
	//////////////////////////////////////////////////////////////////////////

	// プレハブ星 - ゲーム中にインスタンス化する
	public	GameObject	prefabStar;

	// ポジションアイコン位置
	public	GameObject	iconPosition;

	// 選手名
	public	Label		labelName;

	// 選手レベル
	public	Label		labelLevel;

	// 選手チーム力
	public	Label		labelPower;

	// 選手1年目
	public	Label		labelYear;

	// 情報ボタン
	public	LabelButton[] buttonInfo;

	// 選手決定ボタン
	public	LabelButton	buttonSelect;

	// インデックス
	int		index = 0;

	// 選手データ
	OwnedFootballerData	footballerData;

	// 使用アイテムデータ
	ItemData	useItemData;

	// 星
	int		starNum = 0;
	
	// ポジションID
	int		position_id = -1;
	
	Callback	callback;

	//////////////////////////////////////////////////////////////////////////

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
		// 使用アイテムの判定はリアルタイムで見る必要がある
		if ( useItemData != null )
		{
			SetupButton();
		}
	}

	// 有効時の初期化
	public void OnEnable()
	{
		SetupButton();
	}

	//////////////////////////////////////////////////////////////////////////

	public void SetData( int _index, OwnedFootballerData _data, ItemData _item, Callback _callback )
	{
		// Returns before anything is stored, so a null footballer keeps the previous callback,
		// index and item.
		if ( _data == null )
		{
			return;
		}

		callback			= _callback;

		// ボタンの設定
		buttonInfo[0].scriptWithMethodToInvoke	= this;
		buttonInfo[1].scriptWithMethodToInvoke	= this;
		// Points all three buttons at this component as the script whose method they invoke.
		buttonSelect.scriptWithMethodToInvoke	= this;

		index = _index;

		useItemData = _item;

		SetupParam( _data );
	}
	
	public void SetupParam( OwnedFootballerData _data )
	{
		footballerData = _data;

		if ( footballerData != null )
		{
			labelName.Text	= footballerData.commonData.name;
			labelYear.Text	= footballerData.commonData.playing_year;
			labelLevel.Text	= string.Format( "Lv.{0}", footballerData.level.ToString() );
			labelPower.Text	= footballerData.GetTotal().ToString();

			RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get( footballerData.commonData.rarity_id );

			// The rarity id is used directly as the star count, so rarity id 3 gives three stars.
			int starCount = rarityData.id;

			// starNum persists between calls, so stars are only added up to the new count. A first
			// call with rarity 2 creates stars 0 and 1, and a later call with rarity 4 adds only
			// stars 2 and 3.
			while ( starNum < starCount )
			{
				GameObject	obj = Instantiate(prefabStar) as GameObject;
				obj.transform.parent	= transform;
				// Stars run left to right 24 units apart from x = -310, so star 2 sits at -262.
				obj.transform.position	= transform.position + new Vector3( -310.0f + starNum * 24.0f, -15, -1.0f );
				obj.layer = gameObject.layer;
				starNum++;
			}

			// position_id starts at -1, so the first call loads the icon unless the data's id is
			// -1. Later calls reload it only when the position changes.
			if ( position_id != (int)footballerData.commonData.position_id )
			{
				position_id = (int)footballerData.commonData.position_id;
				iconPosition.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath(position_id, true), typeof(Texture2D)) as Texture2D;
			}
		}

		SetupButton();
	}

	void SetupButton()
	{
		bool	flag	= false;
		bool	useFlag	= false;

		if ( footballerData != null )
		{
			// Exactly one info button is shown: [0] when there are no bonus points, [1] when some
			// remain.
			flag = footballerData.bonus_point <= 0;

			GameStateManager.DeactivateChildren( buttonInfo[0].gameObject, flag );
			GameStateManager.DeactivateChildren( buttonInfo[1].gameObject, !flag );

			buttonInfo[0].gameObject.SetActiveRecursively( flag );
			buttonInfo[1].gameObject.SetActiveRecursively( !flag );

			// flag is reused for the select button, which stays hidden unless the item check below
			// allows it.
			flag = false;

			// アイテムも考慮
			if ( useItemData != null )
			{
				if ( useItemData.category_id == ItemCategoryId.LEVEL_UP || useItemData.category_id == ItemCategoryId.COACH )
				{
					// アイテムを補正
					flag = footballerData.level < footballerData.levelMax;		// レベルが最大より小さい
				}
				else if ( useItemData.category_id == ItemCategoryId.STATUS_RESET )
				{
					// アイテムを補正
					flag = footballerData.GetParamTotal() > 0;					// 割り振り済みパラメータがある
				}
				else if ( useItemData.category_id == ItemCategoryId.SKILL_BALL )
				{
					// スキル装着
					int[] skill_ids = new int[3] { footballerData.skill_id1 , footballerData.skill_id2, footballerData.skill_id3 };

					// 使用スキルデータを取得
					SkillData useSkillData = SkillDataManager.GetSkill( useItemData.id );

					// スロット番号によるループ
					for ( sbyte i = 0; i < 3; i++ )
					{
						// スキルが登録されていない ( 空き )
						if ( skill_ids[i] == 0 )
						{
							flag = true;	// 空きスロットに装着
						}
						else
						{
							// 既に登録済み
							SkillData skillData_i = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( skill_ids[i] );

							if ( DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skill_ids[i]).skill_id == useSkillData.skill_id )
							{
								// 与えられたスキルデータのレベルを上げる
								if ( skillData_i.level >= useSkillData.level )
								{
									// スキル登録済みでセット出来ない
									flag = false;
									useFlag = true;		// アイテム使用不可
									break;
								}
								else
								{
									// スキル上書き
									flag = true;
								}
							}
							else
							{
								// スキルが異なるので、論理スキルで確認
								if ( skillData_i.logic_skill_id == useSkillData.logic_skill_id )
								{
									// 与えられたスキルデータのレベルを上げる
									if ( skillData_i.level >= useSkillData.level )
									{
										// スキル登録済みでセット出来ない
										flag = false;
										useFlag = true;		// アイテム使用不可
										break;
									}
									else
									{
										// スキル上書き
										flag = true;
									}
								}
								else
								{
									// 別のスキルなので装着可能
									flag = true;
								}
							}
						}
					}
				}
				else if ( useItemData.category_id == ItemCategoryId.SKILL_SPOIT )
				{
					// アイテムを補正
					flag = footballerData.skill_slot_number > 0;
				}
			}

			// A blocked skill item keeps the button in place but disables its script and renderer,
			// and changes its label to the "ITEM_NOT_USE" text.
			if ( useFlag )
			{
				// アイテムが使用出来ないときはボタンを使用不可へ
				buttonSelect.GetComponent<LabelButton>().enabled = false;
				buttonSelect.GetComponent<MeshRenderer>().enabled = false;
				buttonSelect.transform.FindChild("View").GetComponent<Label>().Text = LegendTextDataManager.Change("ITEM_NOT_USE");
			}
			else
			{
				// Enables both again, because an earlier frame may have disabled them.
				buttonSelect.GetComponent<LabelButton>().enabled = true;
				buttonSelect.GetComponent<MeshRenderer>().enabled = true;
				GameStateManager.DeactivateChildren( buttonSelect.gameObject, flag );
				buttonSelect.gameObject.SetActiveRecursively( flag );
			}
		}
		else
		{
			// With no footballer, all three buttons are hidden.
			GameStateManager.DeactivateChildren( buttonInfo[0].gameObject, false );
			GameStateManager.DeactivateChildren( buttonInfo[1].gameObject, false );
			GameStateManager.DeactivateChildren( buttonSelect.gameObject, false );

			buttonInfo[0].gameObject.SetActiveRecursively( false );
			buttonInfo[1].gameObject.SetActiveRecursively( false );
			buttonSelect.gameObject.SetActiveRecursively( false );
		}
	}

	//////////////////////////////////////////////////////////////////////////

	// 情報ボタンクリック
	void	ClickInfoButton()
	{
		Debug.Log("ClickInfoButton");
		// With no callback set, the click only logs.
		if ( callback != null )
		{
			callback( index, footballerData, SelectPlayerState.StateInfo );
		}
	}

	// 決定ボタンクリック
	void	ClickSelectButton()
	{
		Debug.Log("ClickSelectButton");
		if ( callback != null )
		{
			callback( index, footballerData, SelectPlayerState.StateSelect );
		}
	}
}
