/*
 * Shows one tradable item in the list and lets the user type how many to send. SetData fills the
 * labels and icon. Each frame, Update puts the initial count back into an empty field and locks
 * the field when nothing is owned. FinishedInputText clamps the typed value between 0 and the
 * smaller of the owned count and the send limit. GetSendCount, GetItemId and related getters let
 * callers read back the result.
 */
using System;
using UnityEngine;

public class TradeItemListPanel : MonoBehaviour
{
	int index;
	TradeItemListData data;

	public Renderer imageRenderer;
	public Label nameLabel;
	public Label ownedCountLabel;
	public TradeItemListTextField inputField;
	public Renderer inputFieldBackground;

	/// <summary>
	/// This runs every frame, so an emptied field is refilled with the initial count until the user
	/// enters something.
	/// </summary>
	private void Update()
	{
		SetInitialValue();
	}

	public void SetData(int _index, TradeItemListData _data)
	{
		if (_data == null)
		{
			return;
		}
		index = _index;
		data = _data;
		imageRenderer.material.mainTexture = data.LoadIcon();
		nameLabel.Text = data.Name;
		ownedCountLabel.Text = string.Format(TextDataManager.Change("C_TRADE_LABEL_ITEM_OWNED_COUNT"), data.OwnedCount);
		// Registering the initial text lets the text field clear it on the first keyboard input,
		// so the user does not have to delete the default value.
		inputField.SetAutomaticDeletionText(GetInitialText());
	}

	public string GetInputText()
	{
		return inputField.Text;
	}

	/// <summary>
	/// Any parse failure, such as empty or non-numeric text, gives 0.
	/// </summary>
	public int GetSendCount()
	{
		int result = 0;
		try
		{
			result = int.Parse(GetInputText());
		}
		catch (Exception)
		{
		}
		return result;
	}

	public int GetItemId()
	{
		if (data == null)
		{
			return 0;
		}
		return data.ItemId;
	}

	public string GetItemName()
	{
		if (data == null)
		{
			return null;
		}
		return data.Name;
	}

	private int GetOwnedCount()
	{
		if (data == null)
		{
			return 0;
		}
		return data.OwnedCount;
	}

	public int GetSendCountLimit()
	{
		if (data == null)
		{
			return 0;
		}
		return data.SendCountLimit;
	}

	private string GetInitialText()
	{
		if (data == null)
		{
			return string.Empty;
		}
		return data.InitialSendCount.ToString();
	}

	private void SetInitialValue()
	{
		if (data == null)
		{
			return;
		}
		// A field that already has text is left alone, so the locking in SetupInputField only runs
		// on a refill.
		if (!string.IsNullOrEmpty(inputField.Text))
		{
			return;
		}
		SetInputFieldInitialValue();
		SetupInputField();
	}

	private void SetInputFieldInitialValue()
	{
		inputField.Text = GetInitialText();
	}

	private void SetupInputField()
	{
		// An item the user owns none of gets a disabled collider and a hidden background, so it
		// cannot be edited.
		if (GetOwnedCount() <= 0)
		{
			DisableInputFieldCollider();
			DisableInputFieldBackground();
		}
	}

	private void DisableInputFieldCollider()
	{
		Collider component = inputField.collider;
		if (component != null)
		{
			component.enabled = false;
		}
	}

	private void DisableInputFieldBackground()
	{
		if (inputFieldBackground != null)
		{
			inputFieldBackground.enabled = false;
		}
	}

	/// <summary>
	/// Empty text falls back to the initial count. A negative value becomes "0". Non-numeric text
	/// also becomes "0". A value above min(owned, limit) is cut to that minimum. For example, with
	/// owned 5, limit 3 and input 7, the cap is 3 and the field shows "3". An input of 2 stays "2".
	/// </summary>
	public void FinishedInputText()
	{
		string text = this.inputField.Text;
		if (string.IsNullOrEmpty(text))
		{
			text = this.GetInitialText();
		}
		try
		{
			int num = int.Parse(text);
			// Re-formatting the parsed number normalises input such as "007" to "7".
			text = num.ToString();
			if (num < 0)
			{
				text = "0";
			}
			int num2 = this.GetOwnedCount();
			int sendCountLimit = this.GetSendCountLimit();
			if (num2 > sendCountLimit)
			{
				num2 = sendCountLimit;
			}
			if (num > num2)
			{
				text = num2.ToString();
			}
		}
		catch (Exception)
		{
			text = "0";
		}
		this.inputField.Text = text;
	}
}
