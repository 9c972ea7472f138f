/// <summary>
/// アイテムシーンの定数
/// </summary>
using System;

/// <summary>
/// Holds shared string constants for the item scene. The C_-prefixed values have the same form as
/// the keys that other code in this document passes to TextDataManager.Change.
/// </summary>
public class ItemConstants
{
    public static String ITEM_LABEL_OWNED_COUNT = "C_ITEM_LABEL_OWNED_COUNT";
    public static String ITEM_LABEL_CHANGED_COUNT = "C_ITEM_LABEL_CHANGED_COUNT";
    public static String ITEM_BUTTON_POS_TRAINING = "C_ITEM_BUTTON_POS_TRAINING";
    public static String ITEM_BUTTON_POS_MATCH = "C_ITEM_BUTTON_POS_MATCH";
    public static String ITEM_MESSAGE_CANNOT_USE = "C_ITEM_MESSAGE_CANNOT_USE";
    public static String ITEM_MESSAGE_USED_OK = "C_ITEM_MESSAGE_USED_OK";
    public static String ITEM_MESSAGE_SOLD_OK = "C_ITEM_MESSAGE_SOLD_OK";
    public static String ITEM_BUTTON_NEG_OTHER = "C_ITEM_BUTTON_NEG_OTHER";
    public static String ITEM_BUTTON_BACK = "C_GACHA_BUTTON_BACK";
    public static String ITEM_LABEL_PRESENT_TO = "C_ITEM_LABEL_PRESENT_TO_CLUB_MONEY";
    public static String ITEM_MESSAGE_PRESENT_DONE = "C_ITEM_MESSAGE_PRESENT_DONE";
    /// <summary>
    /// ItemScene.activatePanel passes this name to Sound.PlaySe on every tab activation after the
    /// first.
    /// </summary>
    public static String SE_ITEM_TAB_CHANGE = "17_gamen";
    public static String SE_ITEM_PART_CHANGE = "13_button";
    public static String SE_ITEM_SELECTED = "13_button";
}
