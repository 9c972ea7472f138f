/*
 * Animates a slot-machine reel of SlotPanel objects in screen space and lands it on a skill chosen
 * by the server. Start requests the slot result, and CallBackGetSkillSlot fills the skill list,
 * the nickname and the panel labels. startRoulette makes Update spin the panels faster and faster
 * through moveObject. skipProduction switches to deceleration; once slow enough, StopUpdate picks
 * a landing panel and reflushPos sets targets that UpdateHandler eases toward before labelling the
 * centre and its neighbours. stopRoulette snaps straight to the result instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Network;

public class SkillSlotCamera : MonoBehaviour
{
    public Camera m_slotCamera;

    public SlotPanel[] m_slotPanelList;

    public CResultSlotGUI m_resultSlot;

    /// <summary>
    /// Number of skill faces on the reel; setSkillList can lower it to the length of the array it
    /// receives but never raises it.
    /// </summary>
    public int SKILL_SLOT_LENGTH = 3;

    public int[] _D_TestSkikllList;

    /// <summary>
    /// Index into m_getSkillList of the skill the reel must land on.
    /// </summary>
    public int m_stopSkillIndex;

    /// <summary>
    /// Bonus speed at which acceleration stops in moveObject; each frame, panels move 1 + m_accele
    /// screen pixels.
    /// </summary>
    public float m_acceleMax = 15.0f;

    //////////////////////////////////////////////


    Rect m_ScrrenCameraRect;

    /// <summary>
    /// Vertical spacing between adjacent panels in screen pixels, set in Awake.
    /// </summary>
    float m_movePos;

    /// <summary>
    /// True moves panels toward higher screen y, false toward lower; the U and D keys change it.
    /// </summary>
    bool m_isDirFlag = true;

    bool m_isPushStart;

    bool m_isAcceleSub;

    bool m_isReflush;

    float m_accele = 0.1f;

    /// <summary>
    /// Target screen y for each panel, filled by reflushPos.
    /// </summary>
    float[] m_posYArray;

    int[] m_getSkillList;

    /// <summary>
    /// For each panel, the index into m_getSkillList whose name it shows.
    /// </summary>
    sbyte[] m_skillListIndex;

    /// <summary>
    /// Panel index that reflushPos placed on the camera centre line.
    /// </summary>
    sbyte m_centerIndex;

    Label[] m_labelList;

    void Awake()
    {
        if (m_slotCamera.gameObject.activeSelf == true)
        {
            m_slotCamera.gameObject.SetActive(false);
        }

        // Scales a 55-pixel spacing from a 640-pixel-high reference; for example, a 1280-pixel
        // screen gives 110.
        float rate = (float)Screen.height / 640.0f;
        m_movePos = 55.0f * rate;

        GameStateManager.SetUseFullScreen(true);

        m_posYArray = new float[m_slotPanelList.Length];
        // Sized before any server data arrives so that the index clamp in Start has a length to
        // check against.
        m_getSkillList = new int[SKILL_SLOT_LENGTH];
        m_skillListIndex = new sbyte[m_slotPanelList.Length];

        m_labelList = new Label[m_slotPanelList.Length];
    }

    //////////////////////////////////////////////
    void Start()
    {
        m_slotCamera.gameObject.SetActive(true);

        // XOR followed by OR leaves the GUI-Standard bit set whatever its prior state; the & 31
        // keeps the shift within an int's 32 bits.
        m_slotCamera.cullingMask = m_slotCamera.cullingMask ^
            (1 << (LayerMask.NameToLayer("GUI-Standard") & 31));
        m_slotCamera.cullingMask = m_slotCamera.cullingMask |
            (1 << (LayerMask.NameToLayer("GUI-Standard") & 31));

        m_slotCamera.GetComponent<GuiCameraClipController>().UpdateSetting();
        // Captured after the clip controller updates the camera; this pixel rect is the frame of
        // reference for every panel position and for the centre line.
        m_ScrrenCameraRect = m_slotCamera.pixelRect;

        Debug.Log("Rect = " + m_slotCamera.pixelRect.ToString());

        // Keeps the stop index valid for the skill array until the server response replaces it.
        if (m_stopSkillIndex < 0 || m_stopSkillIndex >= m_getSkillList.Length)
        {
            m_stopSkillIndex = 0;
        }

        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            // Each panel needs a child named SkillSlotPanel followed by its own index that carries
            // the Label.
            m_labelList[i] = m_slotPanelList[i].transform.FindChild("SkillSlotPanel" + i).GetComponent<Label>();
        }

        getSkillSlotApi();
    }

    void OnDestroy()
    {
        Debug.Log("<color=red>OnDestroy</color>");

        m_posYArray = null;
        m_getSkillList = null;
        m_skillListIndex = null;
        m_labelList = null;
    }
    //////////////////////////////////////////////

    private void getSkillSlotApi()
    {
        LegendInfo legend = GameStateManager.LegendInfo.Value;

        int circleId = 0;

        // Prefers the first circle with sloat_flag 1 among the previous schedule's results,
        // reading keys 1 through Count. The current results are searched only if none is found and
        // a current schedule exists. circleId 0 is sent when nothing matches.
        if(legend.previous_legend_schedule_id != 0 && legend.previous_legend_circle_result != null)
        {
            for (int i = 1; i < legend.previous_legend_circle_result.Count + 1; i++ )
            {
                if(legend.previous_legend_circle_result[i].sloat_flag == 1)
                {
                    circleId = legend.previous_legend_circle_result[i].legend_circle_id;
                    break;
                }
            }
        }
        
        if(circleId == 0 && legend.legend_schedule_id != 0)
        {
            for (int i = 1; i < legend.legend_circle_result.Count + 1; i++)
            {
                if (legend.legend_circle_result[i].sloat_flag == 1)
                {
                    circleId = legend.legend_circle_result[i].legend_circle_id;
                    break;
                }
            }
        }

        Debug.Log("<color=yellow>circleId = " + circleId + "</color>");
        new Network.MessageGetLegendSkillSlot(CallBackGetSkillSlot, circleId, OnCallbackSlotErrorDialog).Send();
    }

    public bool CallBackGetSkillSlot(Network.Message _message)
    {
        if (!_message.IsSuccess)
            return false;

        Network.MessageGetLegendSkillSlot message = (Network.MessageGetLegendSkillSlot)_message;

        LegendCirclesData circleData = null;

        LegendInfo legend = GameStateManager.LegendInfo.Value;

        // Repeats the search from getSkillSlotApi to get the circle's data; returns false when
        // neither schedule yields one, leaving the labels unchanged.
        if (legend.previous_legend_schedule_id != 0 && legend.previous_legend_circle_result != null)
        {
            for (int i = 1; i < legend.previous_legend_circle_result.Count + 1; i++)
            {
                if (legend.previous_legend_circle_result[i].sloat_flag == 1)
                {
                    circleData = LegendCirclesDataManager.GetData(legend.previous_legend_circle_result[i].legend_circle_id);
                    break;
                }
            }
        }

        if(circleData == null && legend.legend_schedule_id != 0)
        {
            for (int i = 1; i < legend.legend_circle_result.Count + 1; i++)
            {
                if (legend.legend_circle_result[i].sloat_flag == 1)
                {
                    circleData = LegendCirclesDataManager.GetData(legend.legend_circle_result[i].legend_circle_id);
                    break;
                }
            }
        }
        
        if(circleData == null)
            return false;


        Debug.Log("<color=lime>skill_id" + message.skill_id + "nicname" + NicknameDataManager.GetNickname(message.nickname_ids) + "</color>");

        // The circle's three skills form the reel, and the server's skill_id decides where it
        // stops.
        setSkillList(new int[] { circleData.skill_id1, circleData.skill_id2, circleData.skill_id3 }, message.skill_id);

        m_resultSlot.setNicName(NicknameDataManager.GetNickname(message.nickname_ids));

        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            // Initial labels follow the round-robin panel-to-skill mapping built in setSkillList.
            m_labelList[i].textId = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(m_getSkillList[m_skillListIndex[i]]).name;
        }

        return true;
    }

    private bool OnCallbackSlotErrorDialog(
        Network.Message message,
        Network.ErrorType error,
        Network.StatusCode status)
    {
        if (error == Network.ErrorType.Connect)
        {
            GameStateManager.GotoScene(GameScene.Top);
            return true;
        }

        return false;
    }

    public void setSkillList(int[] in_skillArray, int in_presentSkillId = 100)
    {
        if (in_skillArray.Length < SKILL_SLOT_LENGTH)
        {
            SKILL_SLOT_LENGTH = in_skillArray.Length;
        }

        if (m_getSkillList != null)
        {
            m_getSkillList = null;
        }

        // After the shrink above, in_skillArray must be no longer than SKILL_SLOT_LENGTH, since
        // CopyTo needs room for every element.
        m_getSkillList = new int[SKILL_SLOT_LENGTH];
        in_skillArray.CopyTo(m_getSkillList, 0);

        sbyte count = 0;

        // スロットのリストIndexに使用するスキルidを設定します
        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            // Round-robin assignment: with five panels and three skills, the panels show skill
            // indexes 0, 1, 2, 0, 1.
            m_skillListIndex[i] = count;
            count++;

            if (count >= SKILL_SLOT_LENGTH)
                count = 0;
        }


        // 停止時、使用スキルを配列から探索し何番目のIndexなのかを決められる。
        for (sbyte i = 0; i < m_getSkillList.Length; ++i)
        {
            // When in_presentSkillId is not in the list, as with the default 100, m_stopSkillIndex
            // keeps its previous value.
            if (m_getSkillList[i] == in_presentSkillId)
            {
                m_stopSkillIndex = i;
                break;
            }
        }
    }

    public void posSetup(List<sbyte> in_hitList)
    {
        if (in_hitList.Count == 1)
        {
            reflushPos(in_hitList[0]);
            return;
        }


        // An empty list skips the loop and stops on panel 0.
        float nearestValue = 0.0f;
        sbyte stopIndex = 0;

        for (sbyte i = 0; i < in_hitList.Count; ++i)
        {
            // Distance of each candidate from the centre line; the smallest wins, and on a tie the
            // earlier candidate is kept.
            float screenCenterValue = System.Math.Abs(m_slotPanelList[in_hitList[i]].ScrrenPosY - m_ScrrenCameraRect.center.y);
            if (i == 0)
            {
                nearestValue = screenCenterValue;
                stopIndex = in_hitList[i];
            }
            else
            {
                if (nearestValue > screenCenterValue)
                {
                    nearestValue = screenCenterValue;
                    stopIndex = in_hitList[i];
                }
            }
        }

        reflushPos(stopIndex);
    }

    private void reflushPos(sbyte in_index)
    {
        // Every other panel is shifted by the chosen panel's distance from the centre, so spacing
        // is kept. With the centre at 320 and the chosen panel at 350, the distance is 30 and each
        // other target is its current y minus 30. A chosen panel exactly on the centre leaves the
        // others where they are.
        float nearestvalue = System.Math.Abs(m_slotPanelList[in_index].ScrrenPosY - m_ScrrenCameraRect.center.y);
        m_isReflush = true;

        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            m_posYArray[i] = m_slotPanelList[i].ScrrenPosY;

            if (in_index == i)
                continue;

            if (m_slotPanelList[in_index].ScrrenPosY > m_ScrrenCameraRect.center.y)
            {
                m_posYArray[i] -= nearestvalue;
            }
            else if (m_slotPanelList[in_index].ScrrenPosY < m_ScrrenCameraRect.center.y)
            {
                m_posYArray[i] += nearestvalue;
            }
        }
        m_posYArray[in_index] = m_ScrrenCameraRect.center.y;

        // Small starting speed for the easing done in UpdateHandler.
        m_accele = 0.05f;
        m_centerIndex = in_index;

        Debug.Log("<color=lime>StopListIndex = " + in_index + " StopSkillIndex = " + m_getSkillList[m_stopSkillIndex] + "</color>");
    }

    void UpdateHandler()
    {
        if (m_isReflush == true)
        {
            // Shrinks the bonus by 0.2% per frame, so the easing moves at just over 1 pixel per
            // frame.
            m_accele -= (m_accele * 2.0f) / 1000.0f;
            byte stopCount = 0;
            for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
            {
                // Panels move only in the current direction. One that has reached or passed its
                // target, or whose target lies behind it, snaps to the target and counts as
                // stopped.
                if (m_isDirFlag == true)
                {
                    if (m_posYArray[i] > m_slotPanelList[i].ScrrenPosY)
                    {
                        m_slotPanelList[i].ScrrenPosY += 1.0f + m_accele;
                    }
                    else
                    {
                        m_slotPanelList[i].ScrrenPosY = m_posYArray[i];
                        stopCount++;
                    }
                }
                else
                {
                    if (m_posYArray[i] < m_slotPanelList[i].ScrrenPosY)
                    {
                        m_slotPanelList[i].ScrrenPosY -= 1.0f + m_accele;
                    }
                    else
                    {
                        m_slotPanelList[i].ScrrenPosY = m_posYArray[i];
                        stopCount++;
                    }
                }
            }

            // Finishes once at least five panels have settled in the same frame. It then writes
            // the landing skill on the centre panel, and the skills before and after it (wrapping
            // within SKILL_SLOT_LENGTH) on the previous and next panel indexes.
            if (stopCount >= 5)
            {
                m_isReflush = false;

                m_labelList[m_centerIndex].textId = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(m_getSkillList[m_stopSkillIndex]).name;

                Debug.Log("<color=lime>centerSkillIndex" + m_stopSkillIndex + "</color>");

                // For example, with centre index 0 and five panels the previous panel is 4; with
                // stop skill 0 and three skills the previous skill is 2.
                sbyte focusIndex = (sbyte)(m_centerIndex - 1);
                if (focusIndex < 0)
                    focusIndex = (sbyte)(m_slotPanelList.Length - 1);

                sbyte skillIndex = (sbyte)(m_stopSkillIndex - 1);
                if (skillIndex < 0)
                    skillIndex = (sbyte)(SKILL_SLOT_LENGTH - 1);

                Debug.Log("<color=lime>prevSkillIndex" + skillIndex + "</color>");

                m_labelList[focusIndex].textId = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(m_getSkillList[skillIndex]).name;


                focusIndex = (sbyte)(m_centerIndex + 1);
                if (focusIndex >= m_slotPanelList.Length)
                    focusIndex = 0;

                skillIndex = (sbyte)(m_stopSkillIndex + 1);
                if (skillIndex >= SKILL_SLOT_LENGTH)
                    skillIndex = 0;

                Debug.Log("<color=lime>AdvaSkillIndex" + skillIndex + "</color>");

                m_labelList[focusIndex].textId = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(m_getSkillList[skillIndex]).name;
            }
        }
    }

    public void StopUpdate()
    {
        m_isAcceleSub = false;

        List<sbyte> nearList = new List<sbyte>();

        ////////////////////////////
        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            // Candidates are panels inside the camera rect on the side the reel comes from: below
            // the centre when moving up, above it when moving down.
            if (m_ScrrenCameraRect.yMin <= m_slotPanelList[i].ScrrenPosY && m_ScrrenCameraRect.yMax >= m_slotPanelList[i].ScrrenPosY)
            {
                if (m_isDirFlag == true)
                {
                    if (m_ScrrenCameraRect.center.y > m_slotPanelList[i].ScrrenPosY)
                    {
                        nearList.Add(i);
                    }
                }
                else if (m_isDirFlag == false)
                {
                    if (m_ScrrenCameraRect.center.y < m_slotPanelList[i].ScrrenPosY)
                    {
                        nearList.Add(i);
                    }
                }
            }
        }

        ////////////////////////////

        posSetup(nearList);
    }
    //////////////////////////////////////////////
    void Update()
    {
        // Easing runs before the spin step, so the U and D keys only affect movement from the next
        // frame on.
        if (Input.GetKeyUp(KeyCode.S))
        {
            skipProduction();
        }

        UpdateHandler();

        if (m_isPushStart)
        {
            moveObject(true, m_acceleMax, m_isDirFlag);
        }

        if (m_isAcceleSub)
        {
            moveObject(false, 0.1f, m_isDirFlag);
        }

        if (Input.GetKeyUp(KeyCode.U))
        {
            m_isDirFlag = true;
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            m_isDirFlag = false;
        }
    }
    //////////////////////////////////////////////

    public void startRoulette()
    {
        m_isPushStart = true;
        // Clearing deceleration lets the next frames accelerate in moveObject, starting from
        // whatever m_accele currently holds.
        m_isAcceleSub = false;
    }

    public void stopRoulette()
    {
        // Uses m_stopSkillIndex as the panel index to centre, then snaps every panel straight to
        // its target instead of easing.
        reflushPos((sbyte)m_stopSkillIndex);

        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            m_slotPanelList[i].ScrrenPosY = m_posYArray[i];
        }

        // With at least three panels, the previous panel is placed one spacing higher and the next
        // one spacing lower. Their skill indexes wrap to the last skill, or use modulo, over
        // m_getSkillList.
        if (m_slotPanelList.Length > 2)
        {
            sbyte focusIndex = (m_centerIndex - 1) < 0 ? (sbyte)(m_slotPanelList.Length - 1) : (sbyte)(m_centerIndex - 1);
            m_slotPanelList[focusIndex].ScrrenPosY = m_slotPanelList[m_centerIndex].ScrrenPosY + m_movePos;
            sbyte skillIndex = (m_centerIndex - 1) < 0 ? (sbyte)(m_getSkillList.Length - 1) : (sbyte)(m_centerIndex - 1);

            m_labelList[focusIndex].textId = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(m_getSkillList[skillIndex]).name;

            focusIndex = (m_centerIndex + 1) >= m_slotPanelList.Length ? (sbyte)0 : (sbyte)(m_centerIndex + 1);
            m_slotPanelList[focusIndex].ScrrenPosY = m_slotPanelList[m_centerIndex].ScrrenPosY - m_movePos;
            skillIndex = (sbyte)((m_centerIndex + 1) % m_getSkillList.Length);

            m_labelList[focusIndex].textId = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(m_getSkillList[skillIndex]).name;
        }

        // Clearing all three flags stops both the spin in Update and the easing in UpdateHandler.
        m_isReflush = false;
        m_isPushStart = false;
        m_isAcceleSub = false;
    }

    public void skipProduction()
    {
        // Switches from accelerating to decelerating and sets targets around panel
        // m_stopSkillIndex; StopUpdate replaces these targets when deceleration ends.
        m_isPushStart = false;
        m_isAcceleSub = true;

        reflushPos((sbyte)m_stopSkillIndex);

    }

    public void moveObject(bool in_isStartStopFlag, float in_limitValue, bool in_isDirUpDown = true)
    {
        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            // Speed changes once per call, on the first panel. Accelerating adds 20% per frame
            // until the bonus exceeds the limit: from 0.1, passing 15 takes 28 frames.
            // Decelerating removes about 11.4% per frame until the bonus falls below the limit.
            if (i == 0)
            {
                bool isStopOver = false;
                if (in_isStartStopFlag)
                {
                    isStopOver = m_accele > in_limitValue ? true : false;
                }
                else
                {
                    isStopOver = m_accele < in_limitValue ? true : false;
                }

                if (isStopOver == false)
                {
                    if (in_isStartStopFlag)
                    {
                        m_accele += (m_accele * 2.0f) / 10.0f;
                    }
                    else
                    {
                        m_accele -= (m_accele * 2.0f) / 17.5f;
                    }
                }
                else if (in_isStartStopFlag == false)
                {
                    // m_isPushStart keeps its value here and m_isAcceleSub flips, normally from
                    // true to false, so deceleration ends before StopUpdate picks the landing
                    // panel.
                    m_isPushStart = m_isPushStart == false ? false : true;
                    m_isAcceleSub = m_isAcceleSub == false ? true : false;

                    StopUpdate();
                }
            }

            if (in_isDirUpDown == true)
            {
                m_slotPanelList[i].ScrrenPosY += (1.0f + m_accele);
            }
            else
            {
                m_slotPanelList[i].ScrrenPosY -= (1.0f + m_accele);
            }

            // A panel more than one spacing beyond the camera rect is moved to the other end of
            // the reel.
            bool isInner = false;
            if (m_slotPanelList[i].ScrrenPosY > (m_ScrrenCameraRect.yMax + m_movePos))
            {
                isInner = true;
            }
            else if (m_slotPanelList[i].ScrrenPosY < (m_ScrrenCameraRect.yMin - m_movePos))
            {
                isInner = true;
            }

            if (isInner == true)
            {
                // Moving up, the panel is placed one spacing below panel i - 1; moving down, one
                // spacing above panel i + 1, with indexes wrapping. For example, with five panels,
                // panel 0 moving up goes below panel 4.
                sbyte changeIndex = in_isDirUpDown ? (sbyte)(i - 1) : (sbyte)(i + 1);
                if (changeIndex >= m_slotPanelList.Length)
                {
                    changeIndex = 0;
                }
                else if (changeIndex < 0)
                {
                    changeIndex = (sbyte)(m_slotPanelList.Length - 1);
                }

                if (in_isDirUpDown == true)
                {
                    m_slotPanelList[i].ScrrenPosY = m_slotPanelList[changeIndex].ScrrenPosY - m_movePos;
                }
                else
                {
                    m_slotPanelList[i].ScrrenPosY = m_slotPanelList[changeIndex].ScrrenPosY + m_movePos;
                }
            }
        }
    }

    private void updateSkillIndex(bool in_isUpDown, sbyte in_index1, sbyte in_index2)
    {
        sbyte s = m_isDirFlag == true ? (sbyte)(in_index1 + 1) : (sbyte)(in_index1 - 1);

        // Rotates every panel's skill index one step forward or back, wrapping within
        // SKILL_SLOT_LENGTH.
        for (sbyte i = 0; i < m_slotPanelList.Length; ++i)
        {
            if (s >= m_slotPanelList.Length)
            {
                s = 0;
            }
            else if (s < 0)
            {
                s = (sbyte)(m_slotPanelList.Length - 1);
            }

            if (in_isUpDown == true)
            {
                m_skillListIndex[i]++;
                if (m_skillListIndex[i] >= SKILL_SLOT_LENGTH)
                {
                    m_skillListIndex[i] = 0;
                }
            }
            else
            {
                m_skillListIndex[i]--;
                if (m_skillListIndex[i] < 0)
                {
                    m_skillListIndex[i] = (sbyte)(SKILL_SLOT_LENGTH - 1);
                }
            }
        }
    }
}
