/*
 * Drives one row of the tactical training list. UpdateView with a training record fills the name,
 * cost, rank badge and normal-rank markers. UpdateView with a team state then applies the lock,
 * mastered and secret display, the required-rank sprite and the horizontal offset, and finishes by
 * refreshing the selection highlight. The two overloads share isLocked and isSecret, so the
 * training overload must run before the state overload for the secret name to match the current
 * record. SetControlState refreshes the highlight whenever the button state changes.
 */
using UnityEngine;

public class TrainingTeamMenuListItem : LabelListItem
{
    public GameObject backPossible;
    public GameObject backImpossible;
    public GameObject selectPossible;
    public GameObject selectImpossible;
    public GameObject[] ranks;
    public GameObject[] ranks2;
    public Label costTitle;
    public Label costValue;
    public Label namePossible;
    public Label nameImpossible;
    public Label nameSecret;
    public GameObject mastered;
    public GameObject sectionLocked;
    public GameObject isRequiredOn;
    public GameObject isRequiredOff;
    /// <summary>
    /// isLocked is written by the state overload and read by UpdateViewState; isSecret is written
    /// by the training overload and read only when the row is locked.
    /// </summary>
    bool isLocked;
    bool isSecret;
    bool updated;

	//最大5
	public PackedSprite m_isRequiredOnOffObjectA;
	public PackedSprite m_isRequiredOnOffObjectB;
	public PackedSprite m_isRequiredOnOffObjectC;
	public PackedSprite m_isRequiredOnOffObjectD;
	public PackedSprite m_isRequiredOnOffObjectS;
	
	public GameObject m_NormalOnOffObjectA;
	public GameObject m_NormalOnOffObjectB;
	public GameObject m_NormalOnOffObjectC;
	public GameObject m_NormalOnOffObjectD;
	public GameObject m_NormalOnOffObjectS;

    public override void SetControlState(UIButton.CONTROL_STATE s)
    {
        base.SetControlState(s);
        UpdateViewState();
    }

    /// <summary>
    /// Only the ACTIVE state counts as selected. The possible highlight needs an unlocked row and
    /// the impossible one a locked row, so at most one of them shows.
    /// </summary>
    public void UpdateViewState()
    {
        var selected = (m_ctrlState == UIButton.CONTROL_STATE.ACTIVE);

        if (selectPossible != null && selectPossible.GetComponent<Transform>() != null)
        {
            Utility.SetRendererAndColliderRecursively(selectPossible, selected && !isLocked);
        }
        if (selectImpossible != null && selectImpossible.GetComponent<Transform>() != null)
        {
            Utility.SetRendererAndColliderRecursively(selectImpossible, selected && isLocked);
        }
    }

    public void UpdateView(TacticalTrainingData training)
    {
        isSecret = training.rankData.isSecret;

        namePossible.Text = training.name;
        nameImpossible.Text = training.name;
        nameSecret.Text = TextDataManager.Change("C_TRAINING_TEAM_LABEL_SECRET");

        costTitle.Text = TextDataManager.Change("C_TRAINING_TEAM_LISTITEM_LABEL_COST_TITLE");
        // training_point is negated for display, so a value of 30 shows as -30.
        costValue.Text = (-training.training_point).ToString();
		SwitchNormalObject(training);
        foreach (var rank in ranks)
        {
            Utility.SetRendererAndColliderRecursively(rank, false);
        }
        // ranks is indexed from rank_id - 1, so rank_id 1 selects ranks[0]; every badge is hidden
        // first, leaving only this one shown.
        Utility.SetRendererAndColliderRecursively(ranks[training.rank_id - 1], true);
    }

    public void UpdateView(TrainingTeamState trainingState)
    {
        var status = trainingState.status;

        // Every status other than Lock counts as unlocked here.
        isLocked = (status == TrainingTeamState.Status.Lock);

        Utility.SetRendererAndColliderRecursively(backPossible, !isLocked);
        Utility.SetRendererAndColliderRecursively(backImpossible, isLocked);

        costTitle.SetVisible(!isLocked);
        costValue.SetVisible(!isLocked);

        namePossible.SetVisible(!isLocked);
        nameImpossible.SetVisible(isLocked);

        var isMastered = (status == TrainingTeamState.Status.Master);

        // The mastered mark ends up visible only for Master status.
        Utility.SetRendererAndColliderRecursively(mastered, true);
        if (!isMastered)
        {
            Utility.SetRendererAndColliderRecursively(mastered, false);
        }

        if (isLocked)
        {
            // A locked secret training hides its real name and shows the secret label; a locked
            // normal training shows its name in the impossible style.
            var showTrue = isSecret;
            nameImpossible.SetVisible(!showTrue);
            nameSecret.SetVisible(showTrue);
        }
        else
        {
            nameSecret.SetVisible(false);
        }

		// The formation is found by tactical_training_id, and its id then selects the training
		// record that sets the required sprite.
		var formation = FormationDataManager.Get(trainingState.tactical_training_id);
		var training = TacticalTrainingDataManager.Get(formation.id);
		
		SwitchIsRequiredObject(training, isMastered);

		//強化された場合に右に寄る
		if(formation.parent_id != formation.id)
		{
			var localPosition = gameObject.transform.localPosition;
			
			// Only x changes; y and z keep their current values.
			localPosition.x = 7.5f;
			gameObject.transform.localPosition = localPosition;
			
		}else
		{
			var localPosition = gameObject.transform.localPosition;
			
			// A formation whose parent_id equals its own id sits at x -7.5.
			localPosition.x = -7.5f;
			gameObject.transform.localPosition = localPosition;
		}
		


        // sectionLocked ends up hidden whether or not the row is locked.
        sectionLocked.SetActiveRecursively(false);
        if (isLocked)
        {
            Utility.SetRendererAndColliderRecursively(sectionLocked, false);
        }
        else
        {
            Utility.SetRendererAndColliderRecursively(sectionLocked, false);
        }

        // Runs last because the highlight reads the isLocked value set above.
        UpdateViewState();
    }

	//アクティブオブジェクト切り替え
	public void SwitchIsRequiredObject(TacticalTrainingData training , bool mastered)
	{
		//マスター済みなら
		float mypos = 0.0f;
		if(mastered)
		{
			mypos = 0.27f;
		}

		// The first value is 0.27 when mastered and 0 otherwise. The second value steps 0.1, 0.28,
		// 0.46, 0.64 and 0.82 as rank rises from 1 to 5, and the last two stay fixed, so mastered
		// rank 3 uses (0.27, 0.46, 0.27, 0.17). A rank_id outside 1 to 5 changes no sprite.
		if(training.rank_id == 1)
		{
			m_isRequiredOnOffObjectD.SetUVs(mypos, 0.1f, 0.27f, 0.17f);
		}else
		if(training.rank_id == 2)
		{
			m_isRequiredOnOffObjectC.SetUVs(mypos, 0.28f, 0.27f, 0.17f);
		}else
		if(training.rank_id == 3)
		{
			m_isRequiredOnOffObjectB.SetUVs(mypos, 0.46f, 0.27f, 0.17f);
		}else
		if(training.rank_id == 4)
		{
			m_isRequiredOnOffObjectA.SetUVs(mypos, 0.64f, 0.27f, 0.17f);
		}else
		if(training.rank_id == 5)
		{
			m_isRequiredOnOffObjectS.SetUVs(mypos, 0.82f, 0.27f, 0.17f);
		}
	}


	/// <summary>
	/// When is_required is 0 and rank_id is between 1 and 5, only the matching normal marker is
	/// shown and the required sprite for that rank is shrunk to zero size, so the normal marker
	/// takes its place. Any other rank_id with is_required 0 changes nothing. When is_required is
	/// non-zero, all normal markers are hidden and the required sprites' sizes are left as they
	/// are.
	/// </summary>
	public void SwitchNormalObject(TacticalTrainingData training)
	{
		if(training.is_required == 0)
		{
			if(training.rank_id == 1)
			{
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectD, true);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectC, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectB, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectA, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectS, false);
				m_isRequiredOnOffObjectD.SetSize(0.0f, 0.0f);
			}else
			if(training.rank_id == 2)
			{
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectC, true);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectD, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectB, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectA, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectS, false);
				m_isRequiredOnOffObjectC.SetSize(0.0f, 0.0f);
			}else
			if(training.rank_id == 3)
			{
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectB, true);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectD, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectC, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectA, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectS, false);
				m_isRequiredOnOffObjectB.SetSize(0.0f, 0.0f);
			}else
			if(training.rank_id == 4)
			{
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectA, true);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectD, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectC, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectB, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectS, false);
				m_isRequiredOnOffObjectA.SetSize(0.0f, 0.0f);
			}else
			if(training.rank_id == 5)
			{
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectS, true);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectD, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectC, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectB, false);
				Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectA, false);
				m_isRequiredOnOffObjectS.SetSize(0.0f, 0.0f);
			}
		}else
		{
			Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectD, false);
			Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectC, false);
			Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectB, false);
			Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectA, false);
			Utility.SetRendererAndColliderRecursively(m_NormalOnOffObjectS, false);
		}
	}
}
