/*
 * Fills one row of the item gacha history list from a record. The row shows the item's image, its
 * name with the count, the gacha name, the reward package name, and the date and time of the
 * record. Item, gacha and reward details come from lookups by the record's ids in ItemDataManager,
 * ItemGachaDataManager and ItemGachaRewardDataManager. The image is loaded from the cached ITEM
 * asset bundle, using the item's image_id as the asset path. Hide deactivates the row.
 */
using System;
using UnityEngine;

public class GachaItemListPanel : MonoBehaviour {
	public delegate void Callback(int _index, ItemGatyaHistoryData _data, int _result);

	private int index;
	private ItemGatyaHistoryData data;

	public Renderer			m_ImageRenderer;
	public Label			m_ItemNameLabel;
	public Label			m_CampaignNameLabel;
	public Label			m_RankLabel;
	
	public Label			m_DateLabel;
	public Label			m_TimeLabel;
	
	private Callback		callback = null;

	/// <summary>
	/// データセット
	/// </summary>
	public void SetData(int _index, ItemGatyaHistoryData _data, Callback _callback) {
		// A null record leaves the row's previous index, data, labels and callback unchanged.
		if (_data != null) {
			index			= _index;
			data			= _data;

			// These logs repeat the same manager lookups that the label code below performs.
			Debug.Log("<color=yellow>" + data.id + "</color>");
			Debug.Log(ItemDataManager.Get(data.item_id).name + "x" + data.item_count);
			Debug.Log(ItemGachaDataManager.Get(data.item_gacha_id).name);
			Debug.Log(ItemGachaRewardDataManager.Get(data.item_gacha_reward_id).package_name);

			string path		= string.Empty;
			path				= string.Empty;
			// The asset path is just the item's image_id, with no folder or extension added.
			path				+= ItemDataManager.Get(data.item_id).image_id;
			m_ImageRenderer.material.mainTexture = loadImageFromAssetBundle(path);
			m_ItemNameLabel.Text = ItemDataManager.Get(data.item_id).name + " x " + data.item_count;
			m_CampaignNameLabel.Text = ItemGachaDataManager.Get(data.item_gacha_id).name;
			// A null or empty package name shows as empty text; any other value is shown
			// unchanged.
			m_RankLabel.Text = string.IsNullOrEmpty(ItemGachaRewardDataManager.Get(data.item_gacha_reward_id).package_name) ? string.Empty : ItemGachaRewardDataManager.Get(data.item_gacha_reward_id).package_name;

			// created_at must hold the date and the time separated by a space; "A B" gives date
			// "A" and time "B". With no space, createTime[1] throws IndexOutOfRangeException.
			string[] createTime		= data.created_at.Split(' ');
			m_DateLabel.Text = createTime[0];
			m_TimeLabel.Text = createTime[1];
			
			callback					= _callback;
		}
	}

	/// <summary>
	/// The children are deactivated through GameStateManager first, then the whole object is
	/// deactivated recursively.
	/// </summary>
	public void Hide() {
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}
	
	private Texture loadImageFromAssetBundle(string path) {
		// The bundle is taken from the shared loader cache under the ITEM label.
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;

		Texture texture = null;
		if (bundle != null) {
			texture	= bundle.Load(path) as Texture;

			// The cache entry is released right after the single load, and only when a bundle was
			// found.
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
		}

		// A missing bundle or asset returns null, so the renderer's texture is set to null and the
		// error is logged.
		if (texture == null) {
			Debug.LogError("InBoxListItem#loadImage not found path=" + path);
		}
		return texture;
	}

	private Texture loadImageFromResource(string path) {
		Texture texture	= Resources.Load(path) as Texture;

		if (texture == null) {
			Debug.LogError("InBoxListItem#loadImage not found path=" + path);
		}
		return texture;
	}

}
