/*
 * Plays the footballer-reveal presentation for one player id. It looks up the footballer, picks
 * the keeper or field uniform from the user data, and spawns the presentation under the gachapon
 * panel, which it activates. When the presentation calls back, the panel destroys it and moves the
 * scene to results.
 */
using UnityEngine;

public class GachaGachaponPanel : MonoBehaviour {

    public GameObject mPlayerGetScenePrefab;
    public UIPanel mGachaponPanel;

    private GachaScene mGachaScene;

    public void initialize(GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

	public void setup ( int playerId )
	{
		CommonFootballerData target = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(playerId);
        UserData userData = GameStateManager.UserData.Value;
        UniformAvatarInfomation avatarInfomation = null;
        if (userData != null)
        {
            // Goalkeepers wear the keeper uniform; with no user data the avatar passed on is null.
            avatarInfomation = (target.position_id != FootballerPositionType.GK) ? userData.field_uniform : userData.keeper_uniform;
        }

		GameObject playerGetSceneObj = (GameObject)Instantiate(mPlayerGetScenePrefab);
        PlayerGetScene playerGetScene = playerGetSceneObj.GetComponent<PlayerGetScene>();
        mGachaponPanel.gameObject.SetActive(true);
        playerGetSceneObj.transform.parent = mGachaponPanel.gameObject.transform;
        playerGetScene.StartAction(target, avatarInfomation, (PlayerGetScene _scene, int _result) =>
        {
            // Destroy runs before the scene changes so that the presentation object is not left
            // under the panel.
            Destroy(playerGetSceneObj);
            mGachaScene.onCLick_ToResult();
            return;
        });
	}
}
