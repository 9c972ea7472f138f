/*
 * A Choice for the region and server selectors that places its list cameras lower on narrow
 * screens and fills an empty region button label with a placeholder.
 */
using UnityEngine;

/// <summary>
/// 地域・サーバ切替用のChioce。エリア別並べ替えリストもある。
/// （そのため、パネルから参照で持てない。シーン毎にシリアライズしておく）
/// </summary>
[AddComponentMenu("GUI/Parts/Choice")][RequireComponent(typeof(LabelButton))]
public class ChoiceForRegionAndServer : Choice
{
    /// <summary>
    /// 地域・サーバボタン用カメラRect調整
    /// </summary>
    public override void CreateClubHomeCamRectForIPad ()
    {
        if (Settings.Instance.ScreenAspectRatio < 1.0f) {
            if (pAreaListCamera != null) {
                // Same widths as the base class but starting at y 0.04, so the lists span 0.04 to
                // 0.57.
                pAreaListCamera.rect = new Rect(0.17f, 0.04f, 0.33f, 0.53f);
            }
			
            if (pTownListCamera != null) {
                pTownListCamera.rect = new Rect(0.5f, 0.04f, 0.33f, 0.53f);
            }
        }
    }
	
    /// <summary>
    /// ボタンのラベルが空の場合に初期表示用のメッセージを返します。
    /// </summary>
	public override void UpdateButton ()
	{
        // 基底クラスの更新
        base.UpdateButton();
        
        if (string.IsNullOrEmpty(button.Text)) {
            // The placeholder depends on methodToInvokeOnChoice: the region choice gets the
            // localized selector name, the server choice stays blank, and any other name leaves
            // the text as it is.
            switch (methodToInvokeOnChoice) {
            case "OnChoicePanelNameRegion": // 地域ボタン
                button.Text = TextDataManager.Change("C_REGION_SELECTOR_NAME");
                break;
            case "OnChoicePanelNameServer": // サーバボタン
                    button.Text = string.Empty;
                break;
            }
        }
	}
}
