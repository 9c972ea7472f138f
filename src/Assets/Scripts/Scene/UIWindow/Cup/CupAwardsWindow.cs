/*
 * Runs a cup award presentation in stages. Start hides the awards window and shows a comic image
 * taken from the cached campaign bundle. StartChange acts only on its first call: it looks up the
 * cup schedule and, if any award is set to show, records the cup and a delay. Update then waits
 * out the delay, fades in a white overlay and calls SetData. SetData removes the comic and the
 * overlay, turns on the awards window and fills the left (0) and right (1) slots through
 * SetupAward with an item icon, a footballer avatar or nothing.
 */
using UnityEngine;

public class CupAwardsWindow : MonoBehaviour
{
    public GameObject ComicWindow;
    public GameObject AwardsWindow;
    public GameObject WhiteWindow;
    public GameObject imgae_AwardBar;
    public GameObject[] image_Award;
    public GameObject[] image_Position;
    public PlayerAvatar.AvatarController[] avatar_Award;
    public GuiCameraClipController[] clipCamera;
    public Label[] label_Name;
    public Label label_Aword;
    public GameObject[] layerTopObjects1;
    public GameObject[] layerTopObjects2;
    public GameObject[] posStar;
    public GameObject imageStar;
    public Texture2D texStar;
    /// <summary>
    /// Opacity of the white overlay, from 0 to 1. Update adds Time.deltaTime to it each frame, so
    /// the fade lasts about one second after the delay.
    /// </summary>
    float whiteAlpha = 0;
    /// <summary>
    /// Set by the first StartChange call, which makes every later call do nothing. Update only
    /// fades while this is set.
    /// </summary>
    bool isChange = false;
    /// <summary>
    /// Stays 0 until StartChange finds a cup with a visible award. Update passes it to SetData, so
    /// a 0 here closes the windows instead of filling them.
    /// </summary>
    int cup_number = 0;
    /// <summary>
    /// Taken from the first schedule lookup in StartChange. SetData queries with second argument 1
    /// only when this equals 1, and with 4 otherwise.
    /// </summary>
    int japan_cup_flag = 0;
    /// <summary>
    /// Seconds to wait before the fade starts. StartChange copies it from its argument.
    /// </summary>
    float wait = 0;
    public GameObject imageComic;
    public string imgPath;
    /// <summary>
    /// Set when an item fills the left slot. While it is set, Update hides the award bar every
    /// frame, even if SetupAward switches the bar back on later.
    /// </summary>
    bool bImgae_NotAwardBar = false;
    CupScheduleData scheduleData;

    void Awake()
    {
    }

    void Start()
    {
        if (AwardsWindow != null)
        {
            // The awards window stays hidden until SetData turns it on after the fade.
            AwardsWindow.SetActiveRecursively(false);
        }

        AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel()).bundle;
        // The texture is assigned from the bundle before the cache entry is released on the next
        // line.
        imageComic.renderer.material.mainTexture = bundle.Load(imgPath) as Texture2D;

        ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel());
    }

    // Update is called once per frame
    void Update()
    {
        // The fade runs only after StartChange. Both branches of SetData destroy WhiteWindow, so
        // this block stops once SetData has run.
        if (WhiteWindow != null && isChange)
        {
            float delta = Time.deltaTime;
            if (wait > 0)
            {
                // Delay countdown: a wait of 0.5 takes about 30 frames at 60 fps before the fade
                // begins.
                wait -= delta;
            }
            else
            {
                if (whiteAlpha < 1)
                {
                    whiteAlpha += delta;
                    if (whiteAlpha > 1)
                    {
                        // Clamped so the alpha never goes above 1. On the next frame the else
                        // branch runs.
                        whiteAlpha = 1;
                    }
                    Color _color = WhiteWindow.renderer.material.color;
                    _color.a = whiteAlpha;
                    WhiteWindow.renderer.material.color = _color;
                }
                else
                {
                    // Runs once, because SetData destroys WhiteWindow and the null check above
                    // then fails.
                    SetData(cup_number);
                }
            }
        }

        if (bImgae_NotAwardBar)
        {
            if (imgae_AwardBar.activeSelf)
            {
                imgae_AwardBar.SetActive(false);
            }
        }
    }

    public void SetData(int _cup_number)
    {
        // A cup number of 0 closes the awards window and the overlay and leaves the comic in
        // place.
        if (_cup_number == 0)
        {
            Destroy(AwardsWindow);
            AwardsWindow = null;
            Destroy(WhiteWindow);
            WhiteWindow = null;
        }
        else
        {
            CupScheduleData _data = null;
            if (japan_cup_flag == 1)
            {
                _data = CupScheduleDataManager.GetData(_cup_number, 1);
            }
            else
            {
                _data = CupScheduleDataManager.GetData(_cup_number, 4);
            }

            // The children are activated first, then the whole hierarchy, so the award contents
            // show.
            GameStateManager.DeactivateChildren(AwardsWindow, true);
            AwardsWindow.SetActiveRecursively(true);
            Destroy(ComicWindow);
            ComicWindow = null;
            Destroy(WhiteWindow);
            WhiteWindow = null;
            if (_data != null)
            {
                label_Aword.text = _data.GetAwardName(false);
                CupAwardData[] _awards = CupAwardDataManager.GetAwards(_data.id, 1);
                if (_awards != null)
                {
                    // Bit 1 marks the left slot as filled and bit 2 the right one, so only the
                    // first award for each side is used. For example, awards [LEFT item 5, LEFT
                    // footballer 7, RIGHT footballer 9] set chk to 1, skip the second award, then
                    // set chk to 3.
                    int chk = 0;
                    for (int i = 0; i < _awards.Length; i++)
                    {
                        if (_awards[i].show_top == CupAwardData.SHOW_TOP.LEFT)
                        {
                            Debug.Log("CupAwardData.SHOW_TOP.LEFT");
                            if ((chk & 1) == 0)
                            {
                                SetupAward(0, _awards[i].item_id, _awards[i].footballer_id);
                                chk |= 1;
                            }
                        }
                        else if (_awards[i].show_top == CupAwardData.SHOW_TOP.RIGHT)
                        {
                            Debug.Log("CupAwardData.SHOW_TOP.RIGHT");
                            if ((chk & 2) == 0)
                            {
                                Debug.Log("SetupAward=" + 1);
                                Debug.Log("_item_id=" + _awards[i].item_id);
                                SetupAward(1, _awards[i].item_id, _awards[i].footballer_id);
                                chk |= 2;
                            }
                        }
                    }

                    // A slot that no award filled is cleared by passing zero ids.
                    if ((chk & 1) == 0)
                    {
                        SetupAward(0, 0, 0);
                    }
                    if ((chk & 2) == 0)
                    {
                        SetupAward(1, 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A non-zero item id wins over the footballer id. If both ids are zero, the avatar, camera and
    /// award image of that slot are removed.
    /// </summary>
    void SetupAward(int _index, int _item_id, int _footballer_id)
    {
        if (_item_id != 0)
        {
            // Showing an item removes the avatar, clip camera, name label and position icon of the
            // slot. The non-null avatar is used as the sign that these are all still present.
            if (avatar_Award[_index] != null)
            {
                Destroy(avatar_Award[_index].gameObject);
                avatar_Award[_index] = null;
                Destroy(clipCamera[_index].gameObject);
                clipCamera[_index] = null;
                Destroy(label_Name[_index].gameObject);
                label_Name[_index] = null;
                Destroy(image_Position[_index]);
                image_Position[_index] = null;
            }
            ItemData _item = ItemDataManager.Get(_item_id);
            if (_item != null)
            {
                image_Award[_index].renderer.material.mainTexture = _item.LoadIcon();
                // An item in the left slot hides the award bar and sets the flag that makes Update
                // keep it hidden.
                if (_index == 0 && imgae_AwardBar != null)
                {
                    bImgae_NotAwardBar = true;
                    imgae_AwardBar.SetActive(false);
                }
            }
        }
        else if (_footballer_id != 0)
        {
            // Showing a footballer removes the item image of this slot.
            if (image_Award[_index] != null)
            {
                Destroy(image_Award[_index]);
                image_Award[_index] = null;
            }
            UserData _userData = GameStateManager.UserData.Value;
            PcFootballerData _footballerData = PcFootballerDataManager.Get(_footballer_id);
            
            if (_footballerData != null && _userData != null)
            {
                // A goalkeeper wears the user's keeper uniform; every other position wears the
                // field uniform.
                UniformAvatarInfomation _uniform = (
                    _footballerData.position_id != FootballerPositionType.GK ?
                    _userData.field_uniform :
                    _userData.keeper_uniform
                );
                avatar_Award[_index].Infomation.SetInfomation(_footballerData.person);
                avatar_Award[_index].Infomation.SetInfomation(_uniform);
                avatar_Award[_index].Generate();    // 再構築(パターン固定).
                avatar_Award[_index].PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
                label_Name[_index].Text = _footballerData.name;
                if (clipCamera != null)
                {
                    // Clearing only depth lets the avatar camera draw over the window behind it.
                    clipCamera[_index].camera.orthographicSize = 60;
                    clipCamera[_index].camera.clearFlags = CameraClearFlags.Depth;
                }
                // One star per rarity level, spaced 19 units apart on x from the slot's anchor.
                // For rarity 3, the stars sit at offsets 0, 19 and 38.
                int _rs = _footballerData.rarity_id;
                for (int i = 0; i < _rs; i++)
                {
                    GameObject obj = Instantiate(imageStar) as GameObject;
                    obj.renderer.material.mainTexture = texStar;
                    obj.transform.position = posStar[_index].transform.position + new Vector3(19f * i, 0, 0);
                    // Stars are parented to the awards window, so they go away along with it.
                    obj.transform.parent = AwardsWindow.transform;
                }
                if (_index == 0)
                {
                    if (layerTopObjects1 != null)
                    {
                        for (int i = 0; i < layerTopObjects1.Length; i++)
                        {
                            // The overlay objects of the left slot are moved 300 units toward
                            // negative z and put on layer 27.
                            layerTopObjects1[i].transform.position += new Vector3(0, 0, -300.0f);
                            layerTopObjects1[i].layer = 27;
                        }
                    }
                }
                else
                {
                    if (layerTopObjects2 != null)
                    {
                        for (int i = 0; i < layerTopObjects2.Length; i++)
                        {
                            layerTopObjects2[i].transform.position += new Vector3(0, 0, -300.0f);
                            layerTopObjects2[i].layer = 27;
                        }
                    }
                }
                image_Position[_index].renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(_footballerData.position_id);
                // A footballer in the left slot shows the award bar again.
                if (_index == 0 && imgae_AwardBar != null)
                {
                    imgae_AwardBar.SetActive(true);
                }
            }
        }
        else
        {
            // With no ids, the label and the position icon are left in place.
            if (avatar_Award[_index] != null)
            {
                Destroy(avatar_Award[_index].gameObject);
                avatar_Award[_index] = null;
                Destroy(clipCamera[_index].gameObject);
                clipCamera[_index] = null;
            }

            if (image_Award[_index] != null)
            {
                Destroy(image_Award[_index]);
                image_Award[_index] = null;
            }
        }
    }

    void SetupNumber(int _number)
    {
    }

    public void StartChange(int _cup_number, float _wait)
    {
        Debug.Log("StartChange: " + _cup_number);
        if (!isChange)
        {
            // Acts only on a positive cup number while no cup is recorded. A negative number skips
            // both branches, but it still sets isChange, so Update fades the overlay and then
            // calls SetData(0).
            if (_cup_number > 0 && cup_number == 0)
            {
                bool _is_items = false;
                //まず日本大会があるかどうか
                scheduleData = CupScheduleDataManager.GetData(_cup_number, 1);
                japan_cup_flag = scheduleData != null ? scheduleData.japan_cup_flag : 0;
                // A flag of 0 means no schedule with argument 1 applies, so the lookup falls back
                // to argument 4.
                if (japan_cup_flag == 0)
                {
                    scheduleData = CupScheduleDataManager.GetData(_cup_number, 4);
                }

                if (scheduleData != null)
                {
                    Debug.Log("schedule: " + scheduleData.id);
                    CupAwardData[] _awards = CupAwardDataManager.GetAwards(scheduleData.id, 1);
                    // Any award whose show_top is not OFF is enough to go on with the
                    // presentation.
                    for (int i = 0; i < _awards.Length; i++)
                    {
                        if (_awards[i].show_top != CupAwardData.SHOW_TOP.OFF)
                        {
                            _is_items = true;
                            break;
                        }
                    }
                }

                if (_is_items)
                {
                    // Records the cup, resets the fade and starts the delay; Update takes over
                    // from here.
                    cup_number = _cup_number;
                    whiteAlpha = 0;
                    wait = _wait;
                }
                else
                {
                    // With no visible award, the windows close at once and no fade runs.
                    SetData(0);
                }
            }
            else
            if (_cup_number == 0)
            {
                // A cup number of 0 closes the windows at once.
                SetData(_cup_number);
            }
            isChange = true;
        }
    }
}
