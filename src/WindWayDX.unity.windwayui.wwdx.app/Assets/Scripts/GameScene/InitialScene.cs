/*
 * Boot scene component. Awake resets the push badge, gets the data and text managers and sets up
 * the camera, and Start records the root-check result in the total data manager. Update then runs
 * a frame-counted step machine. It removes the logo once enough real time has passed, waits at
 * step 10 until settings are ready (loading all data unless local data is used), and waits at step
 * 11 until loading ends. There it gets the other managers and applies the saved frame rate, and at
 * step 12 it loads the next scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialScene : MonoBehaviour
{
	/// <summary>
	/// Measured against Time.realtimeSinceStartup, so this counts seconds since the application
	/// started, not since this scene loaded.
	/// </summary>
	private const float SHOW_MILADEX_LOGO_PERIOD = 3f;

	/// <summary>
	/// Frame counter for Update's switch; steps 1 to 9 match no case, so they only spend frames.
	/// </summary>
	private int step;
	
	public string nextScene = "Login";
	public GameObject miladexLogo;
	
	public void Awake()
	{
		Debug.Log("InitialScene#Awake");

		Utility.ResetPushBadge();

		GameTotalDataManager.GetInstance();
		TextDataManager.Instance.LocalSetup();
		CameraUtility.setupCamera();
	}

    /// <summary>
    /// Returns true only when the detection constant exists and is non-zero, the platform is
    /// Android, and a plugin check reports true; each positive result sets RootCheatID before
    /// returning (7 for IsGenyMotion, 3 for isRooted).
    /// </summary>
    public static bool isRooted()
    {
        int check = 0;
        if (GameConstantDataManager.ContainsId("ENABLE_ROOT_DEVICE_DETECTION_FOR_ANDROID"))
        {
            check = GameConstantDataManager.Get("ENABLE_ROOT_DEVICE_DETECTION_FOR_ANDROID").intValue;
            Debug.LogError("gameConstant of rooted checking:" + check);
        }
        // A missing constant leaves check at 0, so detection is off unless the constant is present
        // and non-zero.
        if (check == 0)
        {
            return false;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            bool result = false;
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                IntPtr plugin = AndroidJNI.FindClass("com/sylavo/plugins/RootCheck");
                jvalue[] parameterArray = AndroidJNIHelper.CreateJNIArgArray(new object[] {currentActivity});
                // IsGenyMotion runs first, and a true result returns before isRooted is called.
                IntPtr checkGeny = AndroidJNI.GetStaticMethodID(plugin, "IsGenyMotion", "()Z");
                result = AndroidJNI.CallStaticBooleanMethod(plugin, checkGeny, parameterArray);
                Debug.Log("root check result 2 " + result);
                if (result)
                {
                    GameStateManager.RootCheatID = 7;
                    Debug.Log("root check fail " + result + ":" + GameStateManager.RootCheatID);
                    return result;
                }
                IntPtr check1 = AndroidJNI.GetStaticMethodID(plugin, "isRooted", "()Z");
                result = AndroidJNI.CallStaticBooleanMethod(plugin, check1, parameterArray);
                Debug.Log("root check result 1 " + result);
                if (result)
                {
                    GameStateManager.RootCheatID = 3;
                    Debug.Log("root check fail " + result + ":" + GameStateManager.RootCheatID);
                    return result;
                }
            }
        }
        return false;
    }

	// Use this for initialization
	public void Start () {
		CameraUtility.setupCamera();
      if (isRooted())
        {
            Debug.LogError("root");
            GameTotalDataManager.Instance.setRootBreak(true);
        }
        else
        {
            Debug.LogError("not root");
            GameTotalDataManager.Instance.setRootBreak(false);
        }
	}
	
	// Update is called once per frame
	public void Update () {
		// Unity's overloaded null check makes a destroyed object compare equal to null, so the
		// destroy call is made once the time passes.
		if (miladexLogo != null)
		{
			if (Time.realtimeSinceStartup > SHOW_MILADEX_LOGO_PERIOD)
			{
				DestroyObject(miladexLogo);
			}
		}
		// Post-increment: each case sees the current value and step then advances, and a step--
		// inside a case cancels that advance. For example, at 10 with settings not ready, the
		// switch sees 10, step becomes 11, and step-- restores 10, so the case repeats next frame.
		switch (step++) {
		case 0 :
			{
				Debug.Log("InitScene initial update");
			}
			break;
		case 10 :
			{
				if (Settings.Instance.IsReady == false)
				{
					step--;
				}
				else
				{
					// With local data in use LoadAll is skipped, and step 11 still waits on
					// IsLoading.
					if (DataBase.DataDefine.IsUseLocal == false)
					{
						GameTotalDataManager.Instance.LoadAll();
					}
				}
			}
			break;
		case 11 :
			{
				if (GameTotalDataManager.Instance.IsLoading == true)
				{
					step--;
				}
				else
				{
					// These calls only get each manager's instance before the next scene; the
					// locals are never read.
					Sound sound = Sound.GetInstance();
					DialogManager dialogManager = DialogManager.GetInstance();
					
					NetworkManager networkManager = NetworkManager.GetInstance();
					GameStateManager gameSateManager = GameStateManager.GetInstance();
					SaveDataManager saveDataManager = SaveDataManager.GetInstance();
					
					Application.targetFrameRate = SaveDataManager.Data.frame_rate;
				}
			}
			break;
		case 12 :
			{
				// Step 13 onward matches no case, so the level load is requested once.
				Application.LoadLevel (nextScene);
				Debug.Log("[InitialScene]Applicaiton.LoadLevel: " + nextScene);
			}
			break;
		}
	}
}
