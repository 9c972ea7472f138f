/*
 * Fills one row of a scrolling list with an owned footballer's name, year, level, rarity stars,
 * position icon and total, and creates the row's info and sale buttons from prefabs. SetData
 * stores the row index, the data and a callback, and the two click handlers report back through
 * that callback. CreateInfoButton picks one of two info-button prefabs by whether bonus points
 * remain, and rebuilds the button only when that choice changes, so the scene can call it again
 * after the data changes. Whether a sale button appears depends on the footballer's present sale
 * state and state flags. Its text depends on the sub and reserve arrays in
 * GameStateManager.TeamData.
 */
using UnityEngine;

/// <summary>
/// S[X[[ò·éêp [l
/// </summary>
public class PlayerListPanel : MonoBehaviour
{
	/// <summary>
	/// ÀÑÔÌÝè
	/// </summary>
	int index;

	/// <summary>
	/// fB[^
	/// </summary>
	OwnedFootballerData data;

	public Label nameLabel;

	/// <summary>
	///  xx
	/// </summary>
	public Label lebelLabel;

	/// <summary>
	///  p[
	/// </summary>
	public Label powerLabel;

	/// <summary>
	///  ÌÝè³êÄ¢éõÔª¾æ
	/// </summary>
	public Label signUpLabel;

	/// <summary>
	///  N
	/// </summary>
	public Label yearLabel;

	/// <summary>
	///  ]IRAXÌIuWFNg
	/// </summary>
	public GameObject positionIcon;

	/// <summary>
	///  X^[Ì[
	/// </summary>
	public GameObject starPrefab;

	/// <summary>
	///  îñÆ£êé{^
	/// </summary>
	public LabelButton infoButtonPrefabA;
	/// <summary>
	///  îñÌÝÄÝéêp{^
	/// </summary>
	public LabelButton infoButtonPrefabB;

	/// <summary>
	///  û{^
	/// </summary>
	public LabelButton saleButtonPrefab;

	/// <summary>
	///  Ú·êÄ¢éîñÆ£êé{^
	/// </summary>
	LabelButton infoButtonObj;

	/// <summary>
	///  Ú·êÄ¢é{^
	/// </summary>
	LabelButton saleButtonObj;

	/// <summary>
	///  Ú·êÄ¢é{^Ì^CvÉL¢p
	/// </summary>
	int iInfoButtonType = -1;

	/// <summary>
	///  î¢Æà
	/// </summary>
	public Transform infoPos;

	/// <summary>
	///  û{^Æà
	/// </summary>
	public Transform salePos;

	/// <summary>
	/// Æàð·æÇ§
	/// </summary>
	PlayerListPanel.Callback callback;

	/// <summary>
	/// The callback receives the row index, the data shown, and a result code: 1 from
	/// OnClickInfoButton and 2 from OnClickSaleButton.
	/// </summary>
	public delegate void Callback(
		int _index,
		OwnedFootballerData _data,
		int _result
	);

	void Awake()
	{

	}

	/// <summary>
	/// ú»
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// XV
	/// </summary>
	void Update()
	{

	}

	/// <summary>
	/// \¦fÌÝè
	/// </summary>
	/// <param name="_update">Xsçµ©H</param>
	public void SetData(
		int _index,
		OwnedFootballerData _data,
		Callback _callback,
		bool _update = false)
	{
		Debug.Log("SetData");

		// A null _data leaves index, data, labels, buttons and callback exactly as they were.
		if (_data != null)
		{
			Debug.Log("SetData:" + _data.commonData.name);

			// ÀÑÔÝÊu
			index = _index;

			// fB[^Ãaªl
			data = _data;

			// og
			nameLabel.Text = data.commonData.name;
			nameLabel.UpdateView();

			// Nã
			yearLabel.Text = data.commonData.playing_year;
			yearLabel.UpdateView();

			// ªl
			lebelLabel.Text = "Lv." + data.level.ToString();
			lebelLabel.UpdateView();

			// X^[[rÉÝè£¾ª»èÊ½·Æµ½êÍj
			RarityData _rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(data.commonData.rarity_id);
			// Draws one star for each unit of the rarity record's id, so an id of 3 gives stars at
			// x offsets -310, -286 and -262 from the panel, all at y -15.
			for (int i = 0; i < _rarity.id; i++)
			{
				GameObject _star = Instantiate(starPrefab) as GameObject;
				_star.transform.parent = this.transform;
				_star.transform.position = transform.position + new Vector3(-310f + (i * 24), -15f, -1f);

				// Copies the panel's layer so the star is on the same layer as the row, which
				// decides which cameras render it.
				_star.layer = gameObject.layer;
			}

			// Loads the position icon texture through Resources by the path PlayerPositionIcon
			// builds. If nothing is found, Resources.Load returns null and the texture becomes
			// null.
			positionIcon.renderer.material.mainTexture = Resources.Load(
				PlayerPositionIcon.GetIconPath(
					(int)(_data.commonData.position_id),
					true),													// Lp
					typeof(Texture2D)
				) as Texture2D;

			// îñ{^ÌéÞðÂ
			CreateInfoButton();

			{
				// _bUri ends true when the row shows a state label instead of a sale button. A
				// positive Present_sale_state sets it, and only the PRESENT_NG flag clears it
				// again. A state of 0 or less leads to a sale button. A positive state with none
				// of the checked flags keeps _bUri true without touching signUpLabel.
				int _state = _data.commonData.Present_sale_state;
				bool _bUri = false;

				if (_state > 0)
				{
					_bUri = true;
					// Flags are tested in this order and only the first match applies, so a
					// footballer that is both a starting member and tradable shows the
					// starting-member text.
					if (_data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN))
					{
						// ´{Ão[
						signUpLabel.textId = "C_PRESENT_STATE_START_MEMBER";
					}
					else if (_data.commonData.IsState(FootballerInfoType.CUP_PLAYER))
					{
						// }lpÂ\Ô
						signUpLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
					}
					else if (_data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER))
					{
						// îññ[áüpÂ\Ô
						signUpLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
						Debug.Log( "<color=lime>Call Legend Player</color>" );
					}
					else if (_data.commonData.IsState(FootballerInfoType.TRADE))
					{
						// gpÂ\Ô
						signUpLabel.textId = "C_PRESENT_STATE_TRADE";
					}
					else if (_data.commonData.IsState(FootballerInfoType.PRESENT_NG))
					{
						// psÂ\Ô
						_bUri = false;
					}
				}

				// Any sale button from an earlier call is destroyed first, so running SetData
				// again leaves at most one sale button on the row.
				if (saleButtonObj != null)
				{
					Destroy(saleButtonObj.gameObject);
					saleButtonObj = null;
				}
				if (!_bUri)
				{
					// û{^ðbè
					saleButtonObj = Instantiate(saleButtonPrefab) as LabelButton;

					saleButtonObj.gameObject.transform.parent = this.gameObject.transform;
					saleButtonObj.gameObject.transform.position = salePos.position;
					// Points the button at this panel, which the button uses to invoke its handler
					// here.
					saleButtonObj.scriptWithMethodToInvoke = this;

					saleButtonObj.UpdateView();

					// Sub membership is checked before reserve membership. A footballer in neither
					// array keeps the prefab's own text. Both lookups use _data.id, the owned
					// record's id, not footballer_id.
					if (IsSubMember(_data.id))
					{
						// òp¼o[Ìê
						saleButtonObj.Text = TextDataManager.Change("SELL_BUTTON_BACKUP_PLAYER");
					}
					else if (IsReserveMember(_data.id))
					{
						// bp¼o[Ìê
						saleButtonObj.Text = TextDataManager.Change("SELL_BUTTON_EXTRA_PLAYER");
					}
				}
			}
			// R[obN(Xêª)
			if (!_update)
			{
				// When _update is true, the earlier callback is kept and only the displayed data
				// changes.
				callback = _callback;
			}
		}
	}

	/// <summary>
	/// \¦fÌêð\¦
	/// </summary>
	public void Hide()
	{
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// ÄÑæµ
	/// </summary>
	public void Reload(
		OwnedFootballerData[] _data
	)
	{
		// Replaces the stored data with the first entry in _data that has the same footballer_type
		// and footballer_id. With no match, a null array, or no data set yet, the stored data
		// stays. Labels and buttons are not redrawn here; CreateInfoButton or SetData does that.
		if (data != null)
		{
			if (_data != null)
			{
				for (int i = 0; i < _data.Length; i++)
				{
					if ( data.footballer_type == _data[i].footballer_type )
					{
						if (data.footballer_id == _data[i].footballer_id)
						{
							data = _data[i];
							break;
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// îñ{^
	/// </summary>
	public void OnClickInfoButton()
	{
		// Nothing is reported until SetData has stored a callback. The row's index and current
		// data travel with the result code.
		Debug.Log("OnClickInfoButton");

		// ØÁÄ¢épR[obNÄÑo·
		if (callback != null)
		{
			// û{^1
			callback(index, data, 1);
		}

	}

	/// <summary>
	/// û{^
	/// </summary>
	public void OnClickSaleButton()
	{
		Debug.Log("OnClickSaleButton");

		// ØÁÄ¢épR[obNÄÑo·
		if (callback != null)
		{
			// û{^2
			callback(index, data, 2);
		}
	}

	/// <summary>
	///  ¼èCïA
	/// </summary>
	bool IsStartingMember(
		long _id
	)
	{
		// True when _id equals the goalkeeper id or appears anywhere in fieldPlayers. The team
		// data is read fresh on each call.
		TeamData teamData = GameStateManager.TeamData.Value;

		if (teamData.goalKeeper == _id)
		{
			return true;
		}

		int _flag = System.Array.IndexOf(teamData.fieldPlayers, _id);
		if (_flag >= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	///  òp¼o[H
	/// </summary>
	bool IsSubMember(
		long _id
	)
	{
		TeamData teamData = GameStateManager.TeamData.Value;

		// A null subPlayers array counts as not a member.
		if (teamData.subPlayers != null)
		{
			int _flag = System.Array.IndexOf(teamData.subPlayers, _id);
			if (_flag >= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	///  bp¼o[H
	/// </summary>
	bool IsReserveMember(
		long _id
	)
	{
		TeamData teamData = GameStateManager.TeamData.Value;

		if (teamData.reserves != null)
		{
			int _flag = System.Array.IndexOf(teamData.reserves, _id);
			if (_flag >= 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	///  î¢Æà{^ÌÞê³©ú»
	/// </summary>
	public void CreateInfoButton()
	{
		// Without data there is no bonus point or total to show, so the call does nothing. The
		// scene calls this on every row after a window closes.
		if (data == null)
		{
			// SQÌêÍí¸nKÌêÍà½È¢
			return;
		}

		// Type 0 means no bonus points and 1 means bonus_point is positive. Because
		// iInfoButtonType starts at -1, the first call always creates a button. Later calls
		// rebuild only when the type flips, for example from 1 to 0.
		int _type = 0;
		if (data.bonus_point > 0)
		{
			_type = 1;
		}
		if (_type != iInfoButtonType)
		{
			if (infoButtonObj != null)
			{
				Destroy(infoButtonObj.gameObject);
				infoButtonObj = null;
			}

			// Ähæ¯Ôæé
			if (_type == 0)
			{
				// ½úÍû{^â
				infoButtonObj = Instantiate(infoButtonPrefabA) as LabelButton;
			}
			else
			{
				// ûÍî¢Æàª½é
				infoButtonObj = Instantiate(infoButtonPrefabB) as LabelButton;
			}

			infoButtonObj.gameObject.transform.parent = this.gameObject.transform;
			infoButtonObj.gameObject.transform.position = infoPos.position;
			infoButtonObj.scriptWithMethodToInvoke = this;

			infoButtonObj.UpdateView();

			iInfoButtonType = _type;
		}

		// The total is refreshed on every call, even when the button is kept. Concatenating with
		// string.Empty turns the value from GetTotal into text.
		powerLabel.Text = string.Empty + data.GetTotal();
	}
}
