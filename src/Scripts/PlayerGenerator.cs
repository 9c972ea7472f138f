/*
 * Arranges the teams' players into formations and builds dummy avatar players. SetRedTeamFormation
 * tweens the goalkeeper and ten field players out from an anchor using formation vectors, snaps
 * five substitutes into place, stamps the formation id on reserves and notifies data.
 * SetBlueTeamFormation does a simpler version around a fixed point. The tween callbacks
 * MoveStarted and MoveEnded drive data.isMoving. The Create helpers build avatars through the
 * shared src and avatarInfo fields, then tag, scale, layer and equip them and store them in
 * playerTeam's arrays.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerGenerator : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of every formation tween.
    /// </summary>
    private const float movingTime = 1.5f;

    public Team playerTeam;
    public Team opposingTeam;

	public Team playerTeamPrefab;
	public Team opposingTeamPrefab;

    public TheGame gameManager;

    //プレイヤーモデルの作成
    public GameObject MainCamera;

    public GameObject Red;
    public GameObject Blue;
    public GameObject RedGK;
    public GameObject BlueGK;
    
    public GameObject GoalKeeperRed;
    public GameObject GoalKeeperBlue;

	public PlayerData data;

	private GameObject player;
	public GameObject anchor;

    public SelectStartingLinup startingLinups;
    public SelectReserveMember reserveMembers;

    /// <summary>
    /// Shared by the two dummy builders, and each call overwrites its uniform fields before
    /// AvatarController.Create reads it.
    /// </summary>
    public PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
    public PlayerAvatarInfomation src = new PlayerAvatarInfomation();
    
    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
		// The player team starts in formation 1.
		SetRedTeamFormation( 1 );
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetRedTeamFormation( int id )
    {
        playerTeam.SelectedFormationID = id;
        playerTeam.DefineTheRole( id );
        
        Vector3 pivot = anchor.transform.position;

        // The goalkeeper goes to the anchor itself, and the field players are laid out relative to
        // it.
        iTween.MoveTo( playerTeam.goalKeeper, iTween.Hash("position",pivot, "time", movingTime, "easeType", iTween.EaseType.easeInOutExpo));

        Vector2[] vectors = Formation.GetFormationVectors( id );

        // Needs at least ten field players and ten formation vectors. Example: pivot (100, 50) and
        // vector (2, -3) give x 100 - 40 = 60 and y 50 - 60 = -10, with z fixed at 700. x is
        // subtracted, so the vectors are mirrored.
        for ( int i = 0 ; i < 10 ; ++i )
        {
			float magnification = 20f;

            // Each of the ten tweens calls MoveStarted on this object when it starts and MoveEnded
            // when it completes, which set and clear data.isMoving.
            iTween.MoveTo( playerTeam.fieldPlayers[i], 
										iTween.Hash(
											"onstart","MoveStarted", "onstarttarget",this.gameObject,
											"x", pivot.x - vectors[i].x * magnification,
											"y", pivot.y + vectors[i].y * magnification,
											"z", 700.0f,
											"time", movingTime, "easeType", iTween.EaseType.easeInOutExpo,
											"oncomplete","MoveEnded", "oncompletetarget",this.gameObject));

            FieldPlayer fieldPlayer = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            fieldPlayer.positionID = i;
            fieldPlayer.formationID = id;
            fieldPlayer.hisTeam = playerTeam;
            // Positioning is called only after positionID, formationID and hisTeam are assigned.
            fieldPlayer.Positioning();
        }

        // Substitutes are placed at once, with no tween, from Formation.subsPossition at the same
        // scale. Their FieldPlayer may be absent, hence the null check.
        for ( int i = 0 ; i < 5 ; ++i )
        {
			float magnification = 20f;

			playerTeam.subPlayers[i].transform.position = new Vector3( pivot.x - Formation.subsPossition[i].x * magnification, 
			                                                                 pivot.y + Formation.subsPossition[i].y * magnification,
			                                                                 700.0f);

			FieldPlayer fieldPlayer = playerTeam.subPlayers[i].GetComponent<FieldPlayer>();

			if ( fieldPlayer != null )
			{
				fieldPlayer.formationID = id;
			}
        }

		// Reserves only receive the formation id and keep their positions.
		if ( playerTeam.reserves != null )
		{
	        for ( int i = 0 ; i < playerTeam.reserves.Length ; ++i )
	        {
				FieldPlayer fieldPlayer = playerTeam.reserves[i].GetComponent<FieldPlayer>();

				if ( fieldPlayer != null )
				{
					fieldPlayer.formationID = id;
				}
	        }
		}

        // Called after every position and id has been assigned.
        data.FormationChanged();
    }

    public void SetBlueTeamFormation( int id )
    {
        opposingTeam.SelectedFormationID = id;
        opposingTeam.DefineTheRole( id );

        // The opposing team uses a fixed pivot and unscaled vectors, with the vector's y mapped
        // onto world z. Its tweens carry no callbacks, so data.isMoving is left alone.
        Vector3 pivot = new Vector3( 24.0f, 0.0f, 0.0f );

        iTween.MoveTo( opposingTeam.goalKeeper, iTween.Hash("position",pivot, "time", movingTime, "easeType", iTween.EaseType.easeInOutExpo));

        Vector2[] vectors = Formation.GetFormationVectors( id );

        for ( int i = 0 ; i < 10 ; ++i )
        {
            iTween.MoveTo( opposingTeam.fieldPlayers[i], iTween.Hash("x", pivot.x - vectors[i].x,
						                                                      "z", pivot.y + vectors[i].y,
						                                                "time", movingTime, "easeType", iTween.EaseType.easeInOutExpo));

            FieldPlayer fieldPlayer = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            fieldPlayer.positionID = i;
            fieldPlayer.formationID = id;
            fieldPlayer.hisTeam = opposingTeam;
            fieldPlayer.Positioning();
        }

        data.FormationChanged();
    }

    public void MoveStarted()
    {
        Debug.Log("Move Started");

        data.isMoving = true;
    }

    public void MoveEnded()
    {
        Debug.Log("Move Ended");
        
        data.isMoving = false;
    }

    /// <summary>
    /// Builds the player team's goalkeeper and stores it in playerTeam.goalKeeper. The field and
    /// substitute builders below follow the same steps.
    /// </summary>
    void CreateGoalKeeper()
    {
        //골키퍼 오브젝트를 작성
        var goalKeeper = CreatePlayerTeamDummyGoalKeeper();
        goalKeeper.name = "山田太郎";

        goalKeeper.gameObject.tag = "Goal Keeper";
		goalKeeper.gameObject.transform.localScale = new Vector3( 32f, 32f, 32f );
		goalKeeper.gameObject.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 180f, 0.0f ) );
        
		ChangeTargetLayer( goalKeeper.gameObject.transform, "Goal Keeper" );
		ShowTargetMeshes( goalKeeper.gameObject );
		
        //만들어진 골키퍼의 오브젝트에 필요한 스크립트를 부여
        var gk = goalKeeper.gameObject.AddComponent<GoalKeeper>();
        gk.hisTeam = playerTeam;

        playerTeam.goalKeeper = goalKeeper.gameObject;
        
        // Collider values are local. With the 32x local scale and an unscaled parent, the box
        // spans 32 by 64 by 64 world units, centred 32 units up.
        var boxCollider = goalKeeper.gameObject.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3( 0.0f, 1.0f, 0.0f );
        boxCollider.size = new Vector3( 1.0f, 2.0f, 2.0f );
    }

    void CreateFieldPlayer( int i )
    {
        //플레이어의 오브젝트 작성
		var fieldPlayer = CreatePlayerTeamDummyFieldPlayer();
        // Names are 1-based: i = 0 gives プレイヤー 1.
        fieldPlayer.name = "プレイヤー " + ( i + 1 );
        
        fieldPlayer.gameObject.tag = "Field Player";
		fieldPlayer.gameObject.transform.localScale = new Vector3( 32f, 32f, 32f );
		fieldPlayer.gameObject.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 180f, 0.0f ) );
		
		ChangeTargetLayer( fieldPlayer.gameObject.transform, "Field Player" );
		ShowTargetMeshes( fieldPlayer.gameObject );
		
        //만들어진 플레이어의 오브젝트에 필요한 스크립트를 부여
        var fp = fieldPlayer.gameObject.AddComponent<FieldPlayer>();
        fp.positionID = i;
        fp.hisTeam = playerTeam;

        
        var boxCollider = fieldPlayer.gameObject.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3( 0.0f, 1.0f, 0.0f );
        boxCollider.size = new Vector3( 1.0f, 2.0f, 2.0f );
		
        playerTeam.fieldPlayers[i] = fieldPlayer.gameObject;
    }

    void CreateSubPlayer( int i )
    {
        //플레이어의 오브젝트 작성
		var subPlayer = CreatePlayerTeamDummyFieldPlayer();
        // Substitute names continue after the eleven starters, so i = 0 gives プレイヤー 11. positionID
        // stays the 0-based substitute index.
        subPlayer.name = "プレイヤー " + ( i + 11 );
        
        subPlayer.gameObject.tag = "Field Player";
		subPlayer.gameObject.transform.localScale = new Vector3( 32f, 32f, 32f );
		subPlayer.gameObject.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 180f, 0.0f ) );
		
		ChangeTargetLayer( subPlayer.gameObject.transform, "Field Player" );
		ShowTargetMeshes( subPlayer.gameObject );
		
        //만들어진 플레이어의 오브젝트에 필요한 스크립트를 부여
        var fp = subPlayer.gameObject.AddComponent<FieldPlayer>();
        fp.positionID = i;
        fp.hisTeam = playerTeam;
        
        var boxCollider = subPlayer.gameObject.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3( 0.0f, 1.0f, 0.0f );
        boxCollider.size = new Vector3( 1.0f, 2.0f, 2.0f );
    
		playerTeam.subPlayers[i] = subPlayer.gameObject;
    }

    //레이어를 이름에서 int로 바꾸어서 변경 ( 선수 Actor와 공과 충돌하는 판정시 Layer마다 판정을 변경해주기 때문에 )
    void ChangeTargetLayer( Transform target, string layerName )
    {
        // Sets the node, then each child before recursing, so the whole hierarchy ends on
        // layerName.
        target.gameObject.layer = LayerMask.NameToLayer( layerName );
        foreach( Transform t in target ) 
        {
            t.gameObject.layer = LayerMask.NameToLayer( layerName );
            ChangeTargetLayer( t, layerName );
        }
    }

    void ChangeTargetTag( GameObject target, string tagName )
    {
        target.tag = tagName;
    }
    
    void ShowTargetMeshes( GameObject target )
    {
        // GetComponentsInChildren includes the target itself and, by default, only active
        // children.
        MeshRenderer[] meshRenderers = target.GetComponentsInChildren<MeshRenderer>();
        
        foreach( MeshRenderer meshRenderer in meshRenderers )
        {
            meshRenderer.enabled = true;
        }
    }
    
    void HideTargetMeshes( GameObject target )
    {
        // Same search as ShowTargetMeshes, but it disables the renderers.
        MeshRenderer[] meshRenderers = target.GetComponentsInChildren<MeshRenderer>();
        
        foreach( MeshRenderer meshRenderer in meshRenderers )
        {
            meshRenderer.enabled = false;
        }
    }
	
	private AvatarController CreatePlayerTeamDummyFieldPlayer()
	{
		// Field dummies use shirt 3 and goalkeeper dummies shirt 5, both in colour 2. The type set
		// on src.uniform is kept in step with avatarInfo.playerType.
		src.uniform.player_type = PlayerAvatarType.FieldPlayer;
		src.uniform.shirt_id = 3;
		src.uniform.shirt_color_id = 2;
		avatarInfo.SetInfomation(src);
		avatarInfo.playerType = PlayerAvatar.PlayerType.FieldPlayer;
		return AvatarController.Create(avatarInfo);
	}
	
	private AvatarController CreatePlayerTeamDummyGoalKeeper()
	{
		src.uniform.player_type = PlayerAvatarType.GoalKeeper;
		src.uniform.shirt_id = 5;
		src.uniform.shirt_color_id = 2;
		avatarInfo.SetInfomation(src);
		avatarInfo.playerType = PlayerAvatar.PlayerType.GoalKeeper;
		return AvatarController.Create(avatarInfo);
	}
}
