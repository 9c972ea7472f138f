/*
 * Shows the player's game points, money and three cost meters (training, match, legend) in a
 * status bar, refreshing them every frame while GameStateManager reports being in game. Each meter
 * reads current and maximum points from GameStateManager.UserData, writes them as two-digit text
 * and stretches a progress sprite by their ratio. A heal label beside each shows the seconds until
 * recovery as hours, minutes and seconds. The current bar is reachable through Instance, and
 * button handlers either open description dialogs or move to another scene through
 * GameStateManager.
 */
using UnityEngine;

public class GameStatusBar : MonoBehaviour 
{
    public Label        gamePointValue;
    public Label        moneyValue;

    public Label        costTrainingValue;
    public Label        costTrainingMaxValue;

	public Label        costMatchValue;
	public Label        costMatchMaxValue;

    public Label        costLegendMissionValue;
    public Label        costLegendMissionMaxValue;

	public Label        healTrainingValue;
	public Label        healMatchValue;
	public Label        healLegendMissionValue;

	public GameObject   posProgressMatch;
	public GameObject   posProgressTraining;
	public GameObject   posProgressLegend;

	public PackedSprite progressMatch;
	public PackedSprite progressTraining;
	public PackedSprite progressLegend;

    public PackedSprite[] domainIconList;
	
	public Color		healYetColor;
	public Color		healFixColor;

	public Label		legendHealTitle;
	public Label		matchHealTitle;
	public Label		trainingHealTitle;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no bar has been woken or it
    /// was destroyed.
    /// </summary>
    public static GameStatusBar Instance	{ get; private set; }

	public void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
	}

	public void OnDestroy()
	{
		Instance = null;
	}
	
	// Update is called once per frame
	public void Update () 
	{
        if ( GameStateManager.IsInGame == false )
        {
            return;
        }

        UpdateView();
	}

    public void UpdateView()
    {
        // Until user data is loaded nothing is written, and the labels keep their previous text.
        UserData data = GameStateManager.UserData.Value;

        if ( data == null )
        {
            return;
        }

        // ゲームポイント
        string str = data.game_point.ToString();
        gamePointValue.Text = str;

        // お金
        str = data.Money.ToString();
        moneyValue.Text = str;


        SetTrainingCostValue	(costTrainingValue,     costTrainingMaxValue,   progressTraining,	posProgressTraining);
        SetMatchCostValue		(costMatchValue,        costMatchMaxValue,      progressMatch,		posProgressMatch   );
		
        SetTrainingHealValue( healTrainingValue );
        SetMatchHealValue( healMatchValue );
        SetLegendMissionCostValue(costLegendMissionValue, costLegendMissionMaxValue, progressLegend, posProgressLegend);
        SetLegendMissionhHealValue( healLegendMissionValue );
    }

    /// <summary>
    /// Each setter re-reads UserData and returns on null, so it also works when called on its own
    /// outside UpdateView.
    /// </summary>
    public void SetTrainingCostValue( Label label, Label labelmax, PackedSprite progress, GameObject pos )
    {
        UserData data = GameStateManager.UserData.Value;

        if ( data == null )
        {
            return;
        }

        SetCostValue( label, labelmax, progress, pos, data.training_point, data.max_training_point );
    }

	void SetMatchCostValue( Label label , Label labelmax , PackedSprite progress , GameObject pos )
    {
        UserData data = GameStateManager.UserData.Value;

        if ( data == null )
        {
            return;
        }

        SetCostValue( label, labelmax, progress, pos, data.match_point, data.max_match_point );
		
	}
    void SetLegendMissionCostValue(Label label, Label labelmax, PackedSprite progress, GameObject pos)
    {
        UserData data = GameStateManager.UserData.Value;

        if (data == null)
        {
            return;
        }

        SetCostValue(label, labelmax, progress, pos, data.legend_point, data.max_legend_point);
    }
 
    void SetCostValue( Label label, Label labelmax, PackedSprite progress, GameObject pos, int now, int max )
    {
        // d2 pads to at least two digits: 5 shows as "05/" while 120 stays "120/".
        const string FMT_CUR = "{0:d2}/";

        string strCur = string.Format( FMT_CUR, now );
        string strMax = string.Format( "{0:d2}", max );

        label.Text    = strCur;
        labelmax.Text = strMax;

        // Example: now 3 and max 6 give scale 0.5, applied only to the sprite's x axis.
        float scale = (float)now / (float)max;
        {
            Vector3 scaleVec = progress.gameObject.transform.localScale;
            scaleVec.x = scale;
            progress.gameObject.transform.localScale = scaleVec;
        }

        // With width 200 and scale 0.5, putWidth is 100 and the sprite is placed 50 left of pos,
        // half the removed width, so a bar centred on its position shrinks toward its left end
        // rather than from both ends.
        float width = progress.width;
        float putWidth = width * scale;

        Vector3 position = progress.transform.localPosition;
        {
            position.x = pos.transform.localPosition.x - ( width - putWidth ) / 2.0f;
            progress.transform.localPosition = position;
        }
    }

	public void SetTrainingHealValue( Label label )
	{
		UserData data = GameStateManager.UserData.Value;

		if ( data == null )
		{
			return;
		}

        SetHealValue( label, data.seconds_to_recover_training_point );
	}

    void SetMatchHealValue( Label label )
    {
        UserData data = GameStateManager.UserData.Value;

        if ( data == null )
        {
            return;
        }

        SetHealValue( label, data.seconds_to_recover_match_point );
    }

    void SetLegendMissionhHealValue( Label label )
    {
        UserData data = GameStateManager.UserData.Value;

        if ( data == null )
        {
            return;
        }

        SetHealValue( label, data.seconds_to_recover_legend_point );
    }
	void SetHealValue( Label label, int sec )	
	{
		// num keeps the full count for the colour choice below, because sec is reduced to its
		// remainder.
		int		num = sec;

		// Example: 3725 seconds gives minute 62 and hour 1, then minute 2 and sec 5, so the
		// localised format receives 1, 2 and 5.
		int		minute   = sec / 60;
		int		hour     = minute / 60;

		minute %= 60;
		sec	   %= 60;
        
		string str = string.Format(
			TextDataManager.Change( "C_STATUSBAR_LABEL_HEAL_COST_VALUE" ),
			hour,
			minute,
			sec );

		label.text = str;

		// Any time still to wait uses healYetColor; zero or less uses healFixColor.
		if ( num > 0 )
		{
			label.textColor = healYetColor;
		}
		else
		{
            label.textColor = healFixColor;
		}

		label.UpdateView();
	}


    public void OnButtonClickMoneyAdd()
    {
		Debug.Log( "OnButtonClickMoneyAdd" );
        GameStateManager.GotoSceneFromMenuBar( GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS );
    }

    public void OnButtonClickDescriptionMoney()
    {
    }

    public void OnButtonClickDescriptionGamePoint()
    {
    }

    public void OnButtonClickDescriptionTraining()
    {
        // Each description button shows an information dialog with one OK button and the text
        // looked up by its key.
        DialogManager.Instance.CallAppliDialog(
            TextDataManager.Change( "C_STATUSBAR_MESSAGE_DESCRIPTION_TRAINING_COST" ),
            SystemDialog.AppearanceType.Infomation,
            SystemDialog.ButtonType.Ok );
    }

    public void OnButtonClickDescriptionMatch()
    {
        DialogManager.Instance.CallAppliDialog(
            TextDataManager.Change( "C_STATUSBAR_MESSAGE_DESCRIPTION_MATCH_COST" ),
            SystemDialog.AppearanceType.Infomation,
            SystemDialog.ButtonType.Ok );
    }

    public void OnButtonClickDescriptionLegend()
    {
        DialogManager.Instance.CallAppliDialog(
            TextDataManager.Change("C_STATUSBAR_MESSAGE_DESCRIPTION_LEGEND_COST"),
            SystemDialog.AppearanceType.Infomation,
            SystemDialog.ButtonType.Ok);
    }

    // ステータスバー中の編成ボタンを押したとき
    public void OnButtonClickChangeDivision()
    {
        GameStateManager.GotoSceneFromMenuBar(GameScene.Config, 1);
    }
}
