/*
 * Loads and caches one shared avatar prefab, builds an avatar object from an AvatarInfomation and
 * that prefab, and attaches it under the component's own GameObject. The prefab cache and the
 * loaded motion data are static, so every instance shares them. The cache fills lazily through
 * PrefabList, or SetupPrefab can supply it. OnApplicationQuit and InitialCheck reset it. Generate
 * rebuilds the avatar and records its pack child, which drives visibility, while the animation
 * methods forward to every Animation found under this object. LoadMotion and LoadMotion2 copy
 * clips from a separately instantiated motion object into existing Animation components, and
 * DestroyMotion releases the cached source afterwards.
 */
using System;
using UnityEngine;

namespace PlayerAvatar
{
    public class AvatarController : MonoBehaviour
    {
        /// <summary>
        /// Name given to every avatar object that Generate creates.
        /// </summary>
        public static readonly String NAME_AVATAR = "PlayerAvatar";
		
        /// <summary>
        /// Shared by all instances; null means not loaded yet, and the PrefabList getter fills it
        /// on first read.
        /// </summary>
        private static GameObject[] prefabList = null;
        public static GameObject[] PrefabList {
            get {
                if(prefabList == null) {
					
                    // The array has one slot, so the loop runs once and loads
                    // "Character/Prefab/Player". Resources.Load returns null when no asset exists
                    // there, and the 'as' cast also yields null, so the array can be non-null
                    // while its slot is null.
                    prefabList = new GameObject[1];
                    for(int i=0; i<prefabList.Length; i++) {
                        String prefabPath = AvatarDefine.RESOURCE_PREFAB_PATH + "Player" ;
                        prefabList[i] = Resources.Load(prefabPath) as GameObject;
                    }
                }
                return prefabList;
            }
        }
		
		/// <summary>
		/// Puts the given prefab in slot 0, creating the one-slot array if nothing is cached.
		/// Because the array is then non-null, the PrefabList getter will not load from Resources
		/// afterwards.
		/// </summary>
		public static void SetupPrefab(GameObject _prefab)
		{
			if(prefabList == null)
			{
				prefabList = new GameObject[1];
			}
			
			prefabList[0] = _prefab;
			
		}

        private GameObject avatar;
        private GameObject pack;
        /// <summary>
        /// The setter calls CopyFrom on this existing object instead of replacing the reference, so
        /// the field keeps pointing at the instance created here.
        /// </summary>
        protected AvatarInfomation infomation = new AvatarInfomation();

        public AvatarInfomation Infomation {
            get {
                return infomation;
            }
            set {
                infomation.CopyFrom(value);
            }
        }

        /// <summary>
        /// Drops the shared prefab cache so the next access to PrefabList loads it again.
        /// </summary>
        public void OnApplicationQuit()
        {
            if(prefabList != null) {
                prefabList = null;
            }
        }
		
        /// <summary>
        /// Runs for every instance, including those added by Create, but LoadPrefab only loads when
        /// the shared cache is still null.
        /// </summary>
        public void Awake()
        {
            LoadPrefab();
        }
        

        /* プレハブがなぜかローカルに読まないので、ストレッジからデータだけを読む処理を作った */
        private static Animation animetionData;
        /// <summary>
        /// Instantiates the motion object from "Character/Motion/modelMotion" and keeps its first
        /// child Animation in animetionData. For each AnimationId from F_Stand up to MAX
        /// (exclusive) whose label has a state in that source, it adds the clip to the cached
        /// prefab's Animation. It indexes prefabList[0] directly, so the prefab must already be
        /// loaded.
        /// </summary>
        public static void LoadMotion() {
        GameObject _motionObj = UnityEngine.Object.Instantiate(Resources.Load("Character/Motion/modelMotion")) as GameObject;
           animetionData = _motionObj.GetComponentInChildren<Animation>();

           Animation _anime = prefabList[0].animation;
           Animation _clips = animetionData;
			Debug.LogWarning("_anime=" + _anime) ;
           for( AnimationId _id = AnimationId.F_Stand; _id < AnimationId.MAX; ++_id ) {
               string _label = _id.GetLabel();
               AnimationState _state = _clips[_label];
               if( _state != null ) {
                   _anime.AddClip(_clips.GetClip(_label), _label);
               }
           }
        }
        /// <summary>
        /// Uses the same motion source, but copies its clips into every Animation of the players
        /// found through the scene's TheGame. For the player team it covers field players, non-null
        /// substitutes and the goalkeeper. For the opposing team it covers field players and the
        /// goalkeeper. Each team is skipped when its reference is null.
        /// </summary>
        public static void LoadMotion2() {
            GameObject _motionObj = UnityEngine.Object.Instantiate(Resources.Load("Character/Motion/modelMotion")) as GameObject;
            animetionData = _motionObj.GetComponentInChildren<Animation>();

            Animation _clips = animetionData;
            Animation[] animes;

            /* 所持してるプレイヤーのモーション */
            Player _player = null;
            TheGame __theGame = UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame;
            int __i = 0;
            if (__theGame.playerTeam != null)
            {
                for (__i = 0; __i < __theGame.playerTeam.fieldPlayers.Length; __i++)
                {
                    _player = __theGame.playerTeam.fieldPlayers[__i].GetComponent<Player>();
                    animes = _player.GetAnimations();
                    foreach (var _anime in animes)
                    {
                        setUpMotion(_clips, _anime);
                    }

                }
                for (__i = 0; __i < __theGame.playerTeam.subPlayers.Length; __i++)
                {
                    // Empty substitute slots are skipped.
                    if (__theGame.playerTeam.subPlayers[__i] == null) continue;
                    _player = __theGame.playerTeam.subPlayers[__i].GetComponent<Player>();
                    animes = _player.GetAnimations();
                    foreach (var _anime in animes)
                    {
                        setUpMotion(_clips, _anime);
                    }
                }
                _player = __theGame.playerTeam.goalKeeper.GetComponent<Player>();
                animes = _player.GetAnimations();
                foreach (var _anime in animes)
                {
                    setUpMotion(_clips, _anime);
                }
            }

            /* 対戦相手チームのモーション */
            if (__theGame.opposingTeam != null)
            {
                for (__i = 0; __i < __theGame.opposingTeam.fieldPlayers.Length; __i++)
                {
                    _player = __theGame.opposingTeam.fieldPlayers[__i].GetComponent<Player>();
                    animes = _player.GetAnimations();
                    foreach (var _anime in animes)
                    {
                        setUpMotion(_clips, _anime);
                    }
                }

                _player = __theGame.opposingTeam.goalKeeper.GetComponent<Player>();
                animes = _player.GetAnimations();
                foreach (var _anime in animes)
                {
                    setUpMotion(_clips, _anime);
                }
            }
        }

        /// <summary>
        /// Walks the enum by incrementing it, so every value from F_Stand up to MAX is visited.
        /// Labels that fromAnime has no state for give null, and nothing is added for them.
        /// </summary>
        private static void setUpMotion(Animation fromAnime, Animation distAnime)
        {
            Debug.Log("setUpMotion");
            for (AnimationId _id = AnimationId.F_Stand; _id < AnimationId.MAX; ++_id)
            {
                string _label = _id.GetLabel();
                AnimationState _state = fromAnime[_label];
                if (_state != null)
                {
                    distAnime.AddClip(fromAnime.GetClip(_label), _label);
                }
            }
        }

        /// <summary>
        /// Destroys the cached source Animation component, clears the reference, and asks Unity to
        /// unload assets that are no longer referenced.
        /// </summary>
        public static void DestroyMotion() {
           UnityEngine.Object.Destroy( animetionData);
           animetionData = null;
           Resources.UnloadUnusedAssets();
        }
        /* プレハブがなぜかローカルに読まないので、ストレッジからデータだけを読む処理を作った ここまで　*/

        public static void InitialCheck()
        {
            // Clearing the cache makes LoadPrefab reload through PrefabList. The check below tests
            // the array reference, not whether slot 0 holds a prefab.
            prefabList = null ;
            LoadPrefab();
            if(prefabList == null) {
                throw new System.Exception( "nothing avatar prefab list" ) ;
            }
        }
        
        /// <summary>
        /// Only acts when the cache is null. Reading PrefabList performs the actual load, and the
        /// log line reports it.
        /// </summary>
        private static void LoadPrefab()
        {
            // リソースが未登録だったらロード
            if(prefabList == null) {
                GameObject[] prefabs = PrefabList;
                if(prefabs != null) {
                    Debug.Log("AvatarController#LoadPrefab load prefabList");
                }
            }
        }

        /// <summary>
        /// AddComponent runs Awake, which ensures the prefab cache is loaded. The info is copied
        /// in, and Generate then builds the avatar.
        /// </summary>
        public static AvatarController Create(AvatarInfomation info)
        {
            // オブジェクト生成
            GameObject obj = new GameObject();

            // コンポーネント追加
            AvatarController component = obj.AddComponent<AvatarController>();

            // 情報セット
            component.infomation.CopyFrom(info);
            
            // 生成
            component.Generate();

            return component;
        }

        /// <summary>
        /// Same as Create but without Generate, so avatar stays null until Generate is called.
        /// Until then GetAnimations returns an empty array and the animation methods do nothing.
        /// </summary>
        public static AvatarController Create2(AvatarInfomation info)
        {
            // オブジェクト生成
            GameObject obj = new GameObject();

            // コンポーネント追加
            AvatarController component = obj.AddComponent<AvatarController>();

            // 情報セット
            component.infomation.CopyFrom(info);
            
            return component;
        }
        
        /// <summary>
        /// Destroys the avatar object. Pack lives inside that hierarchy, so only its reference is
        /// cleared. MemoryUtility.SystemGC is then called.
        /// </summary>
        public void CleanAvatar()
        {
            GameObject.Destroy(avatar);
            
            avatar = null ;
            pack = null ;

            MemoryUtility.SystemGC();
        }
        
        /// <summary>
        /// True after CleanAvatar, and after a Generate that failed, because that path ends with
        /// CleanAvatar.
        /// </summary>
        public bool IsClean()
        {
            return avatar == null && pack == null;
        }

        // メッシュデータ生成
        public void Generate()
        {
            // Destroys any previous avatar before building a new one. If no object is produced or
            // no pack is found, control falls through to the CleanAvatar call at the end, which
            // discards the partial result. Success leaves through the early return.
            CleanAvatar();

            // 生成
            GameObject generated = infomation.Generate(PrefabList);
            avatar = generated;
            
            if(avatar == null) {
                Debug.LogError("AvatarController#Generate can not create avatar.");
            }
            else {

                avatar.name = NAME_AVATAR;

                // パックを見つける
                Transform transform = Utility.SearchComponentInChildren<Transform>(avatar, AvatarInfomation.NAME_PACK);
                if(transform == null) {
                    Debug.LogError("AvatarController#Generate not found pack.");
                }
                else {
                    pack = transform.gameObject;

                    // 自分の子に付け替える
                    avatar.transform.parent = this.transform;
                    avatar.transform.localPosition = Vector3.zero;
                    avatar.transform.localRotation = Quaternion.identity;
                    avatar.transform.localScale    = Vector3.one;

                    // レイヤーを同じにする
                    Utility.SetLayerRecursively(avatar, this.gameObject.layer);

                    // 非表示化中ならオブジェクトを消しておく
                    if( !this.gameObject.active ) {
                        GameStateManager.DeactivateChildren( avatar.gameObject, this.gameObject.active ) ;
                        avatar.gameObject.SetActiveRecursively( this.gameObject.active ) ;
                    }
                    
                    return ;
                }
            }
            
            CleanAvatar();
        }
        
        public bool IsVisible()
        {
            if(pack == null) {
                return false;
            }
            // Reports only the pack renderer's enabled flag, not the object's active state.
            return pack.renderer.enabled ;
        }
        
        public void SetVisible(bool visible)
        {
            if(pack == null) {
                return;
            }
            pack.renderer.enabled = visible;
        }

        /// <summary>
        /// The avatar check only gates the search. The search covers this object's whole hierarchy,
        /// this object included, so it can return more than the avatar's own Animation components.
        /// </summary>
        public Animation[] GetAnimations()
        {
            if( avatar == null ) {
                Debug.LogWarning( "AvatarController#GetAnimation nothing." ) ;
                return new Animation[0] ;
            }
            Animation[] _animes = this.gameObject.GetComponentsInChildren< Animation >() ;
            return _animes ;
        }
        
        /// <summary>
        /// The loop returns on its first pass, so only the first Animation is consulted. The result
        /// is null when there is none, when that first entry is null, or when it has no state for
        /// the label.
        /// </summary>
        public AnimationState GetAnimationState( AnimationId kind )
        {
            Animation[] _animes = GetAnimations() ;
            foreach( Animation _anime in _animes ) {
                if( _anime == null ) return null ;
                string _label = kind.GetLabel() ;
                return _anime[ _label ] ;
            }
            return null ;
        }
        
        /// <summary>
        /// Like GetAnimationState, only the first Animation is checked. With a null kind it reports
        /// whether anything is playing on it.
        /// </summary>
        public bool IsPlayingAnimation( AnimationId? kind = null )
        {
            Animation[] _animes = GetAnimations() ;
            foreach( Animation _anime in _animes ) {
                if( _anime == null ) return false ;
                if( kind == null ) { 
                    return _anime.isPlaying ;
                }
                string _label = kind.GetLabel() ;
                return _anime.IsPlaying( _label ) ;
            }
            return false ;
        }
        
        /// <summary>
        /// Applies to each Animation in order, with a null kind playing its default clip. A null
        /// entry returns immediately, leaving later entries untouched.
        /// </summary>
        public void PlayAnimation( AnimationId? kind = null, PlayMode mode = PlayMode.StopSameLayer )
        {
            Animation[] _animes = GetAnimations() ;
            foreach( Animation _anime in _animes ) {
                if( _anime == null ) return ;
                if( kind == null ) {
                    _anime.Play( mode ) ;
                    continue ;
                }
                string _label = kind.GetLabel() ;
                _anime.Play( _label, mode ) ;
            }
        }
        
        /// <summary>
        /// Cross-fades every Animation to the labelled clip, over 0.3 seconds by default, stopping
        /// at the first null entry.
        /// </summary>
        public void CrossFadeAnimation( AnimationId kind, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer )
        {
            Animation[] _animes = GetAnimations() ;
            foreach( Animation _anime in _animes ) {
                if( _anime == null ) return ;
                string _label = kind.GetLabel() ;
                _anime.CrossFade( _label, fadeLength, mode ) ;
            }
            return ;
        }
        
        /// <summary>
        /// A null kind stops everything on each Animation; otherwise only the labelled clip is
        /// stopped.
        /// </summary>
        public void StopAnimation( AnimationId? kind = null )
        {
            Animation[] _animes = GetAnimations() ;
            foreach( Animation _anime in _animes ) {
                if( _anime == null ) return ;
                if( kind == null ) {
                    _anime.Stop() ;
                    continue ;
                }
                string _label = kind.GetLabel() ;
                _anime.Stop( _label ) ;
            }
            return ;
        }
    }
}
