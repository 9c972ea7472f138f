/*
 * Shows a player information window for a footballer picked from a list. onSelectedListInfo looks
 * up the footballer's master data, builds a level 1 owned record from it, creates a posed 3D
 * avatar and opens the window, hiding this list meanwhile. CreatePlayerAvatar dresses the avatar
 * in the user's field or keeper uniform and attaches a GoalKeeper or FieldPlayer component, whose
 * stats the two coroutines fill from either the owner's trained data or the master data. The
 * window and avatar are kept in fields so CallbackCloseInfoView can destroy them and show the list
 * again.
 */
using UnityEngine;
using System.Collections;
using Network;
//using Utility;
using System;

public abstract class InBoxBaseListGenerator : ListGenerator
{
    public PlayerInformationWindow prefabInfoView;
    /// <summary>
    /// Window and avatar of the open info view; both start null and are reset to null on close.
    /// </summary>
    private PlayerInformationWindow objectInfoView = null;
    private PlayerAvatar.AvatarController objectAvater = null;

    // ====================================
    protected InBoxBaseListGenerator() : base(false) {}

    // Player情報を表示する処理
    public void onSelectedListInfo(string footballerID)
    {
        // int.Parse throws on a non-numeric ID; an unknown ID yields null below and nothing is
        // shown.
        int footballer_id = int.Parse(footballerID);
        PcFootballerData dataPc = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballer_id);
        if (dataPc != null)
        {
            UserData user = GameStateManager.UserData.Value;
            // A temporary PC-type record for the current user, filled from master data with
            // gifting off, the master's three skills and level 1.
            OwnedFootballerData pc_data = new OwnedFootballerData(
                GameStateManager.OwnedFootballerData.Value.Count,
                user.id,
                OwnedFootballerType.Pc,
                footballer_id
                );
            pc_data.can_gift = 0;
            pc_data.skill_id1 = dataPc.skill_id1;
            pc_data.skill_id2 = dataPc.skill_id2;
            pc_data.skill_id3 = dataPc.skill_id3;
            pc_data.level = 1;
            pc_data.SetupMyTeam();

            PlayerInformationText.SetTextData();

            //Window表示
            objectInfoView = Instantiate(prefabInfoView) as PlayerInformationWindow;
            objectAvater = CreatePlayerData(pc_data);
            // CallbackCloseInfoView is handed to the window as its callback; it undoes the hiding
            // done just below.
            objectInfoView.UpdateTheInformation(objectAvater.gameObject, false, false, new PlayerInformationWindow.Callback(CallbackCloseInfoView));

            Destroy(objectInfoView.playerLight);

            // The list stays hidden while the window is open and is reactivated by
            // CallbackCloseInfoView.
            GameStateManager.DeactivateChildren(gameObject, false);
            gameObject.SetActiveRecursively(false);
        }
    }
    private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
    {
        // Stays null when the record or the current user is null; otherwise the avatar is numbered
        // 1, named after the footballer, scaled by 75, turned 200 degrees about y, placed at z 600
        // and set to play the select animation.
        PlayerAvatar.AvatarController no01 = null;
        if (_data != null)
        {
            UserData user = GameStateManager.UserData.Value;
            if (user != null)
            {
                UniformAvatarInfomation uniform = null;
                // Keepers wear the user's keeper uniform; every other position wears the field
                // uniform.
                if (_data.commonData.position_id != FootballerPositionType.GK)
                {
                    uniform = user.field_uniform;
                }
                else
                {
                    uniform = user.keeper_uniform;
                }
                no01 = CreatePlayerAvatar(1, _data, uniform);
                no01.name = _data.commonData.name;
                no01.gameObject.transform.localScale = new Vector3(75.0f, 75.0f, 75.0f);
                no01.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 200.0f, 0.0f));
                no01.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
                no01.gameObject.transform.localPosition = new Vector3(0.0f, -45.0f, 600.0f);
            }
        }
        return no01;
    }
    private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform)
    {
        PlayerAvatarInfomation ai = new PlayerAvatarInfomation();
        PlayerAvatar.AvatarInfomation pai = new PlayerAvatar.AvatarInfomation();
        PlayerAvatar.AvatarController pac = null;
        // Records whether the appearance came from barcode data, so the component's
        // footballer_type can be set to match.
        bool footballer_type = false;
        if (pData.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pcf = pData.pcData;
            ai.person = pcf.person;
            footballer_type = false;
        }
        else
        {
            BarcodeFootballerData bcf = pData.barcodeData;
            ai.person = bcf.appearance;
            footballer_type = true;
        }
        ai.uniform = playerUniform;
        // Shirt numbers are set only for _no below 12; this file always passes 1.
        if (_no < 12)
        {
            ai.number = _no;
        }
        pai.SetInfomation(ai);
        pac = PlayerAvatar.AvatarController.Create(pai);
        // Avatar creation failed, so no tag, layer or component is set.
        if (pac == null)
        {
            // コントローラの割り当てに失敗
            return null;
        }
        // Tag and layer names must match ones defined in the project; ChangeTargetLayer applies
        // the layer to the whole hierarchy.
        if (pData.commonData.position_id == FootballerPositionType.GK)
        {
            pac.gameObject.tag = "Goal Keeper";
            ChangeTargetLayer(pac.gameObject.transform, "Goal Keeper");
            GoalKeeper gk = pac.gameObject.AddComponent<GoalKeeper>();
            // StartCoroutine runs the coroutine at once up to its only yield, which is its last
            // line, so all its fields are set before the next lines run; NumberInTheClub is then
            // set again with the same value.
            StartCoroutine(GetGoalKeeperPrameter(gk, pData));
            gk.positionID = _no;
            gk.NumberInTheClub = pData.id;
            gk.footballer_type = (footballer_type) ? OwnedFootballerType.Barcode : OwnedFootballerType.Pc;
            gk.id = pData.footballer_id;
        }
        else
        {
            pac.gameObject.tag = "Field Player";
            ChangeTargetLayer(pac.gameObject.transform, "Field Player");
            FieldPlayer fp = pac.gameObject.AddComponent<FieldPlayer>();
            fp.footballer_type = (footballer_type) ? OwnedFootballerType.Barcode : OwnedFootballerType.Pc;
            StartCoroutine(GetFieldPlayerPrameter(fp, pData));
            fp.NumberInTheClub = pData.id;
            fp.id = pData.footballer_id;
            fp.isNoGame = true;
            // 12 marks a player not found in the team; if TeamData lists the owned id among
            // fieldPlayers, its index is used instead. Example: fieldPlayers {5, 9, 14} with
            // pData.id 9 gives positionID 1.
            fp.positionID = 12;
            if (GameStateManager.TeamData.Value != null)
            {
                fp.formationID = GameStateManager.TeamData.Value.formation_id;
                long[] fieldPlayers = GameStateManager.TeamData.Value.fieldPlayers;
                if (fieldPlayers != null)
                {
                    for (int i = 0; i < fieldPlayers.Length; i++)
                    {
                        if (pData.id == fieldPlayers[i])
                        {
                            fp.positionID = i;
                            break;
                        }
                    }
                }
            }
        }
        return pac;
    }
    private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
    {
        // If the record belongs to the current user, trained values come from dynamicData and the
        // owned skill ids. Otherwise master commonData values are used, with level 1, 10 EXP
        // needed, no EXP and no bonus points.
        player.Name = playerData.commonData.name;
        player.PlayingYear = playerData.commonData.playing_year;
        player.ParentFootballerID = playerData.commonData.parent_footballer_id;
        player.NumberInTheClub = playerData.id;
        player.positionCategory = (int)playerData.commonData.position_id;
        player.MaxLevel = playerData.levelMax;

        // プレイヤーIDが一致していたらキャラ育成データも取り出す
        UserData user = GameStateManager.UserData.Value;
        if (user.id == playerData.user_id)
        {
            // キック力
            player.ShotPower = playerData.dynamicData.kick;
            // ヘディング
            player.Header = playerData.dynamicData.heading;
            // 決定力
            player.Agility = playerData.dynamicData.finish;
            // アシスト力
            player.Assist = playerData.dynamicData.assist;
            // 操作性
            player.Control = playerData.dynamicData.control;
            // 防御力
            player.Defense = playerData.dynamicData.defense;
            // 戦略性
            player.Tactics = playerData.dynamicData.strategy;
            // 速度
            player.Speed = playerData.dynamicData.speed;
            // タフネス
            player.Toughness = playerData.dynamicData.toughness;
            // スタミナ
            player.Stamina = playerData.dynamicData.stamina;

            player.AllocatablePt = playerData.bonus_point;
            player.CurrentLevel = playerData.level;
            player.NeededEXP = playerData.levelData.experience;
            player.CurrentEXP = playerData.level_experience;
            // Each of the three skill slots is copied only for a positive id; a slot with 0 keeps
            // its previous ownedSkill contents.
            int skillID = 0;
            skillID = playerData.skill_id1;
            if (skillID > 0)
            {
                CopySkillData(0, player, skillID);
            }
            skillID = playerData.skill_id2;
            if (skillID > 0)
            {
                CopySkillData(1, player, skillID);
            }
            skillID = playerData.skill_id3;
            if (skillID > 0)
            {
                CopySkillData(2, player, skillID);
            }
        }
        else
        {
            // キック力
            player.ShotPower = playerData.commonData.kick;
            // ヘディング
            player.Header = playerData.commonData.heading;
            // 決定力
            player.Agility = playerData.commonData.finish;
            // アシスト力
            player.Assist = playerData.commonData.assist;
            // 操作性
            player.Control = playerData.commonData.control;
            // 防御力
            player.Defense = playerData.commonData.defense;
            // 戦略性
            player.Tactics = playerData.commonData.strategy;
            // 速度
            player.Speed = playerData.commonData.speed;
            // タフネス
            player.Toughness = playerData.commonData.toughness;
            // スタミナ
            player.Stamina = playerData.commonData.stamina;

            player.CurrentLevel = 1;
            player.NeededEXP = 10;
            player.CurrentEXP = 0;
            player.AllocatablePt = 0;
            int skillID = 0;
            skillID = playerData.commonData.skill_id1;
            if (skillID > 0)
            {
                CopySkillData(0, player, skillID);
            }
            skillID = playerData.commonData.skill_id2;
            if (skillID > 0)
            {
                CopySkillData(1, player, skillID);
            }
            skillID = playerData.commonData.skill_id3;
            if (skillID > 0)
            {
                CopySkillData(2, player, skillID);
            }
        }

        // rarityCount receives the id of the rarity record looked up by the footballer's
        // rarity_id.
        RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = playerData.commonData.nationality_id;
        yield return true;
    }

    // ゴールキーパーのプレイヤー情報を設定する
    private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
    {
        // Keeper counterpart of GetFieldPlayerPrameter, covering jump, defense, saving, toughness
        // and stamina; positionCategory is fixed to GK rather than read from commonData.
        goalKeeper.Name = keeperData.commonData.name;
        goalKeeper.PlayingYear = keeperData.commonData.playing_year;
        goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
        goalKeeper.NumberInTheClub = keeperData.id;
        goalKeeper.positionCategory = (int)FootballerPositionType.GK;
        goalKeeper.MaxLevel = keeperData.levelMax;

        // プレイヤーIDが一致していたらキャラ育成データも取り出す
        UserData user = GameStateManager.UserData.Value;
        if (user.id == keeperData.user_id)
        {
            // ジャンプ力
            goalKeeper.Jump = keeperData.dynamicData.jump;
            // 守備力
            goalKeeper.Defense = keeperData.dynamicData.defense;
            // GKセーブ力
            goalKeeper.Saving = keeperData.dynamicData.saving;
            // タフネス
            goalKeeper.Toughness = keeperData.dynamicData.toughness;
            // スタミナ
            goalKeeper.Stamina = keeperData.dynamicData.stamina;

            goalKeeper.AllocatablePt = keeperData.bonus_point;
            goalKeeper.CurrentLevel = keeperData.level;
            goalKeeper.NeededEXP = keeperData.levelData.experience;
            goalKeeper.CurrentEXP = keeperData.level_experience;
            int skillID = 0;
            skillID = keeperData.skill_id1;
            if (skillID > 0)
            {
                CopySkillData(0, goalKeeper, skillID);
            }
            skillID = keeperData.skill_id2;
            if (skillID > 0)
            {
                CopySkillData(1, goalKeeper, skillID);
            }
            skillID = keeperData.skill_id3;
            if (skillID > 0)
            {
                CopySkillData(2, goalKeeper, skillID);
            }
        }
        else
        {
            // ジャンプ力
            goalKeeper.Jump = keeperData.commonData.jump;
            // 守備力
            goalKeeper.Defense = keeperData.commonData.defense;
            // GKセーブ力
            goalKeeper.Saving = keeperData.commonData.saving;
            // タフネス
            goalKeeper.Toughness = keeperData.commonData.toughness;
            // スタミナ
            goalKeeper.Stamina = keeperData.commonData.stamina;

            goalKeeper.AllocatablePt = 0;
            goalKeeper.CurrentLevel = 1;
            goalKeeper.NeededEXP = 10;
            goalKeeper.CurrentEXP = 0;
            int skillID = 0;
            skillID = keeperData.commonData.skill_id1;
            if (skillID > 0)
            {
                CopySkillData(0, goalKeeper, skillID);
            }
            skillID = keeperData.commonData.skill_id2;
            if (skillID > 0)
            {
                CopySkillData(1, goalKeeper, skillID);
            }
            skillID = keeperData.commonData.skill_id3;
            if (skillID > 0)
            {
                CopySkillData(2, goalKeeper, skillID);
            }
        }

        RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
        goalKeeper.rarityCount = rarity.id;
        goalKeeper.nationalityID = keeperData.commonData.nationality_id;
        yield return true;
    }

    // スキルデータをコピーする
    private void CopySkillData(int i, Player player, int skillID)
    {
        // Row i of ownedSkill gets the skill id in column 0 and its level in column 1, both taken
        // from the skill master; i is 0 to 2 in this file.
        SkillData sd = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
        player.ownedSkill[i, 0] = sd.skill_id;
        player.ownedSkill[i, 1] = sd.level;
    }

    // 配下の全てのオブジェクトのレイヤーを指定レイヤーに設定する
    private void ChangeTargetLayer(Transform target, string layerName)
    {
        // Recurses into every child so the whole subtree ends up on the named layer; each child is
        // set in the loop and again at the top of its own call.
        target.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in target)
        {
            // 再帰的に変更対象を拡張
            child.gameObject.layer = LayerMask.NameToLayer(layerName);
            ChangeTargetLayer(child, layerName);
        }
    }

    // Player情報を閉じるコールバック
    private void CallbackCloseInfoView(int _result)
    {
        // Each object is destroyed only if still held, and its field is cleared so the next open
        // starts fresh.
        if (objectInfoView != null)
        {
            Destroy(objectInfoView.gameObject);
            objectInfoView = null;
        }
        if (objectAvater != null)
        {
            Destroy(objectAvater.gameObject);
            objectAvater = null;
        }

        // Reverses the hiding done in onSelectedListInfo.
        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);
    }
}
