/*
 * Shows every uniform set as a row of avatar models that the player drags sideways with the mouse,
 * and reports the set whose model sits at the centre. SetupUniformViewList creates the models on
 * its first call and replays their stand animation on every call. Update moves all models together
 * while a press that began over objArea's renderer is held. CheckUniformIndex finds the centred
 * model after setup and after each drag step, updates the name label and feeds
 * GetSlectUniformIndex. Start must run before a press is tested, since that test needs mRenderer.
 */
using UnityEngine;

public class UniformViewList : MonoBehaviour
{
    /// <summary>
    /// Static, so the model array is shared by all instances; SetupUniformViewList fills it.
    /// </summary>
    public static PlayerAvatarController[] uniformViewList = null;

    public Transform uniformView = null;
    public Label uniformViewName = null;

    UniformSetData[] dataList;

    /// <summary>
    /// X position of the first model during drags; each later model sits one step of uniformViewW
    /// plus uniformViewSpace further right.
    /// </summary>
    float uniformX = 0.0f;
    public float uniformViewW = 200.0f;
    public float uniformViewSpace = 50.0f;
    int uniformNum = 0;

    bool isPress = false;
    Vector3 pressStartPos;
    public Camera mCamera = null;
    public GameObject objArea;
    Renderer mRenderer = null;

    /// <summary>
    /// Starts at -10 so that the first CheckUniformIndex, which yields -1 or a valid index, always
    /// sees a change and sets the label.
    /// </summary>
    int index = -10;

    public void Awake()
    {
    }

    public void Start()
    {
        mRenderer = (Renderer)objArea.GetComponent("Renderer");
    }

    float modelY = -120.0f;
    float modelZ = 600.0f;

    public void Update()
    {
        if(isPress)
        {
            if(Input.GetMouseButtonUp(0))
            {
                isPress = false;
            }
            else
            {
                float space = uniformViewW + uniformViewSpace;
                // Clamps the drag so the first model ends at x 0 at most and the last model at 0
                // at least. For example, with widths 200 and 50 and 4 models, the step is 250 and
                // uniformX stays within -750 to 0.
                float max = -(space * (uniformNum - 1));
                float min = 0.0f;

                float moveX = Input.mousePosition.x - pressStartPos.x;
                // Only the x change since the previous frame is applied, and pressStartPos is then
                // reset to the current position.
                uniformX += moveX;

                if(uniformX > min)
                    uniformX = min;
                else if(uniformX < max)
                    uniformX = max;

                Vector3 pos = new Vector3(uniformX, modelY, modelZ);

                for(int i = 0; i < uniformNum; i++)
                {
                    uniformViewList[i].transform.position = pos;
                    pos.x += space;
                }

                pressStartPos = Input.mousePosition;

                CheckUniformIndex();
            }
        }
        else
        {
            if(Input.GetMouseButtonDown(0) == true)
            {
                Vector3 pos = Input.mousePosition;
                pos.z = objArea.transform.position.z;
                // The press point is projected at objArea's depth, so the bounds test is done in
                // world space.
                Vector3 posInWorld = mCamera.ScreenToWorldPoint(pos);

                if(mRenderer.bounds.Contains(posInWorld))
                {
                    isPress = true;
                    pressStartPos = pos;
                }
            }
        }
    }

    public void SetupUniformViewList()
    {
        // Models are built only on the first call; later calls just replay the animation and
        // recheck which model is centred.
        if(dataList == null)
        {
            dataList = UniformSetDataManager.AllDataToArray;
            uniformNum = dataList.Length;

            if(uniformNum > 0)
            {
                uniformViewList = new PlayerAvatarController[uniformNum];

                float space = uniformViewW + uniformViewSpace;
                // Models start centred around x 0. For example, 3 models with a step of 250 start
                // at -250, giving -250, 0 and 250, so model 1 is centred.
                float startX = -((uniformNum - 1)/2.0f) * space;
                uniformX = startX;

                for(int i = 0; i < uniformNum; i++)
                {
                    Transform view = (Transform)Instantiate(uniformView, new Vector3(startX, modelY, modelZ), new Quaternion(0.0f, 180.0f, 0.0f, 1.0f));

                    if(view != null)
                    {
                        view.parent = transform;

                        GameStateManager.DeactivateChildren(view.gameObject,true);
                        view.gameObject.SetActiveRecursively(true);

                        uniformViewList[i] = (PlayerAvatarController)view.GetComponent(typeof(PlayerAvatarController));              

                        // uniform Set
                        UniformSetData data = UniformSetDataManager.Get(dataList[i].id);
                        uniformViewList[i].Infomation.SetInfomation(data.field_uniform);
                        uniformViewList[i].Generate();      
                    }

                    startX += space;
                }
            }
        }

        for(int i = 0; i < uniformNum; i++)
        {
            uniformViewList[i].PlayAnimation(PlayerAvatar.AnimationId.F_Stand);             
        }

        CheckUniformIndex();
    }


    public int GetSlectUniformIndex()
    {
        Debug.Log(index);
        // Returns the centred set's id, or the negative index when no model is centred (-1, or -10
        // before any check).
        if(index >= 0)
            return dataList[index].id;

        return index;
    }

    void CheckUniformIndex()
    {
        int beforeIndex = index;
        index = -1;

        for(int i = 0; i < uniformNum; i++)
        {
            float posX = uniformViewList[i].transform.position.x;

            // A model counts as centred when it is within a third of its width of x 0, about ±66.7
            // with the default 200; the first such model wins.
            if(posX < uniformViewW/3 && posX > -uniformViewW/3)
            {
                index = i;
                break;
            }
        }

        // The label is rewritten only when the centred model changes.
        if(index != beforeIndex)
        {
            if(index < 0)
            {
                uniformViewName.Text = string.Empty;
            }
            else
            {
                uniformViewName.Text = "No." + dataList[index].id;
            }
        }
    }
}
