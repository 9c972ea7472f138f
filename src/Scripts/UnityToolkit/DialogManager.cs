/*
 * Single scene-surviving manager that shows at most one system dialog and one app dialog at a
 * time, behind screen masks. It also tracks nested modal and network-access counts. GetInstance
 * loads the manager prefab when none exists; the clone's Awake registers it and creates the masks
 * and network mark as its children. Each open dialog, each network access and each active UI limit
 * adds one to countModal. UpdateModal switches the masks from that count and the kind of holder.
 * Dialog results pass through CallbackDialog, which frees the slot and the modal count before
 * calling the caller's callback.
 */
using System;

using UnityEngine;

public class DialogManager : MonoBehaviour
{
    // 自分自身
    static DialogManager instance;

    // プレファブ設定
    public GameObject prefabScreenMask;
    public GameObject prefabScreenMaskForDisable;
    public GameObject prefabMarkNetworkAccess;
    public GameObject prefabDialog;
	
	// プレファブロード
    static readonly string MANAGER_PREFAB = "GUI/DialogManager";
    public static DialogManager Instance
    {
        get
        {
            return GetInstance();
        }
    }
    public static DialogManager GetInstance()
    {
        if(instance==null)
		{
			// Nothing is assigned here. The returned instance relies on the clone's Awake having
			// set it during Instantiate.
			UnityEngine.Object LoadObj = Resources.Load( MANAGER_PREFAB );
			GameObject.Instantiate(LoadObj);
		}

        return instance;
    }
    public static bool IsExistInstance
    {
        get
        {
            return instance != null;
        }
    }

    // 一時的なオフセット
    public Vector3 ForceOffset { get; set; }
	
	void OnApplicationQuit()
	{
		if(instance!=null)
			GameObject.Destroy(instance);
	}
	
    // シーンが変わったら、強制的にクリアしてしまう
    void OnLevelWasLoaded(int level)
    {
        ForceOffset = Vector3.zero;

        // CallSystemDialogUiLimitが無限に増殖する症状があったので暫定対応
        if (IsUiLimit)
        {
            // A UI limit left over from the last scene is ended on load, and EndUiLimit also gives
            // back its modal count.
            EndUiLimit();
        }
    }

    // 初期化
    void Awake()
    {
        // A second copy destroys its own object and returns before creating masks. The first
        // manager therefore keeps sole ownership of them.
        if(instance!=null)
        {
            // 基本ありえないけど
            GameObject.Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;

        Debug.Log("DialogManager#Awake");

        // マスク生成
        objectScreenMaskSystem = GameObject.Instantiate(prefabScreenMask) as GameObject;
        Vector3 pos = objectScreenMaskSystem.transform.position;
        // The system mask sits SPACE_APPLI_TO_SYSTEM (40) lower in z than the app mask. With the
        // prefab at z 0, the system mask is at -40 and the app mask at 0.
        pos.z -= SPACE_APPLI_TO_SYSTEM;
        objectScreenMaskSystem.transform.position = pos;
        DontDestroyOnLoad(objectScreenMaskSystem);

        objectScreenMaskAppli = GameObject.Instantiate(prefabScreenMask) as GameObject;
        DontDestroyOnLoad(objectScreenMaskAppli);
        objectScreenMaskDisable = GameObject.Instantiate(prefabScreenMaskForDisable) as GameObject;
        pos = objectScreenMaskAppli.transform.position;
        // 同じ位置にあり、描画順で判定してます
        objectScreenMaskDisable.transform.position = pos;
        DontDestroyOnLoad(objectScreenMaskDisable);
        

        // ネットワークアクセスマーク生成
        objectMarkNetworkAccess = GameObject.Instantiate(prefabMarkNetworkAccess) as GameObject;
        DontDestroyOnLoad(objectMarkNetworkAccess);
        // ちゃんと、スクリーンマスクが手前にあるかチェックしている。
        pos = objectMarkNetworkAccess.transform.position;
        // The network mark must lie strictly between the system mask and the app-dialog depth.
        // With masks at -40 and 0, that is -40 < z < -30; otherwise Awake throws.
        if ((pos.z <= objectScreenMaskSystem.transform.position.z) ||
            (objectScreenMaskAppli.transform.position.z - SPACE_MASK_TO_DIALOG <= pos.z))
        {
            throw new Exception("wrong MarkNetworkAccess z=" + pos.z);
        }

        // 親子関係をセットする
        objectScreenMaskSystem.transform.parent = transform;
        objectScreenMaskAppli.transform.parent = transform;
        objectScreenMaskDisable.transform.parent = transform;
        objectMarkNetworkAccess.transform.parent = transform;
    }
    void OnDestroy()
    {
        // Only the registered instance destroys the shared masks, dialogs and static reference.
        // Destroying a duplicate from Awake leaves the real manager intact.
        if(instance==this)
        {
            // マスクの破棄
            GameObject.Destroy(objectScreenMaskSystem);
            GameObject.Destroy(objectScreenMaskAppli);
            GameObject.Destroy(objectScreenMaskDisable);
            GameObject.Destroy(objectMarkNetworkAccess);

            // ダイアログも破棄
            for (int i = 0; i < objectDialog.Length; ++i )
            {
                if(objectDialog[i]!=null)
                {
                    GameObject.Destroy(objectDialog[i]);
                }
            }
            
            instance = null;
        }
    }
    // Use this for initialization
    void Start()
    {
        UpdateModal();
        UpdateNetworkAccess();
    }

    // Update is called once per frame
    void Update()
    {

    }
    // モーダル表示
    public void AddModal()
    {
        ++countModal;
        UpdateModal();
    }
    public void SubModal()
    {
        --countModal;
        // Every SubModal must pair with an earlier AddModal. An extra call throws, and the counter
        // has already been lowered when it does.
        if (countModal < 0)
        {
            throw new Exception("DialogManager#SubModal wrong count=" + countModal);
        }
        UpdateModal();
    }
    void UpdateModal()
    {
        // そもそもモーダル
        bool modal = IsModal;
        
        // The app mask shows for any modal count. The disable mask also needs a UI limit, and the
        // system mask also needs a system dialog or a network access. UpdateUiLimit runs last
        // because its depth depends on countModal.
        GameStateManager.DeactivateChildren(objectScreenMaskAppli, modal);
        objectScreenMaskAppli.SetActiveRecursively(modal);
        
        bool uiLimit = IsUiLimit;
        GameStateManager.DeactivateChildren(objectScreenMaskDisable, modal && uiLimit);
        objectScreenMaskDisable.SetActiveRecursively(modal && uiLimit);

        bool system = IsExistSystemDialog || IsNetworkAccess;
        GameStateManager.DeactivateChildren(objectScreenMaskSystem, modal && system);
        objectScreenMaskSystem.SetActiveRecursively(modal && system);

        UpdateUiLimit();
    }
    public bool IsModal
    {
        get
        {
            return (countModal > 0);
        }
    }
   
    // ネットワークアクセスマーク表示

    // ネットワークアクセス(モーダル)
    public void AddNetworkAccess()
    {
        // Network access also holds a modal count, so the app mask shows while the mark is
        // visible.
        AddModal();
        ++countNetworkAccess;
        UpdateNetworkAccess();
    }
    public void SubNetworkAccess()
    {
        --countNetworkAccess;
        // An unmatched call logs an error and returns before SubModal, so no modal count is given
        // back.
        if (countNetworkAccess < 0)
        {
            Debug.LogError("[DialogManager]SubNetworkAccess occur error: countNetworkAccess(" + countNetworkAccess + ") < 0");
            return;
        }
        UpdateNetworkAccess();
        SubModal();
    }
    void UpdateNetworkAccess()
    {
        bool active = IsNetworkAccess;
        GameStateManager.DeactivateChildren(objectMarkNetworkAccess, active);
        objectMarkNetworkAccess.SetActiveRecursively(IsNetworkAccess);
    }
    // カウント強制解除
    public void ForceDisableNetworkAccess()
    {
        // 非アクティブに
        countNetworkAccess = 0;
        UpdateNetworkAccess();
        // Zeroing countModal also drops the counts held by open dialogs or a UI limit. Those
        // holders' later SubModal calls would then throw.
        countModal = 0;
        UpdateModal();
    }

    public bool IsNetworkAccess
    {
        get
        {
            return (countNetworkAccess > 0);
        }
    }


    // UiLimit系 begin
    // UIの制限
    public GameObject StartUiLimit(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            // GameObject.Find matches only active objects, so the target must be active when the
            // limit starts.
            throw new Exception("DialogManager#StartUiLimit not found name=[" + name + "]");
        }
        StartUiLimit(obj);
        return obj;
    }
    public void StartUiLimit(GameObject obj)
    {
        Debug.Log("StartUiLimit obj=" + obj);
        // Only one object can be exempted at a time, so a nested start throws.
        if(isUiLimit)
        {
            Debug.LogWarning("StartUiLimit already limited objectNotUiLimit=" + objectNotUiLimit);
            throw new Exception("DialogManager#StartUiLimit already limited");
        }
        isUiLimit = true;
        objectNotUiLimit = obj;
        // A null object is allowed. The limit and its modal count still apply, and only the
        // disable mask shows.
        if (objectNotUiLimit != null)
        {
            // 元の座標、レイヤーを記録しておく
            posNotUiLimit = objectNotUiLimit.transform.position;
            layerNotUiLimit = objectNotUiLimit.layer;
            if (layerNotUiLimit != LayerMask.NameToLayer("GUI-Standard"))
            {
                Debug.LogWarning("wrong layer=" + LayerMask.LayerToName(layerNotUiLimit));
            }
        }
        // This first UpdateUiLimit sees the old count. The depth is set again by UpdateModal
        // inside AddModal. With nothing else modal, count 0 first puts the object 1 above the
        // mask's z, then count 1 puts it 1 below.
        UpdateUiLimit();
        AddModal();
    }
    public void EndUiLimit()
    {
        Debug.Log("EndUiLimit objectNotUiLimit=" + objectNotUiLimit);
        if (!isUiLimit)
        {
            throw new Exception("DialogManager#EndUiLimit already unlimited");
        }
        isUiLimit = false;
        if (objectNotUiLimit != null)
        {
            // 元の座標、レイヤーに戻す
            Vector3 pos = objectNotUiLimit.transform.position;
            // Only z and the layer are restored, so any x or y movement made during the limit
            // stays.
            pos.z = posNotUiLimit.z;
            objectNotUiLimit.transform.position = pos;
			
			// 再帰的にセットする
			Utility.SetLayerRecursively(objectNotUiLimit, layerNotUiLimit);
        }
        objectNotUiLimit = null;
        UpdateUiLimit();
        SubModal();
    }
    void UpdateUiLimit()
    {
        if (objectNotUiLimit != null)
        {
            // The object goes 1 below the disable mask's z only while the UI limit is the sole
            // modal holder. With a dialog also open (count 2), it goes 1 above. In both cases it
            // takes the mask's layer.
            bool enable = isUiLimit && (countModal == 1);
            float zDisable = objectScreenMaskDisable.transform.position.z;
            float zNew = zDisable + (enable ? (-1) : 1);
            Vector3 posNew = objectNotUiLimit.transform.position;
            posNew.z = zNew;
            objectNotUiLimit.transform.position = posNew;

			// 再帰的にセットする
			Utility.SetLayerRecursively(objectNotUiLimit, objectScreenMaskDisable.layer);
        }
    }
    public bool IsUiLimit
    {
        get
        {
            return isUiLimit;
        }
    }
    // UiLimit系　end

    // システムダイアログ(SystemDialog)を呼ぶ
    public SystemDialog CallSystemDialog(string message, SystemDialog.AppearanceType appearanceType, SystemDialog.ButtonType buttonType, Dialog.Callback callback,float _wait = 0f)
    {
        // システムダイアログは、表示タイプがエラーのみ
        if (appearanceType != SystemDialog.AppearanceType.Error)
        {
            throw new Exception("system dialog wrong appearance type=" + appearanceType);
        }
        SystemDialog dialog = CreateSystemDialog(message, appearanceType, buttonType,_wait);

        StartDialog(CallType.System, dialog, callback);
        return dialog;
    }
    SystemDialog CreateSystemDialog(string message, SystemDialog.AppearanceType appearanceType, SystemDialog.ButtonType buttonType, float _wait)
    {
        // YesNo buttons need Confirm or Tutorial, and any other button type rejects Confirm. A
        // mismatch throws before any object is created.
        if (buttonType == SystemDialog.ButtonType.YesNo)
        {
            // YesNoタイプなら、表示タイプがConfirmかTutorial 
            if (appearanceType != SystemDialog.AppearanceType.Confirm
            && appearanceType != SystemDialog.AppearanceType.Tutorial)
            {
                throw new Exception("yes-no dialog wrong appearance type=" + appearanceType);
            }
        }
        else
        {
            if (appearanceType == SystemDialog.AppearanceType.Confirm)
            {
                throw new Exception("not yes-no dialog wrong appearance type=" + appearanceType);
            }
        }

        GameObject obj = GameObject.Instantiate(prefabDialog) as GameObject;
        // 親子関係をセットする
        obj.transform.parent = transform;

        SystemDialog dialog = obj.GetComponent<SystemDialog>();
        dialog.SetAppearanceType(appearanceType);
        dialog.SetButtonType(buttonType);
        dialog.SetWaitTime(_wait);
        // The message is expected to be parts joined by '_', with an integer affection value in
        // the second part. For example, "A_50_B" gives 50. If the nationality data is missing or
        // the value is below the low threshold, no message is set.
        if (appearanceType == SystemDialog.AppearanceType.NationalityBonus)
        {
            //友好度メッセージのパース
            string[] parse = message.Split('_');
            int friendlyVal = int.Parse(parse[1]);
            // m_nationalityID is set only by CallAppliDialog just before this call. A system
            // dialog cannot reach here, because it must be Error.
            NationalityData nData = NationalityDataManager.Get(m_nationalityID);
            if (nData != null)
            {
                dialog.SetNationalityImage(nData.LoadIcon());
            
                //求めた値に応じてメッセージが変わるようにする。
                //高affection
                if (friendlyVal >= GameConstantDataManager.Get("PARTNER_SYS_BONUS_CONDITION_HIGH").intValue)
                {
                    dialog.SetMessage(string.Format(TextDataManager.Change("C_NATIONALITY_BONUS_MESSAGE_HIGH"),parse[0],parse[2]));
                }
                else if (friendlyVal >= GameConstantDataManager.Get("PARTNER_SYS_BONUS_CONDITION_LOW").intValue)
                {
                    dialog.SetMessage(string.Format(TextDataManager.Change("C_NATIONALITY_BONUS_MESSAGE_LOW_AND_MID"), parse[0], parse[1], parse[2]));
                }
            }
        }
        else
        {
            dialog.SetMessage(message);
        }

        return dialog;
    }
    void StartDialog(CallType type, Dialog dialog, Dialog.Callback callback)
    {
        // If the slot is taken, the new dialog is destroyed and its callback never runs. The open
        // dialog is left as it is.
        if (IsExistDialog(type))
        {
            Debug.LogWarning("DialogManager#StartDialog exist old=" + objectDialog[(int)type].GetComponent<Dialog>() + " new=" + dialog);
            Debug.LogError("DialogManager#StartDialog exist type=" + type);
            GameObject.Destroy(dialog.gameObject);
            return;
        }
        // 引数をメンバ変数へ
        dialog.CallType = type;

        // マスクの後ろになるようZ位置を調整する
        Vector3 pos = dialog.transform.position;
        if (dialog.CallType == CallType.System)
        {
            // Dialogs sit SPACE_MASK_TO_DIALOG (30) lower in z than their mask. That gives -30 for
            // app dialogs and -70 for system ones when the masks are at 0 and -40.
            pos.z = objectScreenMaskSystem.transform.position.z - SPACE_MASK_TO_DIALOG;
        }
        else
        {
            pos.z = objectScreenMaskAppli.transform.position.z - SPACE_MASK_TO_DIALOG;
        }

        dialog.transform.position = pos;
        // ForceOffset is applied in local space after the depth is set. It stays until a scene
        // load resets it to zero.
        dialog.transform.localPosition += ForceOffset;

        // 登録する
        objectDialog[(int)type] = dialog.gameObject;
        callbackDialog[(int)type] = callback;
        // モーダル化する
        AddModal();

        // コールバックで認識するため
        dialog.SetCallback(CallbackDialog);
        // 動きも調整して
        dialog.Enter();
    }
    // コールバック
    void CallbackDialog(Dialog dialog, int result)
    {
        int type = (int)dialog.CallType;
        // The slot and stored callback are cleared before the callback is invoked. The callback
        // can therefore open another dialog of the same type without hitting the exists check.
        objectDialog[type] = null;
        // モーダルを解除する
        SubModal();

        if (callbackDialog[type] != null)
        {
            Dialog.Callback temp = callbackDialog[type];
            callbackDialog[type] = null;
            temp(dialog, result);
        }
    }

    // 型指定
    public enum CallType
    {
        /// <summary>
        /// Each value indexes objectDialog and callbackDialog, and Kind gives their length.
        /// </summary>
        System,
        Appli,
        Kind,
    }
    // ダイアログ存在判定
    bool IsExistDialog(CallType type)
    {
        return objectDialog[(int)type] != null;
    }
    public bool IsExistSystemDialog
    {
        get
        {
            return IsExistDialog(CallType.System);
        }
    }

    public bool IsExistAppliDialo
    {
        get
        {
            return IsExistDialog(CallType.Appli);
        }
    }

    // アプリダイアログ
    public SystemDialog CallAppliDialog(string message, SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok, Dialog.Callback callback = null,float _wait = 0f, int nationalityID = -1)
    {

        // アプリダイアログは、エラー以外
        if (appearanceType == SystemDialog.AppearanceType.Error)
        {
            throw new Exception("appli dialog wrong appearance type=" + appearanceType);
        }
        m_nationalityID = nationalityID;
        SystemDialog dialog = CreateSystemDialog(message, appearanceType, buttonType,_wait);
        
        CallAppliDialog(dialog, callback);
        return dialog;
    }
    public void CallAppliDialog(Dialog dialog, Dialog.Callback callback)
    {
        StartDialog(CallType.Appli, dialog, callback);
    }


    // 強制的にダイアログ破棄
    public void DestroyAppliDialog()
    {
        CallType type = CallType.Appli;
        if (objectDialog[(int)type] != null)
        {
            // The dialog is removed and the modal count given back without calling its callback.
            GameObject.Destroy(objectDialog[(int)type]);
            objectDialog[(int)type] = null;
            SubModal();
        }
    }

    public void SetObjectMarkNetworkAccessActive(bool active)
    {
        if (objectMarkNetworkAccess != null)
        {
            // This bypasses countNetworkAccess, so the next UpdateNetworkAccess overrides it.
            objectMarkNetworkAccess.SetActive(active);
        }
    }


    //********************************
    // メンバ変数
    //********************************
    // マスク_システム用
    GameObject objectScreenMaskSystem;
    // マスク_アプリ用
    GameObject objectScreenMaskAppli;
    // マスク_強制解除用
    GameObject objectScreenMaskDisable;
    // モーダルカウンタ
    int countModal = 0;
    // ネットワークアクセスマーク
    GameObject objectMarkNetworkAccess;
    // ネットワークカウンタ
    int countNetworkAccess = 0;
    // UI制限
    bool isUiLimit = false;
    GameObject objectNotUiLimit;
    /// <summary>
    /// The limited object's z and layer are kept so that EndUiLimit can put them back.
    /// </summary>
    Vector3 posNotUiLimit = Vector3.zero;
    int layerNotUiLimit;

    // 距離調整
    // スクリーンマスクが
    static readonly float SPACE_APPLI_TO_SYSTEM = 40.0f;
    // ネットワークアクセスマーク・ダイアログから
    static readonly float SPACE_MASK_TO_DIALOG = 30.0f;

    /// <summary>
    /// Holds the nationality of the latest app dialog, with -1 by default, for NationalityBonus
    /// messages.
    /// </summary>
    int m_nationalityID;
    
    // ダイアログ
    GameObject[]    objectDialog = new GameObject[(int)CallType.Kind];
    // コールバック
    Dialog.Callback[] callbackDialog = new Dialog.Callback[(int)CallType.Kind];
}
