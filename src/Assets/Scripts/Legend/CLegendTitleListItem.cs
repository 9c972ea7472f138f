/*
 * Shows one nickname entry in the title list, binding its name and creation date to labels and
 * setting its checkbox state.
 */
using UnityEngine;


public class CLegendTitleListItem : MonoBehaviour
{
    public Label m_title;

    public Label m_date;

    public CheckBoxController m_checkBoxCtrl;

	void Start ()
    {

    }

	void Update ()
    {
        m_checkBoxCtrl.defaultCheckBoxState();
    }

    public void setupView(Network.CNickNameData in_cNickName)
    {
        Debug.Log("<color=lime>id = " + in_cNickName.id + "</color>");

        m_title.textId = in_cNickName.nickname;
        m_date.textId = in_cNickName.created_at;
        
        // An item already marked DONE keeps that mark when rebound; any other item goes to CHECK.
        if (m_checkBoxCtrl.ECheckState != ECheckBoxState.DONE)
        {
            m_checkBoxCtrl.ECheckState = ECheckBoxState.CHECK;
        }
    }

}
