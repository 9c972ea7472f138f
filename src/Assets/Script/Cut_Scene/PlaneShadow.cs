/*
 * Static store for cut-scene plane shadows: the light, the receiving ground object and the caster
 * transforms. changeLight, setReceiver and setCaster fill this state by scene search and by name,
 * and it is shared by every caller until terminate clears all three.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地面 (レシーバー) に落とす平面の影
/// カットシーンで影を落とす選手の部位 (キャスター) と、影を受ける地面・光源を覚えておく
/// </summary>
public static class PlaneShadow
{
	private static Light shadowLight;
	private static GameObject receiver;
	private static List<Transform> casters = new List<Transform>();

	/// <summary>
	/// 影の向きに使う光源をシーンから取り直す
	/// </summary>
	public static void changeLight()
	{
		shadowLight = Object.FindObjectOfType(typeof(Light)) as Light;
	}

	/// <summary>
	/// 影を受ける地面
	/// </summary>
	public static void setReceiver(string _name)
	{
		receiver = GameObject.Find(_name);
	}

	/// <summary>
	/// _target の _partName という部位から影を落とす
	/// </summary>
	public static void setCaster(GameObject _target, string _partName)
	{
		// FindPart searches depth first and includes _target itself. A part that is not found is
		// ignored, and the Contains check keeps a part from being listed twice.
		Transform part = FindPart(_target.transform, _partName);
		if (part != null && !casters.Contains(part))
		{
			casters.Add(part);
		}
	}

	/// <summary>
	/// 影を全部やめる
	/// </summary>
	public static void terminate()
	{
		casters.Clear();
		receiver = null;
		shadowLight = null;
	}

	private static Transform FindPart(Transform _parent, string _name)
	{
		if (_parent.name == _name)
		{
			return _parent;
		}
		foreach (Transform child in _parent)
		{
			Transform found = FindPart(child, _name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
