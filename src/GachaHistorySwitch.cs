/*
 * Toggles the history panel between footballer and item history, relabels the switch button and
 * reloads the panel. Update then rewrites the label every frame from the panel's current type, so
 * the button always names the other history type, even when the type is changed elsewhere.
 */
using UnityEngine;
using GachaListScene;

public class GachaHistorySwitch : MonoBehaviour {
	public Label m_SwitchButtonLabel; //切り替えのボタンのテキスト
	
	//ガチャ下履歴変更用
	public GachaListScene.GachaHistoryPanel m_GachaHistoryPanel;
	
	public void onClick_HistorySwitch(){
		if(m_GachaHistoryPanel.m_CurrentHistoryType == GachaHistoryPanel.HISTORY_TYPE.PLAYER) {
			m_GachaHistoryPanel.m_CurrentHistoryType = GachaHistoryPanel.HISTORY_TYPE.ITEM;
			m_SwitchButtonLabel.textId = TextDataManager.Change("C_ITEM_GACHA_HISTORY_BUTTON_PLAYER_HISTORY");
		}else{
			m_GachaHistoryPanel.m_CurrentHistoryType = GachaHistoryPanel.HISTORY_TYPE.PLAYER;
			m_SwitchButtonLabel.textId = TextDataManager.Change("C_ITEM_GACHA_HISTORY_BUTTON_ITEM_HISTORY");
		}
		
		// setup reloads the history from page 1 using the new type.
		m_GachaHistoryPanel.setup();
		
	}
	
	void Update(){
		if(m_GachaHistoryPanel.m_CurrentHistoryType == GachaHistoryPanel.HISTORY_TYPE.PLAYER) {	
			m_SwitchButtonLabel.textId = TextDataManager.Change("C_ITEM_GACHA_HISTORY_BUTTON_ITEM_HISTORY");
		}else{
			m_SwitchButtonLabel.textId = TextDataManager.Change("C_ITEM_GACHA_HISTORY_BUTTON_PLAYER_HISTORY");
		}
	}
}
