/*
 * Shows one invitation reward. An item reward gets an icon and name. A footballer reward gets a 3D
 * avatar dressed in the user's uniform, one star per rarity level and a position icon. SetData
 * picks the branch by item_id first, then footballer_id, and writes the resulting name to
 * labelName. Update keeps the clipping camera's size and clear flags fixed every frame.
 */
using UnityEngine;

public class FD_InvitePresentPanel : MonoBehaviour
{
	public GameObject image;

	public PlayerAvatar.AvatarController avatar;

	//public Label labelName;
	public Label labelName;

	public GuiCameraClipController clipCamera;

	public GameObject imagePosition;

	public GameObject posStar;
	public GameObject imageStar;

	public Texture2D texStar;

	private InviteAwardData data;
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	void Update()
	{
		if(clipCamera != null)
		{
			clipCamera.camera.orthographicSize = 60.0f;
			clipCamera.camera.clearFlags = CameraClearFlags.Depth;
		}
	}

	public void SetData( InviteAwardData _data)
	{
		UserData user = GameStateManager.UserData.Value;
		
		this.data = _data;
		if(this.data == null)
		{
			return;
		}
		
		//idへの対応
		string itemName = null;
		// A nonzero item_id wins even if footballer_id is also set. A failed lookup, or both ids
		// zero, leaves itemName null.
		if( this.data.item_id != 0 )
		{
			ItemData itemData = ItemDataManager.Get(this.data.item_id);
			if( itemData != null )
			{
				image.renderer.material.mainTexture = itemData.LoadIcon();
				itemName = itemData.name;
			}
		}else
		if( this.data.footballer_id != 0 )
		{
			if(image != null)
			{
				// The avatar is shown in place of the item image, which is destroyed here.
				Destroy(image);
				image = null;
			}


			PcFootballerData fbData = PcFootballerDataManager.Get(this.data.footballer_id);
			if( fbData != null && user != null)
			{
				//キーパー活性？
				UniformAvatarInfomation myInfo;
				Texture[] uniformTexture = null;
				// Goalkeepers wear the keeper uniform; every other position wears the field
				// uniform.
				if( fbData.position_id != FootballerPositionType.GK ){
					myInfo = user.field_uniform;
					uniformTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}else{
					myInfo = user.keeper_uniform;
					uniformTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				// Person data is applied before the uniform, and Generate runs only after both are
				// set.
				avatar.Infomation.SetInfomation( fbData.person );
				avatar.Infomation.SetInfomation(myInfo);
				avatar.Generate();
				avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select,PlayMode.StopSameLayer);

				itemName = fbData.name;

				if(clipCamera != null)
				{
					clipCamera.camera.orthographicSize = 60.0f;
					clipCamera.camera.clearFlags = CameraClearFlags.Depth;
				}

				int rarity = fbData.rarity_id;
				for( int i = 0; i < rarity; i++)
				{
					GameObject g_star = Instantiate(this.imageStar) as GameObject;
					g_star.renderer.material.mainTexture = this.texStar;
					// Stars are spaced 20 units apart on x from posStar, so rarity 3 places them
					// at offsets 0, 20 and 40.
					g_star.transform.position = posStar.transform.position + new Vector3(20*i,0,0);
					g_star.transform.parent = this.transform;
				}

				this.imagePosition.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(fbData.position_id);
			}
		}
		
		this.labelName.Text = itemName;
	}
}
