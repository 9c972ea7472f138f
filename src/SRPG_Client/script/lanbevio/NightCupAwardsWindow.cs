/*
 * Reveals the night-cup prize window after a white fade. StartChange takes effect once: for a
 * positive cup with at least one award marked for top display, it stores the cup and a delay.
 * Update then counts down the delay, raises the white overlay's alpha to 1, and calls SetData,
 * which destroys the overlay and so stops the loop. SetData(0) tears down the award and white
 * windows. Any other cup activates the award window and fills a left and a right slot from the
 * first matching awards, each showing an item icon, a footballer avatar with stars and position,
 * or nothing.
 */
using UnityEngine;

/// <summary>
/// ナイトカップ画面の賞品ウィンドウ (CupAwardsWindow のナイトカップ版)
/// </summary>
public class NightCupAwardsWindow : MonoBehaviour
{
    public GameObject ComicWindow;
    public GameObject AwardsWindow;
    public GameObject WhiteWindow;
    public GameObject[] image_Award;
    public GameObject[] image_Position;
    public PlayerAvatar.AvatarController[] avatar_Award;
    public GuiCameraClipController[] clipCamera;
    public Label[] label_Name;
    public Label label_Aword;
    public GameObject[] posStar;
    public GameObject imageStar;
    public Texture2D texStar;
    /// <summary>
    /// Rises by elapsed seconds, so the fade takes about one second after the delay.
    /// </summary>
    float whiteAlpha = 0;
    bool isChange = false;
    /// <summary>
    /// 0 means no cup stored yet. StartChange stores a cup only while this is still 0.
    /// </summary>
    int cup_number = 0;
    float wait = 0;

    void Start()
    {
        if (AwardsWindow != null)
        {
            AwardsWindow.SetActiveRecursively(false);
        }
    }

    void Update()
    {
        // Idle until StartChange sets isChange, and again once WhiteWindow has been destroyed.
        if (WhiteWindow != null && isChange)
        {
            float delta = Time.deltaTime;
            if (wait > 0)
            {
                wait -= delta;
            }
            else
            {
                if (whiteAlpha < 1)
                {
                    whiteAlpha += delta;
                    // Clamped so the overlay ends fully opaque. For example, 0.98 + 0.05 becomes
                    // 1.
                    if (whiteAlpha > 1)
                    {
                        whiteAlpha = 1;
                    }
                    Color _color = WhiteWindow.renderer.material.color;
                    _color.a = whiteAlpha;
                    WhiteWindow.renderer.material.color = _color;
                }
                else
                {
                    // Reached on the frame after alpha hits 1, because the full-alpha check comes
                    // on the next Update.
                    SetData(cup_number);
                }
            }
        }
    }

    public void SetData(int _cup_number)
    {
        // Zero destroys the award and white windows but leaves the comic window.
        if (_cup_number == 0)
        {
            Destroy(AwardsWindow);
            AwardsWindow = null;
            Destroy(WhiteWindow);
            WhiteWindow = null;
            return;
        }

        NightCupScheduleData _data = NightCupScheduleDataManager.GetData(_cup_number, 1);
        GameStateManager.DeactivateChildren(AwardsWindow, true);
        AwardsWindow.SetActiveRecursively(true);
        Destroy(ComicWindow);
        ComicWindow = null;
        Destroy(WhiteWindow);
        WhiteWindow = null;
        if (_data != null)
        {
            label_Aword.text = _data.GetAwardName(false);
            NightCupAwardData[] _awards = NightCupAwardDataManager.GetAwards(_data.id, 1);
            // Bit 1 marks the left slot as filled and bit 2 the right. With awards LEFT, LEFT,
            // RIGHT, slot 0 uses the first award, slot 1 the third, and the second is ignored.
            int chk = 0;
            for (int i = 0; i < _awards.Length; i++)
            {
                if (_awards[i].show_top == NightCupAwardData.SHOW_TOP.LEFT && (chk & 1) == 0)
                {
                    SetupAward(0, _awards[i].item_id, _awards[i].footballer_id);
                    chk |= 1;
                }
                else if (_awards[i].show_top == NightCupAwardData.SHOW_TOP.RIGHT && (chk & 2) == 0)
                {
                    SetupAward(1, _awards[i].item_id, _awards[i].footballer_id);
                    chk |= 2;
                }
            }
            if ((chk & 1) == 0)
            {
                // A side without an award is cleared by passing zero ids.
                SetupAward(0, 0, 0);
            }
            if ((chk & 2) == 0)
            {
                SetupAward(1, 0, 0);
            }
        }
    }

    void SetupAward(int _index, int _item_id, int _footballer_id)
    {
        // When both ids are non-zero, the item takes precedence over the footballer.
        if (_item_id != 0)
        {
            if (avatar_Award[_index] != null)
            {
                // An item slot drops the avatar, its clip camera, the name label and the position
                // image, but only while the avatar still exists.
                RemoveAvatar(_index);
                Destroy(label_Name[_index].gameObject);
                label_Name[_index] = null;
                Destroy(image_Position[_index]);
                image_Position[_index] = null;
            }
            ItemData _item = ItemDataManager.Get(_item_id);
            if (_item != null)
            {
                image_Award[_index].renderer.material.mainTexture = _item.LoadIcon();
            }
        }
        else if (_footballer_id != 0)
        {
            RemoveImage(_index);
            UserData _userData = GameStateManager.UserData.Value;
            PcFootballerData _footballerData = PcFootballerDataManager.Get(_footballer_id);
            if (_footballerData != null && _userData != null)
            {
                // Goalkeepers wear the user's keeper uniform; every other position wears the field
                // uniform.
                UniformAvatarInfomation _uniform = (
                    _footballerData.position_id != FootballerPositionType.GK ?
                    _userData.field_uniform :
                    _userData.keeper_uniform
                );
                avatar_Award[_index].Infomation.SetInfomation(_footballerData.person);
                avatar_Award[_index].Infomation.SetInfomation(_uniform);
                avatar_Award[_index].Generate();
                avatar_Award[_index].PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
                label_Name[_index].Text = _footballerData.name;
                if (clipCamera[_index] != null)
                {
                    clipCamera[_index].camera.orthographicSize = 60;
                    clipCamera[_index].camera.clearFlags = CameraClearFlags.Depth;
                }
                // One star per rarity step, each 19 units further right. Rarity 3 places stars at
                // offsets 0, 19 and 38, parented to the award window.
                for (int i = 0; i < _footballerData.rarity_id; i++)
                {
                    GameObject obj = Instantiate(imageStar) as GameObject;
                    obj.renderer.material.mainTexture = texStar;
                    obj.transform.position = posStar[_index].transform.position + new Vector3(19f * i, 0, 0);
                    obj.transform.parent = AwardsWindow.transform;
                }
                image_Position[_index].renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(_footballerData.position_id);
            }
        }
        else
        {
            RemoveAvatar(_index);
            RemoveImage(_index);
        }
    }

    void RemoveAvatar(int _index)
    {
        if (avatar_Award[_index] != null)
        {
            Destroy(avatar_Award[_index].gameObject);
            avatar_Award[_index] = null;
            Destroy(clipCamera[_index].gameObject);
            clipCamera[_index] = null;
        }
    }

    void RemoveImage(int _index)
    {
        if (image_Award[_index] != null)
        {
            Destroy(image_Award[_index]);
            image_Award[_index] = null;
        }
    }

    public void StartChange(int _cup_number, float _wait)
    {
        // After the first call, every later call returns at once, since nothing in this class
        // clears isChange.
        if (isChange)
        {
            return;
        }
        if (_cup_number > 0 && cup_number == 0)
        {
            bool _is_items = false;
            NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(_cup_number, 1);
            if (scheduleData != null)
            {
                NightCupAwardData[] _awards = NightCupAwardDataManager.GetAwards(scheduleData.id, 1);
                for (int i = 0; i < _awards.Length; i++)
                {
                    // Any award whose show_top is not NONE counts as displayable.
                    if (_awards[i].show_top != NightCupAwardData.SHOW_TOP.NONE)
                    {
                        _is_items = true;
                        break;
                    }
                }
            }

            if (_is_items)
            {
                cup_number = _cup_number;
                whiteAlpha = 0;
                wait = _wait;
            }
            else
            {
                // With no displayable award, the windows are torn down at once and no fade runs.
                SetData(0);
            }
        }
        else if (_cup_number == 0)
        {
            SetData(_cup_number);
        }
        // Set on every path past the guard. After a teardown, WhiteWindow is null and Update stays
        // idle.
        isChange = true;
    }
}
