/*
 * Runs one persistent sound manager that plays background music, sound effects and jingles through
 * three AudioSources. Every static entry point calls GetInstance first, which loads and
 * instantiates the manager prefab on first use. The spawned object's Awake stores itself in
 * player, so player is already set when Instantiate returns. Clips are addressed by array index or
 * by clip name through SearchId, and SetupSound fills the clip arrays from an AssetBundle as a
 * coroutine. While a jingle is marked active, curJingleId stays non-negative and new sound effects
 * are dropped until Update sees the jingle end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sound : MonoBehaviour {

    ////////////////////////////////////////////////////////////////////
    // work

    /// <summary>
    /// BGM再生のオンオフ
    /// </summary>
    private static bool s_bEnableBgm = true;
    /// <summary>
    /// Turning BGM off also stops the current track; turning it back on does not resume it.
    /// </summary>
    public static bool EnableBgm
    {
        set
        {
            s_bEnableBgm = value;
            if (false == s_bEnableBgm)
            {
                StopBgm();
            }
        }

        get
        {
            return s_bEnableBgm;
        }
    }

    /// <summary>
    /// SE再生のオンオフ
    /// </summary>
    private static bool s_bEnableSe = true;
    /// <summary>
    /// Turning SE off stops the SE source; jingles are gated by the same flag but are not stopped
    /// here.
    /// </summary>
    public static bool EnableSe
    {
        set
        {
            s_bEnableSe = value;
            if (false == s_bEnableSe)
            {
                StopSe();
            }
        }

        get
        {
            return s_bEnableSe;
        }
    }

    /// <summary>
    /// マネージャープレハブ名
    /// </summary>
    private static readonly string MANAGER_PREFAB = "Sound/SoundManager";

    /// <summary>
    /// AudioListnerの有効/無効を切り替え
    /// </summary>
    public static bool AudioListner
    {
        // Both accessors create the manager if needed; the setter also enables or disables the
        // listener component held in m_AutoAudioListner.
        get
        {
            GetInstance();
            return player.m_isAutoAudioListner;
        }
        set
        {
            GetInstance();
            player.m_isAutoAudioListner = value;
            player.m_AutoAudioListner.enabled = value;
        }
    }
    public bool m_isAutoAudioListner;
    public AudioListener m_AutoAudioListner;

    // sound bgm list
    public AudioClip[] bgmList;

    // bgm playback audio source.
    public AudioSource bgmAudio;
    /// <summary>
    /// Index of the last BGM started, with -1 meaning none; a value of 0 or more saved on the
    /// prefab makes Start play that track.
    /// </summary>
    public int curBgmId = -1;

    // sound se list
    public AudioClip[] seList;

    // BGMファイル名の配列
    public string[] bgmnameList;
    // SEファイル名の配列
    public string[] senameList;

    // se playback audio source.
    public AudioSource seAudio;
    public int curSeId = -1;

    // jingle playback audio source.
    public AudioSource jingleAudio;
    /// <summary>
    /// Non-negative while a jingle is marked active; PlaySeCore refuses sound effects in that
    /// state, and Update resets it to -1 once jingleAudio stops.
    /// </summary>
    public int curJingleId = -1;

    // music player.
    public static Sound player;

    ////////////////////////////////////////////////////////////////////
    // interface

    public static Sound GetInstance()
    {
        // Instantiate runs the copy's Awake, which assigns player, so Init below is called on the
        // new object.
        if (player == null)
        {
            Object obj = Resources.Load(MANAGER_PREFAB);
            Instantiate(obj);

            player.Init();
        }

        return player;
    }


    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake()
    {
        player = this;
        // Keeps the manager, and with it the static reference, alive across scene changes.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        if (-1 < curBgmId)
        {
            Sound.PlayBgm(curBgmId);
        }
        if (-1 < curSeId)
        {
            Sound.PlaySe(curSeId);
        }
    }

    /// <summary>
    /// 定期処理
    /// </summary>
    void Update()
    {
        // Polls each frame so that a jingle that finishes on its own lifts the SE block without
        // StopJingle being called.
        if (0 <= curJingleId)
        {
            if (false == IsPlayJingle())
            {
                curJingleId = -1;
            }
        }
    }

    private void Init()
    {
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="nId">再生開始するID</param>
    public static void PlayBgm(int nId)
    {
        GetInstance();
        player.PlayBgmCore(nId, true);
    }
    public static void PlayBgmOnce(int nId)
    {
        GetInstance();
        player.PlayBgmCore(nId, false);
    }

    /// <summary>
    /// BGM再生(指定方式はファイル名版)
    /// </summary>
    /// <param name="strName">BGMのファイル名</param>
    public static void PlayBgm(string strName)
    {
        GetInstance();
        player.PlayBgmCore(strName, true);
    }
    public static void PlayBgmOnce(string strName)
    {
        GetInstance();
        player.PlayBgmCore(strName, false);
    }

    /// <summary>
    ///   BGMを停止
    /// </summary> 
    public static void StopBgm()
    {
        GetInstance();
        player.StopBgmCore();
    }

    /// <summary>
    ///   BGMを再生中か?
    /// </summary>
    /// <remarks>
    ///   再生中ならtrue/再生中でないならfalse
    /// </remarks>
    public static bool IsPlayBgm()
    {
        GetInstance();
        return player.IsPlayBgmCore();
    }

    /// <summary>
    ///   SE再生
    /// </summary>
    /// <param name="nId">再生開始するSE ID</param>
    public static void PlaySe(int nId)
    {
        GetInstance();
        player.PlaySeCore(nId);
    }

    /// <summary>
    ///   SE再生(指定方式はファイル名版)
    /// </summary>
    /// <param name="strName">SEのファイル名</param>
    public static void PlaySe(string strName)
    {
        GetInstance();
        player.PlaySeCore(strName);
    }

    /// <summary>
    ///// 　SEを停止
    /// </summary>
    public static void StopSe()
    {
        GetInstance();
        player.StopSeCore();
    }

    /// <summary>
    /// SEを再生中か?
    /// </summary>
    /// <remarks>再生中ならtrue/再生中でないならfalse</remarks>
    public static bool IsPlaySe()
    {
        GetInstance();
        return player.IsPlaySeCore();
    }

    /// <summary>
    /// Jingle再生
    /// </summary>
    /// <param name="nId">Jingle ID</param>
    public static void PlayJingle(int nId)
    {
        GetInstance();
        player.PlayJingleCore(nId);
    }
    /// <summary>
    /// Jingle再生(指定方式はファイル名版)
    /// </summary>
    /// <param name="strName">Jingleのファイル名</param>
    public static void PlayJingle(string strName)
    {
        GetInstance();
        player.PlayJingleCore(strName);
    }
    /// <summary>
    /// Jingleを停止
    /// </summary>
    public static void StopJingle()
    {
        GetInstance();
        player.StopJingleCore();
    }
    /// <summary>
    /// Jingleを再生中か?
    /// </summary>
    /// <remarks>再生中ならtrue/再生中でないならfalse</remarks>
    public static bool IsPlayJingle()
    {
        GetInstance();
        return player.IsPlayJingleCore();
    }

    ////////////////////////////////////////////////////////////////////
    // implement

    private void PlayBgmCore(int nId, bool bLoop)
    {
        if (false == s_bEnableBgm)
        {
            return;
        }

        // A negative id, such as the -1 SearchId returns for an unknown name, is ignored and the
        // current track keeps playing.
        if (0 <= nId)
        {
            curBgmId = nId;
            bgmAudio.clip = bgmList[nId];
            bgmAudio.loop = bLoop;
            bgmAudio.Play();
        }
    }

    private void PlayBgmCore(string strName, bool bLoop)
    {
        // Looks the name up among the loaded clips' names in bgmList, not in bgmnameList.
        int nId = SearchId(strName, this.bgmList);
        PlayBgmCore(nId, bLoop);
    }

    private void StopBgmCore()
    {
        bgmAudio.Stop();
    }

    private bool IsPlayBgmCore()
    {
        return bgmAudio.isPlaying;
    }

    private void PlaySeCore(int nId)
    {
        // Sound effects are skipped while SE is disabled or while a jingle is active.
        if (false == s_bEnableSe)
        {
            return;
        }
        if (0 <= curJingleId)
        {
            return;
        }

        if (0 <= nId)
        {
            curSeId = nId;
            // PlayOneShot layers the clip over any effect already playing on seAudio, so rapid
            // calls overlap instead of cutting each other off.
            this.seAudio.PlayOneShot(this.seList[nId]);
        }
    }
    private void PlaySeCore(string strName)
    {
        int nId = SearchId(strName, this.seList);
        PlaySeCore(nId);
    }
    private void StopSeCore()
    {
        seAudio.Stop();
    }

    private bool IsPlaySeCore()
    {
        return seAudio.isPlaying;
    }

    private void PlayJingleCore(int nId)
    {
        // Jingles share the SE enable flag and the seList clips but play on their own source, so a
        // jingle id is an SE index.
        if (false == s_bEnableSe)
        {
            return;
        }

        if (0 <= nId)
        {
            curJingleId = nId;
            this.jingleAudio.PlayOneShot(this.seList[nId]);
        }
    }
    private void PlayJingleCore(string strName)
    {
        int nId = SearchId(strName, this.seList);
        PlayJingleCore(nId);
    }

    private void StopJingleCore()
    {
        jingleAudio.Stop();
        // Clearing the id here lifts the SE block at once instead of waiting for Update.
        curJingleId = -1;
    }

    private bool IsPlayJingleCore()
    {
        return jingleAudio.isPlaying;
    }

    ////////////////////
    int SearchId(string strName, AudioClip[] audioClip)
    {
        // Linear scan using string.CompareTo, which is culture-aware; returns the index of the
        // first match, or -1 when no clip matches.
        for (int i = 0; i < audioClip.Length; i++)
        {
            if (0 == strName.CompareTo(audioClip[i].name))
            {
                return i;
            }
        }
        return -1;

    }

    /// <summary>
    /// このゲームで使用するサウンドをAssetBundleから取り出す。
    /// </summary>
    /// <param name="_bundle">取り出し先となるAssetBundle。</param>
    /// <returns>Load完了なら、trueで帰る。</returns>
    public System.Collections.IEnumerator SetupSound(AssetBundle _bundle)
    {
        // Each yield waits one frame after a clip load, spreading the loads over frames.
        // IsSoundLoad turns true only after both arrays are filled. With a null bundle nothing is
        // loaded and IsSoundLoad is left unchanged.
        Debug.Log("SetupSound: " + (_bundle != null));
        if (_bundle != null)
        {
            // BGMアセット読込
            bgmList = new AudioClip[bgmnameList.Length];
            // Array sizes come from the name arrays, so bgmList[i] is loaded from bgmnameList[i];
            // the as cast leaves a null entry when the asset is not an AudioClip.
            for (int i = 0; i < bgmList.Length; ++i)
            {
                bgmList[i] = _bundle.Load(bgmnameList[i]) as AudioClip;
                yield return false;
            }

            // SEアセット読込
            seList = new AudioClip[senameList.Length];
            for (int i = 0; i < seList.Length; ++i)
            {
                seList[i] = _bundle.Load(senameList[i]) as AudioClip;
                yield return false;
            }

            IsSoundLoad = true;
        }
    }

    /// <summary>
    /// BGMとSEのセットアップが出来ているかどうかを調べる。
    /// </summary>
    /// <value>trueなら準備完了。</value>
    public static bool IsSoundLoad;
};
