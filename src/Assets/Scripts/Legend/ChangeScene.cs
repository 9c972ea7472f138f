/*
 * Handles the button that leads from the slot result back to the Legend scene. It opens a dialog
 * announcing the nickname earned. When the dialog is confirmed, it refetches legend info and, on
 * success, stores it and changes scene.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour
{
    public CResultSlotGUI ResultGUI;

    bool m_isPush;

    void Start()
    {
    }

    void Update()
    {
    }

    //////////////////////////////////////////////
    public void OnButtonClick()
    {
        // m_isPush is never reset here, so the button acts only once per instance.
        if (m_isPush)
        {
            return;
        }
        m_isPush = true;

        //////////////////////////////////////////////
        GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
        GameObject dialog = Instantiate(prefab) as GameObject;
        LegendDialog dialogScript = dialog.GetComponent<LegendDialog>();

        // The localized text is a format string whose placeholder receives the nickname from the
        // result GUI.
        string sampleText = string.Format(LegendTextDataManager.Change("C_LEGEND_GET_NICKNAME"), ResultGUI.m_nickName);
        dialogScript.setTextLabel(sampleText);
        dialogScript.ELegendDialogButtonType = eLegendDialogButtonType.OK;
        dialogScript.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
        dialogScript.setCallBack(this.callBackLegendDialog);

        //////////////////////////////////////////////

        prefab = null;
        dialog = null;
        dialogScript = null;

        Resources.UnloadUnusedAssets();
    }

    //////////////////////////////////////////////
    public void callBackLegendDialog()
    {
        new Network.MessageGetLegendInfo(this.callBackGetLegendInfo, this.OnCallbackErrorDialog).Send();
    }

    public bool callBackGetLegendInfo(Network.Message in_message)
    {
        // A failed response returns false without storing data or changing scene.
        if (!in_message.IsSuccess)
            return false;

        Network.MessageGetLegendInfo message = (Network.MessageGetLegendInfo)in_message;

        GameStateManager.LegendInfo.UpdateData(message.InfoData);

        GameStateManager.GotoScene(GameScene.Legend);

        return true;
    }
    //////////////////////////////////////////////

    private bool OnCallbackErrorDialog(
        Network.Message message,
        Network.ErrorType error,
        Network.StatusCode status)
    {
        // Only connection errors are handled, by returning to the Top scene; other errors return
        // false.
        if (error == Network.ErrorType.Connect)
        {
            GameStateManager.GotoScene(GameScene.Top);
            return true;
        }

        return false;
    }
}
