/*
 * Turns a LabelButton and a ScrollList into a drop-down selector. The button shows the selected
 * item's text, tapping it reveals the list as a modal, and picking a different item hides the list
 * and invokes a named method on a target script. Start wires both controls to this component by
 * method name, so Awake must already have found the button. The DialogManager modal is added when
 * the list opens and removed on selection, or on disable if the list is still open.
 */
using UnityEngine;
using System;

[AddComponentMenu("GUI/Parts/Choice")][RequireComponent(typeof(LabelButton))]
public class Choice : MonoBehaviour
{
	protected	UIButton				button;
	public		ScrollList				list;
	public		MonoBehaviour			scriptWithMethodToInvoke = null;
	public		string					methodToInvokeOnChoice = string.Empty;
	private		bool					isListVisible = false;
	/// <summary>
	/// Index shown on the button; it is compared after a selection to decide whether the choice
	/// changed.
	/// </summary>
	private		int						lastSelectItem = 0;

    public      Camera                  pAreaListCamera;    //!< 地域リストカメラ
    public      Camera                  pTownListCamera;    //!< 市町村リストカメラ

	public void Awake ()
	{
		this.button = GetComponent<UIButton>();
		
		if (this.button == null) {
			Debug.LogError("Choice#Awake not found button.");
		}
	}
	public void Start ()
	{
		// Callbacks are wired by method name, so OnButtonClick and OnListSelect must keep these
		// exact names.
		this.button.scriptWithMethodToInvoke = this;
		this.button.methodToInvoke = "OnButtonClick";

		if (this.list != null) {
			this.list.scriptWithMethodToInvoke = this;
			this.list.methodToInvokeOnSelect = "OnListSelect";
			// An empty list is generated once here; a list that already has items is kept.
			if (this.list.Count <= 0) {
				SetupList();
			}
			SetListVisible(false);
		}
	}
	public void OnBecameVisible ()
	{
	}

	protected void SetListVisible (bool visible)
	{
		this.isListVisible = visible;
		GameStateManager.DeactivateChildren(this.list.gameObject, visible);		
		this.list.gameObject.SetActiveRecursively(visible);
	}
	public virtual void UpdateButton ()
	{
		this.lastSelectItem = 0;
		if (this.list != null) {
			IUIListObject selectedItem = this.list.SelectedItem;
			if (selectedItem != null) {
				this.button.Text = selectedItem.Text;
				this.lastSelectItem = selectedItem.Index;
			}
			else {
				this.button.Text = string.Empty;
				SetListVisible(false);
			}
		}
		else {
			this.button.Text = string.Empty;
			SetListVisible(false);
		}
		bool controlIsEnabled = false;
		if (this.list != null) {
			// The button is enabled only with two or more items, since a single item leaves
			// nothing to choose.
			controlIsEnabled = this.list.Count > 1;
		}
			this.button.controlIsEnabled = controlIsEnabled;
	}
	public void OnButtonClick ()
	{
		if (this.list == null) {
			return;
		}
		// Ignored while already open, so AddModal runs once per opening.
		if (isListVisible) {
			return;
		}
		SetListVisible(true);
		this.list.SetPositionToSelectedItem(false); // xxx - workaround
		
		// Adjust camera draw area for panel items.
		CreateClubHomeCamRectForIPad();
			
		// Add dialog modal.
		DialogManager.Instance.AddModal();
	}
	public void OnListSelect ()
	{
		if (!this.isListVisible) {
			return;
		}
		
		// Sub dialog modal.
		DialogManager.Instance.SubModal();
		
		SetListVisible(false);
		int tmpIndex = this.lastSelectItem;
		UpdateButton(); // This MUST be placed before the invoke of scriptWithMethodToInvoke.
		// Example: lastSelectItem 2 before and 2 after means no change and no callback; 2 before
		// and 4 after invokes the method with zero delay.
		bool changed = (tmpIndex != this.lastSelectItem);
		if (changed && this.scriptWithMethodToInvoke != null) {
			this.scriptWithMethodToInvoke.Invoke(this.methodToInvokeOnChoice, 0);
		}
	}
	public void SetupList ()
	{
		if (this.list == null) {
			return;
		}
		ListGenerator listGenerator = this.list.GetComponent<ListGenerator>();
		if (listGenerator != null) {
			listGenerator.SetupList();
			UpdateButton();
		}
	}
	public void SetSelectedItem (int index)
	{
		if (this.list == null) {
			return;
		}
		this.list.SetSelectedItem(index);
		UpdateButton();
	}
	public void SetSelectedItemWithData (object data)
	{
		if (this.list == null) {
			return;
		}
		this.list.SetSelectedItemWithData(data);
		UpdateButton();
	}
	
	public void OnDisable ()
	{
		if (isListVisible) {
			SetListVisible(false);
			DialogManager.Instance.SubModal();	
		}
	}
	
	// Adjust camera draw area for panel items.
	public virtual void CreateClubHomeCamRectForIPad ()
	{
		if (Settings.Instance.ScreenAspectRatio < 1.0f) {
			if (pAreaListCamera != null) {
				// Viewport rects for narrow screens: the area list covers x 0.17 to 0.50 and the
				// town list x 0.50 to 0.83, both spanning y 0.28 to 0.81, side by side.
				pAreaListCamera.rect = new Rect(0.17f, 0.28f, 0.33f, 0.53f);
			}
			
			if (pTownListCamera != null) {
				pTownListCamera.rect = new Rect(0.5f, 0.28f, 0.33f, 0.53f);
			}
		}
	}
}
