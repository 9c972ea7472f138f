/*
 * Sends a request for the gift list and routes the reply to callbacks. sendGetGifts stores the
 * callbacks and sends MessageGetGifts. callbackGetGifts caches the gifts and calls the completion
 * callback on success, or the optional failure callback otherwise. Each call replaces the
 * callbacks stored by the previous one.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

public class PresentMessenger
{
  private Dictionary<int, MessageGetGifts.ItemGift> mItemGifts;
  private PresentMessenger.OnMessageCompletedCallback mMessageOnCompletedCallback;
  private PresentMessenger.OnMessageFailedCallback mMessageOnFailedCallback;

  /// <summary>
  /// The scene argument is not stored.
  /// </summary>
  public PresentMessenger(PresentScene presentScene)
  {
  }

  public Dictionary<int, MessageGetGifts.ItemGift> getItemGifts()
  {
    return this.mItemGifts;
  }

  public void sendGetGifts(int count, PresentMessenger.OnMessageCompletedCallback callback, PresentMessenger.OnMessageFailedCallback callbackFaile = null)
  {
    // Cleared so getItemGifts returns null until a successful reply arrives.
    this.mItemGifts = (Dictionary<int, MessageGetGifts.ItemGift>) null;
    this.mMessageOnCompletedCallback = callback;
    this.mMessageOnFailedCallback = callbackFaile;
    new MessageGetGifts(new Network.Message.Callback(this.callbackGetGifts), count, 0).Send();
  }

  /// <summary>
  /// Returns true only for a successful GetGifts reply; the completion callback is called without a
  /// null check.
  /// </summary>
  private bool callbackGetGifts(Network.Message message)
  {
    if (message.Command == Network.Command.GetGifts)
    {
      MessageGetGifts messageGetGifts = (MessageGetGifts) message;
      if (message.IsSuccess)
      {
        this.mItemGifts = messageGetGifts.ItemGifts;
        this.mMessageOnCompletedCallback(this.mItemGifts);
        return true;
      }
      if (this.mMessageOnFailedCallback != null)
        this.mMessageOnFailedCallback();
    }
    return false;
  }

  public delegate void OnMessageCompletedCallback(Dictionary<int, MessageGetGifts.ItemGift> itemGifts);

  public delegate void OnMessageFailedCallback();
}
