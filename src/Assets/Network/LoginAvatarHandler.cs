/*
 * Shows one login avatar prefab from the cached campaign asset bundle and rotates through the
 * numbered prefabs across launches. The last shown number is kept in PlayerPrefs, and the next
 * number is tried first. When that prefab is missing, it wraps back to number 1. The shown prefab
 * is placed as a child at this object's origin, and the bundle's cache entry is then released.
 */
using UnityEngine;

public class LoginAvatarHandler : MonoBehaviour
{
	private const string AVATAR_INDEX_SAVE_KEY = "titleAvatarIndex";


	public  string resourcePathPattern = "title_avatar_{0}";


	protected void Start()
	{
		Debug.Log("[LoginAvatarHandler] Start");

		if (resourcePathPattern != null && resourcePathPattern.Length > 0)
		{
			//	バンドルからログイン用選手の取得
			AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.CAMPAIGN.GetLabel() ).bundle;

			if( bundle != null )
			{
				GameObject target = null;
				int lastTitleAvatarIndex = 0;
				if (PlayerPrefs.HasKey(AVATAR_INDEX_SAVE_KEY))
				{
					lastTitleAvatarIndex = PlayerPrefs.GetInt(AVATAR_INDEX_SAVE_KEY);
				}
				
				Debug.Log("[LoginAvatarHandler]lastTitleAvatarIndex: " + lastTitleAvatarIndex);

				// Tries the next number first: with a saved value of 2, it loads "title_avatar_3".
				// If that is missing, the index resets to 0 and the reload below fetches
				// "title_avatar_1".
				target = bundle.Load(string.Format(resourcePathPattern, lastTitleAvatarIndex + 1), typeof(GameObject )) as GameObject;
				if (target == null)
				{
					lastTitleAvatarIndex = 0;
				}
				target = bundle.Load(string.Format(resourcePathPattern, lastTitleAvatarIndex + 1), typeof(GameObject )) as GameObject;
				if (target != null)
				{
					// Saves the number actually shown, so the following launch tries the one after
					// it.
					PlayerPrefs.SetInt(AVATAR_INDEX_SAVE_KEY, lastTitleAvatarIndex + 1);
					PlayerPrefs.Save();

					Debug.Log("[LoginAvatarHandler]show the avatar: " + string.Format(resourcePathPattern, lastTitleAvatarIndex + 1));
					
					GameObject go = Instantiate(target) as GameObject;
					go.transform.parent = gameObject.transform;	
					go.transform.localPosition = Vector3.zero;
				}

				ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.CAMPAIGN.GetLabel() );

			}
		}

	}
}
