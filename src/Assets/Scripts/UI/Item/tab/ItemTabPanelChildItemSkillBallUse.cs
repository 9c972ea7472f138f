/*
 * Shows a picker that decides which of a player's three skill slots a skill ball will go into, and
 * reports the choice through a callback. setCallBack must be called first, then setSkillData lays
 * out the check boxes and labels. The check boxes call checkBoxRadioButton so that only one box
 * stays selected. OnClickSetSkill passes the slot whose box is DONE to the callback, or
 * onCloseButton passes -1. Either way the callbacks are then cleared and the object destroys
 * itself.
 */
using UnityEngine;

public class ItemTabPanelChildItemSkillBallUse : MonoBehaviour
{

    public CheckBoxController[] m_checkBoxController;
    public Label[] m_skillName;
    /// <summary>
    /// Receives the chosen 0-based slot index, or -1 when nothing was chosen or the picker was
    /// closed. It must be set before either button handler runs, because both invoke it without a
    /// null check.
    /// </summary>
    public _CallBack m_callBack;
    int m_checkBoxIndex = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setCallBack(_CallBack in_callBack)
    {
        m_callBack = in_callBack;
    }
    public void setSkillData(Player in_player, PlayerAvatarType in_type, int in_skillBallId, int in_useSkillSlotNumber)
    {
        FieldPlayer ffp = null;
        GoalKeeper fgk = null;
        if (in_type == PlayerAvatarType.FieldPlayer)
        {
            ffp = in_player as FieldPlayer;
        }
        else if (in_type == PlayerAvatarType.GoalKeeper)
        {
            fgk = in_player as GoalKeeper;
        }
        else
        {
            Debug.LogError("Miss Null Refarence : Player");
            return;
        }
        // Skill ball ids are offset by 90000, and the rest splits into a group and a level by the
        // last decimal digit. For example, 90123 gives 123, which is group 12 and level 3.
        int tmp_skill_id = in_skillBallId - 90000;
        int tmp_skill_group_id = tmp_skill_id / 10;
        int tmp_skill_level = tmp_skill_id % 10;
        SkillData tmp_sd = SkillDataManager.GetSkill(in_skillBallId);
        int tmp_sameSkillSlotNumber = -1;

        // Finds the slot the ball must replace, meaning a slot that already holds the same skill
        // group or the same logic skill. The scan stops at the first empty slot, so slots after a
        // gap are never checked.
        for (int i = 0; i < 3; i++)
        {
            if (tmp_skill_group_id == in_player.ownedSkill[i, 0])
            {
                tmp_sameSkillSlotNumber = i;
                break;
            }
            else if (in_player.ownedSkill[i, 0] <= 0)
            {
                break;
            }
            else
            {
                // An owned skill's data id is rebuilt as group * 10 + level, the reverse of the
                // split above.
                SkillData tmp = SkillDataManager.Get(in_player.ownedSkill[i, 0] * 10 + in_player.ownedSkill[i, 1]);
                if (tmp_sd.logic_skill_id == tmp.logic_skill_id)
                {
                    tmp_sameSkillSlotNumber = i;
                    break;
                }
            }
        }
        // in_useSkillSlotNumber is 1-based and 0 means none. It is only used when no matching slot
        // was found.
        if (in_useSkillSlotNumber != 0 && tmp_sameSkillSlotNumber == -1)
        {
            tmp_sameSkillSlotNumber = in_useSkillSlotNumber - 1;
        }

        sbyte tmp_checkCount = 0;
        // With no match, every occupied slot becomes CHECK and is counted. With a match, that slot
        // starts as DISABLE, and the final loop below overrides it.
        for (sbyte cnt = 0; cnt < 3; cnt++)
        {
            m_checkBoxController[cnt].setCallBack(checkBoxRadioButton);
            if (in_player.ownedSkill[cnt, 0] > 0)
            {
                m_checkBoxController[cnt].gameObject.SetActive(true);
                if (tmp_sameSkillSlotNumber == -1)
                {
                    m_checkBoxController[cnt].ECheckState = ECheckBoxState.CHECK;
                    tmp_checkCount++;
                }
                else if (tmp_sameSkillSlotNumber == cnt)
                {
                    m_checkBoxController[cnt].ECheckState = ECheckBoxState.DISABLE;
                }
            }
            else
            {
                m_checkBoxController[cnt].ECheckState = ECheckBoxState.DISABLE;
            }
            if ((int)in_type == (int)PlayerAvatarType.FieldPlayer)
            {
                m_skillName[cnt].Text = ffp.GetSkillNameByIndex(cnt);
            }
            else
            {
                m_skillName[cnt].Text = fgk.GetSkillNameByIndex(cnt);
            }
            // When a match exists, only that slot's name stays white and the others are greyed
            // out.
            if (tmp_sameSkillSlotNumber == -1 || tmp_sameSkillSlotNumber == cnt)
            {
                m_skillName[cnt].textColor = Color.white;
            }
            else if (tmp_sameSkillSlotNumber != cnt)
            {
                m_skillName[cnt].textColor = Color.gray;
            }
        }
        // With no match and fewer than three occupied slots, the box at index tmp_checkCount is
        // offered as a new slot. For example, two owned skills put the "add skill" entry at index
        // 2.
        if (tmp_checkCount < 3 && tmp_sameSkillSlotNumber == -1)
        {
            m_checkBoxController[tmp_checkCount].gameObject.SetActive(true);
            m_skillName[tmp_checkCount].Text = LegendTextDataManager.Change("ADD_SKILL");
            m_checkBoxController[tmp_checkCount].ECheckState = ECheckBoxState.CHECK;
        }
        // DONE marks the preselected target: the new slot when there is room, otherwise slot 0. A
        // matching slot is forced as the only choice.
        if (tmp_sameSkillSlotNumber == -1)
        {
            if (tmp_checkCount < 3)
            {
                m_checkBoxController[tmp_checkCount].ECheckState = ECheckBoxState.DONE;
            }
            else
            {
                m_checkBoxController[0].ECheckState = ECheckBoxState.DONE;
            }
        }
        else
        {
            for (sbyte cnt = 0; cnt < 3; cnt++)
            {
                if (tmp_sameSkillSlotNumber == cnt)
                {
                    m_checkBoxController[cnt].ECheckState = ECheckBoxState.DONE;
                }
                else
                {
                    m_checkBoxController[cnt].ECheckState = ECheckBoxState.DISABLE;
                }
            }
        }
    }

    /// <summary>
    /// in_index is 1-based. If the clicked box is not disabled, every other box that is not
    /// disabled is reset to CHECK, so at most the clicked box keeps another state.
    /// </summary>
    public void checkBoxRadioButton(int in_index)
    {
        for (int i = 0; i < m_checkBoxController.Length; i++)
        {
            if (i != in_index - 1 && m_checkBoxController[in_index - 1].ECheckState != ECheckBoxState.DISABLE && m_checkBoxController[i].ECheckState != ECheckBoxState.DISABLE)
            {
                m_checkBoxController[i].ECheckState = ECheckBoxState.CHECK;
            }
        }
    }
    public void OnClickSetSkill()
    {
        sbyte tmp_PutSlotNumber = -1;
        // If several boxes were DONE, the last one wins. If none was, the result stays -1.
        for (sbyte i = 0; i < m_checkBoxController.Length; i++)
        {
            if (m_checkBoxController[i].ECheckState == ECheckBoxState.DONE)
            {
                m_skillName[i].textColor = new Color(0.5f, 1f, 0f, 1f);
                tmp_PutSlotNumber = i;
            }
            else
            {
                m_skillName[i].textColor = Color.white;
            }
        }
        m_callBack(tmp_PutSlotNumber);
        // 終了処理
        for (sbyte i = 0; i < 3; i++)
        {
            m_checkBoxController[i].setCallBack(null);
        }
        m_callBack = null;
        Destroy(gameObject);
    }
    public void onCloseButton()
    {
        for (sbyte i = 0; i < 3; i++)
        {
            m_checkBoxController[i].setCallBack(null);
        }
        m_callBack(-1);
        m_callBack = null;
        Destroy(gameObject);
    }
    // デリゲート型の宣言
    public delegate void _CallBack(int in_index);
}
