/*
 * Plays a queue of campaign notice pages, one page for each bit set in a bitmask handed to
 * StartScene, and invokes the caller's callback once every page has been dismissed. StartScene
 * stores the mask and NextState picks the first pending page in a fixed priority order. Update
 * then steps that page through start, fade-in, fade-out and wait phases. A tap routed through
 * OnClickScreen ends the wait, the page's bit is cleared, and NextState picks the next page. When
 * no bits remain, EndScene reports to the callback and resets state and step, which makes Update
 * idle again.
 */
using UnityEngine;

public class CampaignInfoDialog : MonoBehaviour
{
	/// <summary>
	/// Set only by a successful StartScene and invoked at most once, by EndScene, with 0; it stays
	/// null if the caller passed null.
	/// </summary>
	private Callback callback;
	
	/// <summary>
	/// Asset names looked up in the cached campaign bundle; each START step loads one of them as
	/// the image's main texture.
	/// </summary>
	private static string LEVELUP_CAMPAIGN_IMAGE_PATH = "uiCampaignLevelup";
	private static string EXP_SUPPLE_CAMPAIGN_IMAGE_PATH = "uiCampaignExp2xSupple";
	private static string SILVER_GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignSilverGacha";
	private static string CUP_STAMINA_CAMPAIGN_IMAGE_PATH = "uiCampaignCupStamina";
	private static string NIGHT_CUP_CAMPAIGN_IMAGE_PATH = "uiCampaignNightCup";
	private static string GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignGacha";
	private static string ASSETBUNDLE_FILE = "campaign";

	/// <summary>
	/// imageObject shows the campaign texture, imageFade is the overlay whose material alpha is
	/// animated, and imageTouch is the element toggled during the wait phase.
	/// </summary>
	public GameObject imageObject = null;
	public GameObject imageFade = null;
	public GameObject imageTouch = null;
	public Label labelExpSchedule;
	public Label labelExpSuppleSchedule;
	public Label labelSilverGachaSchedule;
	public Label labelCupStaminaSchedule;
	public Label labelNightCupSchedule;
	public Label labelFriendSchedule;

	/// <summary>
	/// Bit flags, so several campaigns can be queued in one int; for example LEVELUP | SILVER_GACHA
	/// is 1 | 8 = 9.
	/// </summary>
	public enum CAMPAING_INFO_STATE
	{
		NONE          = 0,
		LEVELUP       = (1 << 0),
		FRIENDPOINT   = (1 << 1),
		EXP_SUPPLE    = (1 << 2),
		SILVER_GACHA  = (1 << 3),
		CUP_STAMINA   = (1 << 4),
		NIGHT_CUP     = (1 << 5),
	}
	
	/// <summary>
	/// Bitmask of pages still to be shown; it is nonzero from a successful StartScene until
	/// EndScene, and each page's END step clears its own bit.
	/// </summary>
	private int state = (int)CAMPAING_INFO_STATE.NONE;
	
	/// <summary>
	/// Each campaign runs START, FADE_IN, FADE_OUT, WAIT and END in that order; WAIT only leaves
	/// through OnClickScreen.
	/// </summary>
	enum STEP
	{
		NONE,
		
		LEVELUP_START,
		LEVELUP_FADE_IN,
		LEVELUP_FADE_OUT,
		LEVELUP_WAIT,
		LEVELUP_END,

		EXP_SUPPLE_START,
		EXP_SUPPLE_FADE_IN,
		EXP_SUPPLE_FADE_OUT,
		EXP_SUPPLE_WAIT,
		EXP_SUPPLE_END,

		SILVER_GACHA_START,
		SILVER_GACHA_FADE_IN,
		SILVER_GACHA_FADE_OUT,
		SILVER_GACHA_WAIT,
		SILVER_GACHA_END,

		CUP_STAMINA_START,
		CUP_STAMINA_FADE_IN,
		CUP_STAMINA_FADE_OUT,
		CUP_STAMINA_WAIT,
		CUP_STAMINA_END,

		NIGHT_CUP_START,
		NIGHT_CUP_FADE_IN,
		NIGHT_CUP_FADE_OUT,
		NIGHT_CUP_WAIT,
		NIGHT_CUP_END,
		
		FRIENDPOINT_START,
		FRIENDPOINT_FADE_IN,
		FRIENDPOINT_FADE_OUT,
		FRIENDPOINT_WAIT,
		FRIENDPOINT_END,
		
		END
	}
	private STEP step = STEP.NONE;

	/// <summary>
	/// Fade-out rate relative to the fade-in: fade-in adds deltaTime (about 1 s from 0 to 1), while
	/// fade-out subtracts deltaTime * 1.5 (about 0.67 s). At 60 fps that is roughly 60 frames in
	/// and 40 frames out.
	/// </summary>
	private float speed = 1.5f;
	/// <summary>
	/// True only from entering a WAIT step until the next OnClickScreen, so taps during fades are
	/// ignored.
	/// </summary>
	private bool isWait = false;
	
	/// <summary>
	/// Current alpha of the imageFade overlay, clamped to 0..1 in the fade steps.
	/// </summary>
	private float fade = 0.0f;
	/// <summary>
	/// Seconds left before the next touch-indicator change: 2 s after the fade-out finishes, then 1
	/// s for each later change.
	/// </summary>
	private float wait = 0.0f;
	
	/// <summary>
	/// Taken from ResourceLoaderCache in Start; every START step loads its texture from it, so the
	/// campaign bundle must already be cached.
	/// </summary>
	private AssetBundle bundle;
	
	/// <summary>
	/// Objects are hidden by moving them to this layer and shown again by copying this dialog's own
	/// layer onto them.
	/// </summary>
	private static int INVISIBLE_LAYER = 28;  // キャンペーン画像表示時、画像を使用しない間非表示にする。


	/// <summary>
	/// Receives the dialog's result; EndScene passes 0.
	/// </summary>
	public delegate void Callback(int _result);
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		// OnClickScreen is registered here and removed in OnDestroy, so that handler's trigger can
		// end a waiting page just as a tap does.
		EscapeHandler.Instance.Push(OnClickScreen);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy()
	{
		// 先に1度AssetBundleを解放
		EscapeHandler.Instance.RemoveIfContain(OnClickScreen);
		
		// Only when a bundle was obtained in Start is the cached campaign data released.
		if(bundle != null)
		{
			if(imageObject != null)
			{
				// The texture reference is dropped from the material before UnloadUnusedAssets,
				// since Unity does not unload an asset a material still references.
				imageObject.renderer.material.mainTexture = null;
			}
			
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel());
			
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// Runs after Awake, so the bundle is only usable from the first Update onward.
		bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel()).bundle;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// Idle while no pages are queued. STEP.END is let through because its state can already be
		// 0; for example a mask of 9 reaches END with state 0 after both bits are cleared, and
		// EndScene must still run.
		if(state == (int)CAMPAING_INFO_STATE.NONE && step != STEP.END)
			return;
		
		float deltaTime = Time.deltaTime;
		Color alpha;
		
		switch(step)
		{
		case STEP.NONE:
			break;
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		//　レベルアップキャンペーン　■
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		case STEP.LEVELUP_START:
			// All images and labels are hidden first, so only the newly loaded page is revealed at
			// the peak of the fade.
			imageObject.layer = INVISIBLE_LAYER;
			labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;
			imageTouch.layer = INVISIBLE_LAYER;

			// The texture is swapped while imageObject is on the hidden layer.
			imageObject.renderer.material.mainTexture = bundle.Load(LEVELUP_CAMPAIGN_IMAGE_PATH) as Texture2D;
			if(labelExpSchedule != null)
			{
				// The schedule text id comes from a constant whose intValue selects the campaign
				// type, combined with the current local time.
				GameConstantData campaignTypeViewExp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP");
				int campaignTypeViewId = campaignTypeViewExp.intValue;
				labelExpSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, campaignTypeViewId);
				Debug.LogWarning("labelExpSchedule.Text=" + labelExpSchedule.text);
			}
			// Restarting from 0 makes every page fade in from a transparent overlay, whatever the
			// previous page left behind.
			fade = 0.0f;
			step = STEP.LEVELUP_FADE_IN;
			break;
			
		case STEP.LEVELUP_FADE_IN:
			// Alpha rises by the frame time and is clamped at 1.
			fade += deltaTime;
			if(fade > 1.0f) 
			{
				fade = 1.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			// At full overlay alpha the image and this campaign's schedule label are moved back to
			// the dialog's layer, so they appear under the fully faded-in overlay.
			if(fade >= 1.0f)
			{
				imageObject.layer = gameObject.layer;
				labelExpSchedule.gameObject.layer = gameObject.layer;
				labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
				step = STEP.LEVELUP_FADE_OUT;
			}
			break;
			
		case STEP.LEVELUP_FADE_OUT:
			// Alpha falls 1.5 times faster than it rose, clamped at 0.
			fade -= deltaTime * speed;
			if(fade < 0.0f)
			{
				fade = 0.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			// Once transparent, the page waits for a tap; the indicator stays hidden for the first
			// 2 seconds.
			if(fade <= 0.0f)
			{
				step = STEP.LEVELUP_WAIT;
				wait = 2.0f;
				// mesh描画の中断
				GameStateManager.DeactivateChildren(imageTouch ,false);

				isWait = true;
			}
			break;
			
		// The WAIT step never advances by itself; only OnClickScreen moves it to the END step.
		case STEP.LEVELUP_WAIT:
			wait -= deltaTime;
			// After the first 2 s, and then each 1 s, DeactivateChildren is called with the
			// opposite of imageTouch's active flag, and imageTouch is put on the dialog's layer.
			if(wait <= 0.0f)
			{
				// mesh描画の中断・再開
				GameStateManager.DeactivateChildren(imageTouch, !imageTouch.activeSelf);
				imageTouch.layer = gameObject.layer;

				wait = 1.0f;
			}
			break;
			
		case STEP.LEVELUP_END:
			// XOR clears this bit, because NextState chose this page only when the bit was set;
			// for example 9 ^ 1 = 8 leaves the silver gacha page queued.
			state ^= (int)CAMPAING_INFO_STATE.LEVELUP;
			NextState();
			break;
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		//　EXP2倍キャンペーン　■
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		case STEP.EXP_SUPPLE_START:
			imageObject.layer = INVISIBLE_LAYER;
			labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
			imageTouch.layer = INVISIBLE_LAYER;
			labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;
			
			imageObject.renderer.material.mainTexture = bundle.Load(EXP_SUPPLE_CAMPAIGN_IMAGE_PATH) as Texture2D;
			
			if(labelExpSuppleSchedule != null)
			{
				GameConstantData campaignTypeViewExp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE");
				int campaignTypeViewId = campaignTypeViewExp.intValue;
				labelExpSuppleSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, campaignTypeViewId);
				Debug.LogWarning("labelExpSchedule.Text=" + labelExpSuppleSchedule.text);
			}
			
			fade = 0.0f;
			step = STEP.EXP_SUPPLE_FADE_IN;
			break;
			
		case (STEP.EXP_SUPPLE_FADE_IN):
			fade += deltaTime;
			if(fade > 1.0f) 
			{
				fade = 1.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade >= 1.0f)
			{
				imageObject.layer = gameObject.layer;
				labelExpSuppleSchedule.gameObject.layer = gameObject.layer;
				labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
				step = STEP.EXP_SUPPLE_FADE_OUT;
			}
			break;
			
		case (STEP.EXP_SUPPLE_FADE_OUT):
			fade -= deltaTime * speed;
			if(fade < 0.0f)
			{
				fade = 0.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade <= 0.0f)
			{
				step = STEP.EXP_SUPPLE_WAIT;
				wait = 2.0f;
				// mesh描画の中断
				GameStateManager.DeactivateChildren(imageTouch, false);
				isWait = true;
			}
			break;
			
		case (STEP.EXP_SUPPLE_WAIT):
			wait -= deltaTime;
			if(wait <= 0.0f)
			{
				// mesh描画の中断・再開
				GameStateManager.DeactivateChildren(imageTouch, !imageTouch.activeSelf);
				imageTouch.layer = gameObject.layer;

				wait = 1.0f;
			}
			break;
			
		case (STEP.EXP_SUPPLE_END):
			state ^= (int)CAMPAING_INFO_STATE.EXP_SUPPLE;
			NextState();
			break;
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		//　SILVERガチャキャンペーン　■
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		case (STEP.SILVER_GACHA_START):
			imageObject.layer = INVISIBLE_LAYER;
			labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
			imageTouch.layer = INVISIBLE_LAYER;
			labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

			imageObject.renderer.material.mainTexture = bundle.Load(SILVER_GACHA_CAMPAIGN_IMAGE_PATH) as Texture2D;
			if(labelSilverGachaSchedule != null)
			{
				GameConstantData campaignTypeViewExp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_SILVER_GACHA");
				int campaignTypeViewId = campaignTypeViewExp.intValue;
				labelSilverGachaSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, campaignTypeViewId);
				Debug.LogWarning("labelSilverGachaSchedule.Text=" + labelSilverGachaSchedule.text);
			}
			
			fade = 0.0f;
			step = STEP.SILVER_GACHA_FADE_IN;
			break;
			
		case (STEP.SILVER_GACHA_FADE_IN):
			fade += deltaTime;
			if(fade > 1.0f) 
			{
				fade = 1.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;

			if(fade >= 1.0f)
			{
				imageObject.layer = gameObject.layer;
				labelSilverGachaSchedule.gameObject.layer = gameObject.layer;
				labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
				step = STEP.SILVER_GACHA_FADE_OUT;
			}
			break;
			
		case (STEP.SILVER_GACHA_FADE_OUT):
			fade -= deltaTime * speed;
			if(fade < 0.0f)
			{
				fade = 0.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade <= 0.0f)
			{
				step = STEP.SILVER_GACHA_WAIT;
				wait = 2.0f;
				// mesh描画の中断
				GameStateManager.DeactivateChildren(imageTouch, false);

				isWait = true;
			}
			break;

		case (STEP.SILVER_GACHA_WAIT):
			wait -= deltaTime;
			if(wait <= 0.0f)
			{
				// mesh描画の中断・再開
				GameStateManager.DeactivateChildren(imageTouch, !imageTouch.activeSelf);
				imageTouch.layer = gameObject.layer;

				wait = 1.0f;
			}
			break;
			
		case (STEP.SILVER_GACHA_END):
			state ^= (int)CAMPAING_INFO_STATE.SILVER_GACHA;
			NextState();
			break;
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		//　いままでのスタミナ２倍キャンペーン　■
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		case (STEP.CUP_STAMINA_START):
			imageObject.layer = INVISIBLE_LAYER;
			labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
			imageTouch.layer = INVISIBLE_LAYER;
			labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;
			
			imageObject.renderer.material.mainTexture = bundle.Load(CUP_STAMINA_CAMPAIGN_IMAGE_PATH) as Texture2D;
			
			if(labelCupStaminaSchedule != null)
			{
				GameConstantData campaignTypeViewExp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_CUP_STAMINA");
				int campaignTypeViewId = campaignTypeViewExp.intValue;
				labelCupStaminaSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, campaignTypeViewId);
				Debug.LogWarning("labelCupStaminaSchedule.Text=" + labelCupStaminaSchedule.text);
			}
			
			fade = 0.0f;
			step = STEP.CUP_STAMINA_FADE_IN;
			break;
			
		case (STEP.CUP_STAMINA_FADE_IN):
			fade += deltaTime;
			if(fade > 1.0f)
			{
				fade = 1.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade >= 1.0f)
			{
				imageObject.layer = gameObject.layer;
				labelCupStaminaSchedule.gameObject.layer = gameObject.layer;
				labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
				step = STEP.CUP_STAMINA_FADE_OUT;
			}
			break;
			
		case (STEP.CUP_STAMINA_FADE_OUT):
			fade -= deltaTime * speed;
			if(fade < 0.0f)
			{
				fade = 0.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade <= 0.0f)
			{
				step = STEP.CUP_STAMINA_WAIT;
				wait = 2.0f;
				// mesh描画の中断
				GameStateManager.DeactivateChildren(imageTouch, false);

				isWait = true;
			}
			break;
			
		case (STEP.CUP_STAMINA_WAIT):
			wait -= deltaTime;
			if(wait <= 0.0f)
			{
				// mesh描画の中断・再開
				GameStateManager.DeactivateChildren(imageTouch, !imageTouch.activeSelf);
				imageTouch.layer = gameObject.layer;

				wait = 1.0f;
			}
			break;
			
		case (STEP.CUP_STAMINA_END):
			state ^= (int)CAMPAING_INFO_STATE.CUP_STAMINA;
			NextState();
			break;
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		//　夜に開催！スペシャルリーグ　■
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		case (STEP.NIGHT_CUP_START):
			imageObject.layer = INVISIBLE_LAYER;
			labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
			imageTouch.layer = INVISIBLE_LAYER;
			labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;
			
			imageObject.renderer.material.mainTexture = bundle.Load(NIGHT_CUP_CAMPAIGN_IMAGE_PATH) as Texture2D;
			
			
			if(labelCupStaminaSchedule != null)
			{
				GameConstantData campaignTypeViewExp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_NIGHT_CUP");
				int campaignTypeViewId = campaignTypeViewExp.intValue;
				labelNightCupSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, campaignTypeViewId);
				Debug.LogWarning("labelNightCupSchedule.Text=" + labelNightCupSchedule.text);
			}
			
			fade = 0.0f;
			step = STEP.NIGHT_CUP_FADE_IN;
			break;
			
		case (STEP.NIGHT_CUP_FADE_IN):
			fade += deltaTime;
			if(fade > 1.0f)
			{
				fade = 1.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade >= 1.0f)
			{
				imageObject.layer = gameObject.layer;
				labelNightCupSchedule.gameObject.layer = gameObject.layer;
				labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
				step = STEP.NIGHT_CUP_FADE_OUT;
			}
			break;
			
		case (STEP.NIGHT_CUP_FADE_OUT):
			fade -= deltaTime * speed;
			if(fade < 0.0f)
			{
				fade = 0.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade <= 0.0f)
			{
				step = STEP.NIGHT_CUP_WAIT;
				wait = 2.0f;
				// mesh描画の中断
				GameStateManager.DeactivateChildren(imageTouch, false);
				// Unlike the other pages, imageTouch itself is also deactivated here, so its
				// active flag starts out false for the toggling in NIGHT_CUP_WAIT.
				imageTouch.SetActiveRecursively(false);

				isWait = true;
			}
			break;
			
		case (STEP.NIGHT_CUP_WAIT):
			wait -= deltaTime;
			if(wait <= 0.0f)
			{
				// mesh描画の中断・再開
				GameStateManager.DeactivateChildren(imageTouch, !imageTouch.activeSelf);
				// Flips imageTouch's own active state on each timer expiry, so it alternates
				// between shown and hidden every second.
				imageTouch.SetActiveRecursively(!imageTouch.active);
				imageTouch.layer = gameObject.layer;

				wait = 1.0f;
			}
			break;
			
		case (STEP.NIGHT_CUP_END):
			state ^= (int)CAMPAING_INFO_STATE.NIGHT_CUP;
			NextState();
			break;
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		//　フレンドポイント　■
		//■■■■■■■■■■■■■■■■■■■■■■■■■■
		case STEP.FRIENDPOINT_START:
			imageObject.layer = INVISIBLE_LAYER;
			labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
			labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
			imageTouch.layer = INVISIBLE_LAYER;
			labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

			imageObject.renderer.material.mainTexture = bundle.Load(GACHA_CAMPAIGN_IMAGE_PATH) as Texture2D;
			fade = 0.0f;
			// Only this page clears isWait at its start; on the other paths isWait has already
			// been cleared by the tap that ended the previous page.
			isWait = false;
			step = STEP.FRIENDPOINT_FADE_IN;
			break;
			
		case STEP.FRIENDPOINT_FADE_IN:
			fade += deltaTime;
			if(fade > 1.0f) 
			{
				fade = 1.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade >= 1.0f)
			{
				imageObject.layer = gameObject.layer;
				labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
				// This page reveals the friend label and hides the EXP label, the reverse of the
				// other pages.
				labelFriendSchedule.gameObject.layer = gameObject.layer;
				step = STEP.FRIENDPOINT_FADE_OUT;
			}
			break;
			
		case STEP.FRIENDPOINT_FADE_OUT:
			fade -= deltaTime * speed;
			if(fade < 0.0f)
			{
				fade = 0.0f;
			}
			
			alpha = imageFade.renderer.material.color;
			alpha.a = fade;
			imageFade.renderer.material.color = alpha;
			
			if(fade <= 0.0f)
			{
				step = STEP.FRIENDPOINT_WAIT;
				wait = 2.0f;
				// mesh描画の中断
				GameStateManager.DeactivateChildren(imageTouch, false);
				isWait = true;
			}
			break;
			
		case STEP.FRIENDPOINT_WAIT:
			wait -= deltaTime;
			if(wait <= 0.0f)
			{
				// mesh描画の中断・再開
				GameStateManager.DeactivateChildren(imageTouch, !imageTouch.activeSelf);
				imageTouch.layer = gameObject.layer;
				wait = 1.0f;
			}
			break;

		case STEP.FRIENDPOINT_END:
			// Goes straight to END without clearing the FRIENDPOINT bit; this still finishes
			// because FRIENDPOINT is checked last in NextState, and EndScene resets state.
			step = STEP.END;
			break;
			
		case STEP.END:
			// Runs on the frame after STEP.END is set, so the callback fires from Update, not from
			// inside NextState.
			EndScene();
			break;
		}
	}

	/// <summary>
	/// Nexts the state.
	/// </summary>
	public void NextState()
	{
		// Picks the first pending page in the order level-up, EXP supple, cup stamina, silver
		// gacha, night cup, friend point. This differs from the enum bit order: with SILVER_GACHA
		// | CUP_STAMINA (8 | 16) the cup stamina page comes first. With no bits left it selects
		// END.
		Debug.Log("NextState=" + state);

		if((state & (int)CAMPAING_INFO_STATE.LEVELUP) != (int)CAMPAING_INFO_STATE.NONE)
		{
			step = STEP.LEVELUP_START;
		}
		else if((state & (int)CAMPAING_INFO_STATE.EXP_SUPPLE) != (int)CAMPAING_INFO_STATE.NONE)
		{
			step = STEP.EXP_SUPPLE_START;
		}
		else if((state & (int)CAMPAING_INFO_STATE.CUP_STAMINA) != (int)CAMPAING_INFO_STATE.NONE)
		{
			step = STEP.CUP_STAMINA_START;
		}
		else if((state & (int)CAMPAING_INFO_STATE.SILVER_GACHA) != (int)CAMPAING_INFO_STATE.NONE)
		{
			step = STEP.SILVER_GACHA_START;
		}
		else if((state & (int)CAMPAING_INFO_STATE.NIGHT_CUP) != (int)CAMPAING_INFO_STATE.NONE)
		{
			step = STEP.NIGHT_CUP_START;
		}
		else if((state & (int)CAMPAING_INFO_STATE.FRIENDPOINT) != (int)CAMPAING_INFO_STATE.NONE)
		{
			step = STEP.FRIENDPOINT_START;
		}
		else
		{
			step = STEP.END;
		}
	}

	/// <summary>
	/// Starts the scene.
	/// </summary>
	/// <returns>true if started.</returns>
	/// <param name="_state">State.</param>
	/// <param name="_callback">Callback.</param>
	public bool StartScene(int _state, Callback _callback)
	{
		Debug.Log("StartScene");
		// Refused while pages are already running or when the mask is 0; in both cases the stored
		// callback is left unchanged and false is returned.
		if((state == (int)CAMPAING_INFO_STATE.NONE) && (_state != (int)CAMPAING_INFO_STATE.NONE))
		{
			state = _state;
			callback = _callback;
			
			// Only sets the first START step; the page itself begins on the next Update.
			NextState();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ends the scene.
	/// </summary>
	void EndScene()
	{
		// The callback is invoked before state and step are reset, so a call to StartScene from
		// inside it returns false.
		if(callback != null) 
		{
                    callback(0);
		}
		// Resetting both fields makes Update return early until the next StartScene.
		state = (int)CAMPAING_INFO_STATE.NONE;
		step = STEP.NONE;
	}
	
	private void OnClickScreen()
	{
		// Ignored unless a page is in its WAIT step; each WAIT step is mapped to its own END step,
		// which clears that page's bit on the next Update.
		if(isWait)
		{
			if(step == STEP.LEVELUP_WAIT)
			{
				Debug.Log("push LEVELUP_WAIT");
				step = STEP.LEVELUP_END;
			}
			else if(step == STEP.FRIENDPOINT_WAIT)
			{
				Debug.Log("push FRIENDPOINT_WAIT");
				step = STEP.FRIENDPOINT_END;
			}
			else if(step == STEP.EXP_SUPPLE_WAIT)
			{
				Debug.Log("push EXP_SUPPLE_WAIT");
				step = STEP.EXP_SUPPLE_END;
			}
			else if(step == STEP.SILVER_GACHA_WAIT)
			{
				Debug.Log("push SILVER_GACHA_WAIT");
				step = STEP.SILVER_GACHA_END;
			}
			else if(step == STEP.CUP_STAMINA_WAIT)
			{
				Debug.Log("push CUP_STAMINA_WAIT");
				step = STEP.CUP_STAMINA_END;
			}
			else if(step == STEP.NIGHT_CUP_WAIT)
			{
				Debug.Log("push NIGHT_CUP_END");
				step = STEP.NIGHT_CUP_END;
			}
			
			// Cleared after any accepted tap, so repeated taps before the next wait cannot skip a
			// page.
			isWait = false;
		}
	}
}
