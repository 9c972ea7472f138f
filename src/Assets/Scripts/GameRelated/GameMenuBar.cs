/*
 * Drives a scrolling game menu bar. On the first Update frames where the list has items, it caches
 * the list entries for optional scenes and hides their mask children. After that, every frame it
 * inserts or removes the Tutorial2, LegendMission and NightCup entries from user tutorial progress
 * and constant data, and on the first call it removes Cup and Barcode if those are turned off. It
 * also selects and scrolls to the first item once after a short wait, and pulses the alpha of the
 * masks on shown entries. Since removed entries shift list positions, selections are mapped
 * between list positions and GameScene values by counting hidden entries.
 */
using UnityEngine;


public class GameMenuBar : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Initialization is retried every frame until it succeeds, and no other per-frame work
		// runs before then.
		if( !m_bInitializeFlag )
		{
			initialize();
			return;
		}
		
		this.CheckIconRemove();

		// The one-time scroll waits for wait to fall below zero: from 0.5 seconds at 60 frames per
		// second, that is about 31 frames.
		if( !scrollFlag )
		{
			wait -= Time.deltaTime;
			if( wait < 0.0f )
			{
				menuList.SetSelectedItem(0);		
				menuList.ScrollToItem(0, 1.5f);
				scrollFlag = true;
			}
		}
		
		BlinkIcon();
	}
	
	private void Awake()
	{
	}
	
	public ScrollList menuList;		// メニュー項目が並んでいるScrollListクラスを設定。Editor上で設定。
	public MenuNum labelInvited;	// ゲーム招待数表示用のスクリプトを設定。Editor上で設定。
	public MenuNum labelInbox;		// お知らせの未読件数表示用のスクリプトを設定。Editor上で設定。
	public MenuIcon labelTrade;		// トレードボタンの通知表示用のスクリプト設定。Editor上で設定。
	private bool    scrollFlag;		// 一度だけ行うScrollを行ったかどうかのチェック用データ。
	/// <summary>
	/// These flags record whether an entry is currently in menuList. They start true so the first
	/// CheckIconRemove pass removes any entry that should be hidden.
	/// </summary>
	private bool    blActiveNightCup = true;
	/// <summary>
	/// Set only through SetBlinkNightCupFlg. It decides whether the NightCup mask is shown and
	/// pulsed.
	/// </summary>
	private bool    blActiveBlinkNightCup;
	private bool    blActiveTutorial2 = true;
	private bool    blActiveLegend = true;
	private bool    blActiveBlinkLegendMission;
	private bool    activeCup = true;
	private IUIListObject  listObjNightCup;
	private IUIListObject  listObjTutorial2;
	private IUIListObject  listObjLegend;
	private IUIListObject  listObjCup;
	private Transform maskTrnNightCup;
	private Transform maskTrnTutorial2;
	private Transform maskTrnLegend;
	
	private static readonly float ICON_BLINK_SPEED = 12.0f;		// アイコン点滅速度
	/// <summary>
	/// A twenty-step triangle wave from 0.40 down to 0 and back. At 12 steps per second, one cycle
	/// lasts 20/12, about 1.67 seconds.
	/// </summary>
	private static readonly float[] afBlinkIconAlpha = new float[]{0.40f,0.36f,0.32f,0.28f,0.24f,0.20f,0.16f,0.12f,0.08f,0.04f,0.00f,
                                                                   0.04f,0.08f,0.12f,0.16f,0.20f,0.24f,0.28f,0.32f,0.36f};
	/// <summary>
	/// Together with isUpdateActiveBarcode, this limits the Cup and Barcode removal in
	/// CheckIconRemove to its first call.
	/// </summary>
	private bool    isUpdateActiveCup = false;			
	private bool    activeBarcode     = false;
	private bool    isUpdateActiveBarcode = false;
	private IUIListObject  listObjBarcode;
	private Tutorial2Scene objectT2scene;
	
	private bool m_bInitializeFlag = false;
	
	private float timer = 0.0f;
	private float wait = 0.5f;		// スクロール待ち時間（秒）

	/// <summary>
	/// 初期化
	/// </summary>
	private void initialize()
	{
		if( m_bInitializeFlag )
			return;
		
		// The GetItem calls below use GameScene values as list positions, so they must run on the
		// populated list before any entry is removed.
		if( menuList.Count <= 0 )
			return;
		
		// If a constant is missing, the field defaults apply, so Cup stays shown and Barcode stays
		// hidden unless DISPLAY_BARCODE is 1.
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("DISPLAY_CUP") )
			activeCup = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("DISPLAY_CUP").intValue == 1;
		
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("DISPLAY_BARCODE") )
			activeBarcode = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("DISPLAY_BARCODE").intValue == 1;

		listObjBarcode      = menuList.GetItem((int)GameScene.Barcode);
		listObjNightCup     = menuList.GetItem((int)GameScene.NightCup);
		listObjTutorial2    = menuList.GetItem((int)GameScene.Tutorial2);
		listObjLegend       = menuList.GetItem((int)GameScene.LegendMission);
		listObjCup          = menuList.GetItem((int)GameScene.Cup);
		
		maskTrnNightCup = listObjNightCup.transform.FindChild("Mask");
		maskTrnTutorial2 = listObjTutorial2.transform.FindChild("Mask");
		maskTrnLegend = listObjLegend.transform.FindChild("Mask");
		
		// All three masks start hidden; CheckIconRemove later turns each one on from its own flag.
		GameStateManager.DeactivateChildren(maskTrnNightCup.gameObject, false);
		GameStateManager.DeactivateChildren(maskTrnTutorial2.gameObject, false);
		GameStateManager.DeactivateChildren(maskTrnLegend.gameObject, false);
	
		maskTrnNightCup.gameObject.SetActiveRecursively(false);
		maskTrnTutorial2.gameObject.SetActiveRecursively(false);
		maskTrnLegend.gameObject.SetActiveRecursively(false);
		
		menuList.ScrollListTo( 1.0f );
		m_bInitializeFlag = true;
	}
	
	/// <summary>
	/// Goes to the scene of the selected menu item.
	/// </summary>
	public void OnListSelectGotoScene()
	{
		int     Index = menuList.SelectedItem.Index;
				
		// Tutorial2 opens in place through StartT2Scene instead of changing scenes.
		if( ( blActiveTutorial2 ) && ( Index == (int)GameScene.Tutorial2 ) )
		{
			this.StartT2Scene();
		}
		else
		{
			// The list position is turned back into a GameScene value by adding one for each
			// hidden entry at or before it. Each check sees the already raised Index. For example,
			// with Tutorial2 hidden, position p at or past Tutorial2 becomes p+1.
			if( ( !blActiveTutorial2 ) && ( Index >= (int)GameScene.Tutorial2 ) )
			{
				Index++;
			}
		
			if( ( !blActiveLegend ) && ( Index >= (int)GameScene.LegendMission ) )
			{
				Index++;
			}		
			
			if( ( !activeCup ) && ( Index >= (int)GameScene.Cup ) )
			{
				Index++;
			}		
			
			if( ( !blActiveNightCup ) && ( Index >= (int)GameScene.NightCup ) )
			{
				Index++;
			}
			
			if( ( !activeBarcode ) && ( Index >= (int)GameScene.Barcode ) )
			{
				Index++;
			}

		   	GameScene scene = (GameScene)Index;

			Debug.Log("OnListSelectGotoScene->to: [" + scene + "]");
			// The list position is saved so it can be reselected after GotoSceneFromMenuBar runs.
			int currentSceneIndex = menuList.SelectedItem.Index;
			GameStateManager.GotoSceneFromMenuBar(scene, null);
			menuList.SetSelectedItem(currentSceneIndex);
		}
	}

	/// <summary>
	/// ゲーム招待数を設定する。
	/// </summary>
	/// <param name="_num">招待数</param>
	public void SetInvitedNum(int _num)
	{
		labelInvited.SetNumber(_num);
	}
	
	/// <summary>
	/// Sets the inbox number.
	/// </summary>
	/// <param name="_num">Number.</param>
	public void SetInboxNum(int _num)
	{
		labelInbox.SetNumber(_num);
	}
	
	/// <summary>
	/// Enables or disables touch scrolling of the menu list.
	/// </summary>
	/// <param name="_enable">If set to <c>true</c> enable.</param>
	public void SetEnableTouchScroll(bool _enable)
	{
		if(this.menuList!=null) {
			this.menuList.touchScroll = _enable;
		}
	}
	
	/// <summary>
	/// Sets the trade button notice.
	/// </summary>
	/// <param name="_enable">If set to <c>true</c> enable.</param>
	public void SetTradeIcon(bool _enable)
	{
		labelTrade.SetIcon(_enable);
	}
	
	public void CheckIconRemove()
	{
		int     transformIndex;
		bool    blActive;
		int     progress;
		
		transformIndex = (int)GameScene.Tutorial2;
		blActive       = true;
		progress       = 0;
		if( GameStateManager.UserData.Value != null )
		{
			progress = GameStateManager.UserData.Value.tutorial2.progress;
		}
		// The Tutorial2 entry is shown only while progress is exactly 1. Missing user data leaves
		// progress at 0, which hides it.
		if( ( progress <= 0 ) || ( progress >= 2 ) )
		{
			blActive = false;
		}
				
		if( blActive && ( !blActiveTutorial2 ) )
		{
			menuList.InsertItem(listObjTutorial2, transformIndex);
			blActiveTutorial2 = true;
		}
		else if( ( !blActive ) && ( blActiveTutorial2 ) )
		{
			// A removed entry is reparented to this object and moved far off-screen to 4096,4096.
			// The cached field keeps it so it can be inserted again later.
			menuList.RemoveItem(listObjTutorial2, false, false);
			listObjTutorial2.transform.parent = this.transform;
			blActiveTutorial2 = false;
			listObjTutorial2.transform.position = new Vector3(4096, 4096, -1);				
		}
		
		// The Tutorial2 mask follows whether the entry is present, unlike the Legend and NightCup
		// masks, which follow their blink flags.
		GameStateManager.DeactivateChildren(maskTrnTutorial2.gameObject, blActiveTutorial2);		
		maskTrnTutorial2.gameObject.SetActiveRecursively(blActiveTutorial2);
		if( blActiveTutorial2 )
		{
			maskTrnTutorial2.transform.localPosition = new Vector3( 0f, 0f, -1);
		}
		
		// The insert position drops by one when Tutorial2 is hidden, because every entry after it
		// has moved up.
		transformIndex = (int)GameScene.LegendMission;
		if( !blActiveTutorial2 )
		{
			transformIndex--;
		}
		if( GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1 )
		{
			blActive = true;
		}
		else
		{
			blActive = false;
		}
		
		if( blActive && ( !blActiveLegend ) )
		{
			menuList.InsertItem(listObjLegend, transformIndex);
			blActiveLegend = true;
		}
		else if( ( !blActive ) && ( blActiveLegend ) )
		{
			menuList.RemoveItem(listObjLegend, false, false);
			listObjLegend.transform.parent = this.transform;
			blActiveLegend = false;
			listObjLegend.transform.position = new Vector3(4096, 4096, -1);
		}
		
		GameStateManager.DeactivateChildren(maskTrnLegend.gameObject, blActiveBlinkLegendMission);
		maskTrnLegend.gameObject.SetActiveRecursively(blActiveBlinkLegendMission);
		if( blActiveLegend )
		{
			maskTrnLegend.transform.localPosition = new Vector3( 0f, 0f, -1);
		}
		
		// The NightCup position subtracts one for each hidden entry before it, Tutorial2 and
		// LegendMission.
		transformIndex = (int)GameScene.NightCup;
		if( !blActiveTutorial2 )
		{
			transformIndex--;
		}
		if( !blActiveLegend )
		{
			transformIndex--;			
		}
		if( DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("NIGHT_CUP_ENABLE").intValue == 1 )
		{
			blActive = true;
		}
		else
		{
			blActive = false;
		}
		
		if( blActive && ( !blActiveNightCup ) )
		{						
			menuList.InsertItem(listObjNightCup, transformIndex);
			blActiveNightCup = true;
		}
		else if( ( !blActive ) && ( blActiveNightCup ) )
		{
			menuList.RemoveItem(listObjNightCup, false, false);
			listObjNightCup.transform.parent = this.transform;
			blActiveNightCup = false;
			listObjNightCup.transform.position = new Vector3(4096, 4096, -1);
		}
		
        GameStateManager.DeactivateChildren(maskTrnNightCup.gameObject, blActiveBlinkNightCup);		
		maskTrnNightCup.gameObject.SetActiveRecursively(blActiveBlinkNightCup);
		if( blActiveNightCup )
		{
			maskTrnNightCup.transform.localPosition = new Vector3( 0f, 0f, -1);
		}
		
		// Cup and Barcode are removed only on the first call, and no path inserts them again.
		if (!this.isUpdateActiveCup)
        {
			if( !activeCup)
			{
				menuList.RemoveItem(listObjCup, false, false);
				listObjCup.transform.position = new Vector3(4096, 4096, -1);
			}
			this.isUpdateActiveCup = true;
		}
		
		if (!this.isUpdateActiveBarcode)
		{
			if( !activeBarcode )
			{
				menuList.RemoveItem(listObjBarcode, false, false);
				listObjBarcode.transform.position = new Vector3(4096, 4096, -1);
			}
			this.isUpdateActiveBarcode = true;
		}
	}
	
	private void BlinkIcon()
	{
		// The timer advances only while at least one blinking entry is in the list.
		if( ( blActiveTutorial2 ) || ( blActiveLegend ) || ( blActiveNightCup ) )
		{
			timer += Time.deltaTime;
            int     length = afBlinkIconAlpha.Length;
	        // For example, at timer 1.0 the index is 12 % 20 = 12, which gives alpha 0.08.
	        int     blinkIndex = (int)( this.timer * ICON_BLINK_SPEED ) % length;
			float   iconalpha = afBlinkIconAlpha[ blinkIndex ];
            Color   color = new Color(1.0f,1.0f,1.0f,iconalpha);
				
			if( ( blActiveNightCup ) && ( blActiveBlinkNightCup ) )
			{
				maskTrnNightCup.renderer.material.color = color;
			}
			
			if( blActiveTutorial2 )
			{
				maskTrnTutorial2.renderer.material.color = color;
			}
			
			if( ( blActiveLegend ) && ( blActiveBlinkLegendMission ) )
			{
				maskTrnLegend.renderer.material.color = color;
			}
		}
	}
	
	/// <summary>
	/// Maps a GameScene value to a list offset of zero or less. Tutorial2 and Barcode count when
	/// iPreIdx is at or past them; LegendMission and NightCup count only when iPreIdx is strictly
	/// past them. For example, with Tutorial2 and NightCup hidden and iPreIdx past NightCup, the
	/// result is -2.
	/// </summary>
	public int GetAdjustIdx(int iPreIdx)
	{
		int nAdjustIndex = 0;
		
		if( ( iPreIdx >= (int)GameScene.Tutorial2 ) && ( !blActiveTutorial2 ) )
		{
			nAdjustIndex--;
		}

		if( ( iPreIdx >= (int)GameScene.Barcode ) && ( activeBarcode == false ) )
		{
			nAdjustIndex--;
		}
				
		if( ( iPreIdx > (int)GameScene.LegendMission ) && ( !blActiveLegend ) )
		{
			nAdjustIndex--;
		}
		
		if( ( iPreIdx > (int)GameScene.NightCup ) && ( !blActiveNightCup ) )
		{
			nAdjustIndex--;
		}
		
		return nAdjustIndex;
	}
	
	private void StartT2Scene()
	{
		// A new tutorial scene is loaded only when none is held. The instance is found by a type
		// search after Instantiate, and CallbackTutorial2 is registered as its completion handler.
		if( objectT2scene == null )
		{
			Object prefab = Resources.Load( Tutorial2Scene.PREFAB_PATH );
			Instantiate( prefab );
			
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;	
			
			if( objectT2scene != null )
			{
				objectT2scene.StartScene( this.CallbackTutorial2 );
			}
		}
	}
	
	private void CallbackTutorial2( int _result )
	{
		// Destroys the tutorial instance and unloads assets. It then reselects the list position
		// of the current scene, found by adding the GetAdjustIdx offset to its GameScene value.
		if( objectT2scene != null )
		{
			Destroy( objectT2scene.gameObject );
			
			objectT2scene = null;
			
			Resources.UnloadUnusedAssets();
			
			int     iCurrentSceneIndex = (int)GameStateManager.Scene;
	
			int     nAdjustIndex = GetAdjustIdx(iCurrentSceneIndex);
			menuList.SetSelectedItem( iCurrentSceneIndex + nAdjustIndex );
			menuList.SetPositionToSelectedItem(false);
		}
	}
	
	/// <summary>
	/// Sets the night cup blink flag.
	/// </summary>
	public void SetBlinkNightCupFlg( bool _enable )
	{
		// The mask is toggled at once. CheckIconRemove then reapplies its visibility from this
		// flag every frame.
		blActiveBlinkNightCup = _enable;
		maskTrnNightCup.gameObject.SetActive( _enable );
	}
		
	/// <summary>
	/// Sets the legend mission blink flag.
	/// </summary>
	public void SetBlinkLegendMissionFlg( bool _enable )
	{
		// As with NightCup, the Legend mask visibility is reapplied from this flag on each
		// CheckIconRemove pass.
		blActiveBlinkLegendMission = _enable;
		maskTrnLegend.gameObject.SetActive( _enable );
	}
}
