/*
 * Drives the nickname history list. setupView fills the list through LegendTitleLIstGenerator,
 * selects the user's current nickname and marks its checkbox DONE. clickCheckBox makes the clicked
 * entry the only DONE one, and getCNickName returns the record at the chosen index.
 */
using UnityEngine;
using System;

public class CLegendTitleHistory : MonoBehaviour
{
    private Network.CNickNameData[] cNickNameList;

    // ニックネーム一覧
    public ScrollList historyList;
    // 一覧スクロールの位置
    private float historyScrollPos;

    public bool randomSelect;

    private IUIListObject m_item;

    public int m_selectNickNameListId;
    
    void Start()
    {

    }

    void Update()
    {

    }

    private int ConvertInt(int? _data)
    {
        if (_data.HasValue)
        {
            return _data.Value;
        }
        else
        {
            return 0;
        }
    }

    public void setupView(Network.CNickNameData[] in_data)
    {
        cNickNameList = in_data;
        
        updateList(cNickNameList);

        int tempCheckJd = 0;
        // A user with no nickname id is matched as 0. If no entry matches, m_selectNickNameListId
        // keeps its previous value, which is 0 on first use.
        tempCheckJd = ConvertInt(GameStateManager.UserData.Value.user_nickname_id);

        for (int i = 0; i < cNickNameList.Length; ++i)
        {
            if (tempCheckJd == cNickNameList[i].id)
            {
                m_selectNickNameListId = i;
                break;
            }
        }

        // 選択要素にフォーカスを当てます。
        historyList.SetSelectedItem(m_selectNickNameListId);
        m_item = historyList.SelectedItem;

        // Stops here without marking anything when the list has no item at that index.
        if (m_item == null)
            return;
        Debug.Log("<color=yellow>" + m_item.ToString() + "</color>");

        GameObject tempWork = m_item.gameObject;
        // Each list item must have a child named CheckBox that carries a CheckBoxController.
        GameObject tempTest = tempWork.transform.FindChild("CheckBox").gameObject;
        CheckBoxController checkCtrl = tempTest.GetComponent<CheckBoxController>();

        checkCtrl.ECheckState = ECheckBoxState.DONE;
    }


    void updateList(Network.CNickNameData[] _D_data)
    {
        LegendTitleLIstGenerator listGenerator = historyList.GetComponent<LegendTitleLIstGenerator>();
        if (listGenerator != null)
        {
            listGenerator.SetList(_D_data);

            if (historyScrollPos < 0f) { historyScrollPos = 0f; }
            if (historyScrollPos > 1f) { historyScrollPos = 1f; }

            historyList.ScrollListTo(0.0f);
        }
    }

    public void resetListPos()
    {
        LegendTitleLIstGenerator listGenerator = historyList.GetComponent<LegendTitleLIstGenerator>();

        if (listGenerator != null)
        {
            historyList.ScrollListTo(0.0f);
        }
    }

    public void clickCheckBox()
    {
        m_item = historyList.SelectedItem;
        m_selectNickNameListId = m_item.Index;

        historyScrollPos = historyList.ScrollPosition;

        if (m_item != null)
        {
            Debug.Log("Call " + m_item.Index);

            m_item.transform.FindChild("CheckBox").GetComponent<CheckBoxController>().ECheckState = ECheckBoxState.DONE;

            // Marks every other entry CHECK by selecting each index in turn, which leaves the
            // list's selection on the last entry; m_selectNickNameListId still holds the clicked
            // index.
            for (short i = 0; i < cNickNameList.Length; ++i)
            {
                historyList.SetSelectedItem(i);
                IUIListObject item = historyList.SelectedItem;

                if (m_item.Index == i)
                    continue;

                item.gameObject.transform.FindChild("CheckBox").GetComponent<CheckBoxController>().ECheckState = ECheckBoxState.CHECK;
            }
        }
    }

    public Network.CNickNameData getCNickName()
    {
        return cNickNameList[m_selectNickNameListId];
    }
}
