// Stand-in for the scenes and prefabs (not in the repository): what they held that no script's field names, where the
// rules of Engine.cs and SceneWiring.cs (read from the scripts) do not reach it: objects a script finds by name or type,
// buttons of scripts that nothing else calls, names a script looks parts up by, list entries, arrays sized as the
// scripts index them. A line a script: "Script: op; op; ...", applied when a placeholder carrying the script (or a
// subclass) is made, after its fields are filled (a prefab without a script: by its path under Resources):
//   path = A, B>Method    the object at path (made if missing) carries A and B; a control B calls Method (a list: on a
//                         selection) of the script on that object or above it that has Method
//   path.member = value   a field or property of the object at path (or of a component on it; ".member": of the
//                         script's object): "text" ("a", "b": texts), a number, true, false, null, <layer, ...> (a layer
//                         mask), (x, y, z) or (x, y), [N] (N blank entries), an enum's value, or the object at a path (else
//                         the script of that name above); a blank made for the field is replaced; a list a, b, ... at a
//                         path of several objects: the n-th value to the n-th object (an array's entries)
//   path += a, b          items named a, b added to the scroll list at path
//   path ^= Suffix        each object at path is put in an object of its own, named after it + Suffix, in its place
// A path goes from the script's object through field names (the objects they refer to) or child names; "/name" is an
// object of the scene itself, "*" each item of a list, else each child. Blank placeholders only: no art, no layout beyond what a check needs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class SceneContent
	{
		static readonly string[] s_table = {
			// the menu bar's entries (a scene each, in GameScene's order, named after the scene), each with its mask
			"GameMenuBar: menuList += TopMenuListItemTop, TopMenuListItemTeam, TopMenuListItemPlayerList, TopMenuListItemTraining, TopMenuListItemLeague, "
				+ "TopMenuListItemFriendMatchList, TopMenuListItemTutorial2, TopMenuListItemLegendMissionScene, TopMenuListItemRepresentationGame, "
				+ "TopMenuListItemNightRepresentationGame, TopMenuListItemBarcode, TopMenuListItemGacha, TopMenuListItemShop, TopMenuListItemItem, "
				+ "TopMenuListItemFriend, TopMenuListItemInBox, TopMenuListItemTrade, TopMenuListItemStats, TopMenuListItemOption; menuList/*/Mask = ",
			"DialogManager: prefabMarkNetworkAccess.position = (0, 0, -35)",	// between the system mask and the dialogs
			"LeagueManager: startButton = LabelButton>GoToLockerRoom",
			// the GUI camera: orthographic, a unit a pixel (as CameraUtility sizes the scenes' orthographic cameras), drawn last;
			// the drag-and-drop, off until the team is there, on the scene's lists and the footballers' layers
			"TeamManager: /GUI Camera = Camera; /GUI Camera.orthographic = true; /GUI Camera.orthographicSize = 320; /GUI Camera.depth = 1; "
				+ "dAndD.enabled = false; dAndD.mask = <Field Player, Goal Keeper>; dAndD.list = startingLinups/list; dAndD.reserveList = reserveMemberList/list; "
				+ "dAndD.formationlist = formaitionList/list; labelPrefab.name = \"LabelBase\"; GameStartButton = GameStartButton, UIButton>StartTheGame; "
				+ "ReturnButton = ReturnButton, UIButton>OnClickReturnButton; ReturnButton.startButton = GameStartButton; ScoutButton = ScoutButton, UIButton>ScoutOpponent",
			// a list entry's buttons (one shown: information, allocation, a helper's) open the footballer's detail
			"PlayerListItem: informationButton = UIButton>OnClickInformationButton; allocatableButton = UIButton>OnClickInformationButton; "
				+ "friendButton = UIButton>OnClickInformationButton",
			"PlayerPositionLabel: .dAndD = null",	// it finds the scene's as it wakes
			"ScoreBoard: helpButton = TeamHelpButton, UIButton>buttonPushed",	// the team help
			// the reserve list's heading: its page, sort and filter buttons (AddReservesLabel points them at the scene's TeamManager)
			"SelectReserveMemberEX: reserveLabel/PrevReservePage = UIButton>PrevReservePage; reserveLabel/NextReservePage = UIButton>NextReservePage; "
				+ "reserveLabel/SortReserveMemberList = UIButton>SortReserveMemberList; reserveLabel/FilterReserveMemberList = UIButton>FilterReserveMemberList",
			"CutScene: SkipButton = SceneSkipButton, UIButton>ButtonPushed",
			"GameResultScreen: closeButton = LabelButton>HideIt",
			"CC_UniformViewList: mCamera.orthographic = true; mCamera.depth = 1",
			"TrainingScene: prefabResultScreen = GameResultScreen",
			"TrainingTeamMenuListGenerator: itemPrefab = TrainingTeamMenuListItem",
			// the trainings side by side below the formation, swiped one at a time; the list's camera draws the screen
			"TrainingTeamMenuListGenerator: itemPrefab.width = 240; .snap = true; .position = (0, -200, 0); "
				+ "renderCamera.orthographic = true; renderCamera.depth = 1; renderCamera.position = (0, 0, -100)",
			"SelfTrainingScene: m_PlayerInfoWndPrefub.name = \"Player Information Window\"; m_PlayerInfoWndPrefub/Player Camera/Directional light = ",
			// the footballer's detail: each parameter's renderer and title shows its own entry; the status setup from its allocate
			// button, the helper's club from its affiliation button (both gone where the window removes them); its close button
			"PlayerInformationWindow: allocateButton = UIButton>OnClickStatusSetupButton; affiliationButton = UIButton>OnClickAffiliationButton; "
				+ "CloseTheWindow = UIButton>CloseTheWindow; "
				+ ".FieldPlayerParameters = [19]; FieldPlayerParameters.index = Kick, KickBonus, Header, HeaderBonus, Speed, SpeedBonus, Toughness, ToughnessBonus, "
				+ "Stamina, StaminaBonus, Agilty, AgilityBonus, Assist, AssistBonus, Control, ControlBonus, Defense, DefenseBonus, Tactics; .GoalKeeperParameters = [10]; "
				+ "GoalKeeperParameters.index = Jump, Toughness, Saving, Stamina, Defense, GK_JumpBonus, GK_ToughnessBonus, GK_SavingBonus, GK_StaminaBonus, GK_DefenseBonus; "
				+ "parametersLevel.index = Level; exp.index = Exp; allocatablePt.index = AllocatablePt; labelsR.index = ParameterR; labelsGK.index = ParameterGK; "
				+ "labelsLevel.index = Level; labelsEXP.index = Exp; labelsLvMax.index = LevelMax",
			"PlayerStatusSetup: .methodToInvokeOnOk = \"OnPlayerStatusSetupEnd\"; .methodToInvokeOnCancel = \"OnPlayerStatusSetupEnd\"; "
				+ ".m_objFieldPlayerValue = [10]; .m_objFieldPlayerBonusValue = [10]; .m_objGoalKeeperValue = [5]; .m_objGoalKeeperBonusValue = [5]",	// kick to command; the keeper's five
			"ShootingMinigameMain: .timeCountTexture = [10]; .scoreCountTexture = [10]",	// the digits 0-9
			"MinigameMain: .timeCountTexture = [10]; .scoreCountTexture = [10]",	// the digits 0-9 (lifting)
			"FriendMatchScene: /FD_FriendDataManager = FD_FriendDataManager",
			"FM_CompetitionView: startButton = LabelButton>GoToLockerRoom",
			// the GUI camera: the present window's carousels' too (FD_UserDetailedInfoView hands it on), sized as CameraUtility sizes
			// the scenes' orthographic cameras (the scene itself does not call it)
			"FriendScene: /FD_FriendDataManager = FD_FriendDataManager; /GUI Camera Default = Camera; /GUI Camera Default.orthographic = true; "
				+ "/GUI Camera Default.orthographicSize = 320; /GUI Camera Default.depth = 1; friendList = ScrollList>ClickListPanel; "
				+ "searchList = ScrollList>ClickListPanel; historyList = ScrollList>ClickListPanel",
			"PresentScene: mTabButtons/tabPlayer = UIButton>onSelectedTabPlayer; mTabButtons/tabItem = UIButton>onSelectedTabItem; "
				+ "mTabButtons/tabAvatar = UIButton>onSelectedTabAvatar; mTabButtons/tabEmblem = UIButton>onSelectedTabEmblem",
			"PresentTabPanelChildCommon: mAttachButton/buttonOk = LabelButton>onCLickOk; .mAttachButtonTo = mItemTabPanelChildDetail",
			// a profile's friendship buttons, each in the object the profile shows for a friendship's state
			"FD_UserDetailedInfoView: buttonFriendApply/OnClickFriendProposeButton = UIButton>OnClickFriendProposeButton; "
				+ "buttonFriendApplyCancel/OnClickFriendProposeCancelButton = UIButton>OnClickFriendProposeCancelButton; "
				+ "buttonFriendRemove/OnClickFriendCancelButton = UIButton>OnClickFriendCancelButton; "
				+ "buttonFriendApproval_OK/OnClickFriendProposeAcceptButton = UIButton>OnClickFriendProposeAcceptButton; "
				+ "buttonFriendApproval_NG/OnClickFriendProposeDeclineButton = UIButton>OnClickFriendProposeDeclineButton",
			"InBoxScene: /FD_FriendDataManager = FD_FriendDataManager",
			"GachaCategoryPanel: mBanner = UIButton; mBanner.scriptWithMethodToInvoke = GachaScene; mBanner_S = UIButton; mBanner_S.scriptWithMethodToInvoke = GachaScene; "
				+ "mCategoryItems/Description = Label; mCategoryItems/Description2 = Label; mCategoryItems/Description3 = Label",
			"GachaCandidatePanel: mPlayerParams ^= Row",
			"GachaResultPanel: mPlayerParams ^= Row",
			"ScreenFadeInOut: .cutScene = null",	// it finds the scene's as it wakes (a player-get show has none)
			"GachaHistoryPanel: historyList = GachaListScene.PlayerItem.GachaPlayerListGenerator, GachaListScene.GachaItem.GachaItemListGenerator; "
				+ "historySwitch = GachaHistorySwitch, UIButton>onClick_HistorySwitch",
			"ItemGachaControl: m_BlueEffectObj = PackedSprite; m_BlueEffectObj.m_animationObj = m_BlueEffectObj",
			"ItemScene: mTabButtons/tabItem = UIButton>onSelectedTabItem; mTabButtons/tabAvatar = UIButton>onSelectedTabAvatar; mTabButtons/tabEmblem = UIButton>onSelectedTabEmblem; "
				+ "mUiCamera.orthographic = true; mUiCamera.depth = 1",	// the carousels' camera (ItemTabPanel hands it on), sized by CameraUtility
			"ItemTabPanel: mSelectButton = UIButton>onSelectedItem; CoverFlow = CoverFlowList>onSelectedItem; CoverFlow/m_objArea = MeshRenderer; "
				+ "CoverFlow.m_objArea = CoverFlow/m_objArea; CoverFlow/m_objArea.localScale = (350, 50, 1)",	// the carousel, its area as wide as the items it shows (3 on each side, 50 apart); a touch on the chosen item opens it
			"ItemTabPanelAvatar: mPartButtons[0] = UIButton>onSelectedPartShirt; mPartButtons[1] = UIButton>onSelectedPartTrousers; mPartButtons[2] = UIButton>onSelectedPartSocks; "
				+ "mPartButtons[3] = UIButton>onSelectedPartShoes; mPartButtons[4] = UIButton>onSelectedPartGlove",
			"OP_HelpView: HelpMenuList = ScrollList>ClickMenuPanel",
			"CreateCampaignListGenerator: itemPrefab/ViewOnryOne = Label",
			"TP_ChangeCommentView: phraseChoice1.list = phraseList1; phraseChoice2.list = phraseList2; phraseChoice3.list = phraseList3",
			// the shop's camera, the carousels' too; the count and payment choices below the carousels: the count 1 to 10, the
			// payment by BFB points, game points or invitation points (ShopScene: count = Index + 1, payment = Index + 1)
			"ShopScene: /BFBGoogleIABEventListener = BFBGoogleIABEventListener; /Main Camera = Camera; /Main Camera.tag = \"MainCamera\"; /Main Camera.orthographic = true; "
				+ "/Main Camera.depth = 1; m_ItemCoverFlowList.m_Camera = /Main Camera; m_AvaterCoverFlowList.m_Camera = /Main Camera; m_EmblemCoverFlowList.m_Camera = /Main Camera; "
				+ "m_BFBItemCoverFlowList.m_Camera = /Main Camera; m_BFBPointCoverFlowList.m_Camera = /Main Camera; "
				+ "m_ItemCoverFlowList.methodToInvokeOnSelect = \"OnSelectItem\"; m_AvaterCoverFlowList.methodToInvokeOnSelect = \"OnSelectItem\"; "	// a touch on the item amid
				+ "m_EmblemCoverFlowList.methodToInvokeOnSelect = \"OnSelectItem\"; m_BFBItemCoverFlowList.methodToInvokeOnSelect = \"OnSelectItem\"; "	// a carousel chooses it
				+ "m_BFBPointCoverFlowList.methodToInvokeOnSelect = \"OnSelectItem\"; "
				+ "m_NumSelect.m_strList = \"1\", \"2\", \"3\", \"4\", \"5\", \"6\", \"7\", \"8\", \"9\", \"10\"; m_NumSelect.position = (0, -200, 0); "
				+ "m_PayTypeSelect.m_strList = \"C_SHOP_TEXT_BFBPOINT\", \"C_SHOP_TEXT_MONEY\", \"C_SHOP_TEXT_INVITATIONPOINT\"; m_PayTypeSelect.m_bUseTextId = true; m_PayTypeSelect.position = (0, -260, 0)",
			"NumSelector: background/button = SimpleButton>OnClickNumSelect; background = MeshRenderer; m_List = ScrollListForPrefab>OnNumSelect",
			"StatsScene: leagueRecordHistoryView/detailedInfoView.mPanelManager = pPanelManager",
			"CLegendTitleHistory: historyList = ScrollList>clickCheckBox",
			"CLegendTitleListItem: m_checkBoxCtrl.name = \"CheckBox\"; m_checkBoxCtrl.m_eCheckState = CHECK",	// a title's box is unchecked until it is the chosen one
			"RepresentationGameScene: ListGame = ScrollList>OnClickMatchPanel",
			"NightRepresentationGameScene: TabButtons[0] = LabelButton>OnClickTab1; TabButtons[1] = LabelButton>OnClickTab2; TabButtons[2] = LabelButton>OnClickTab3",	// the records' years
			"Tutorial2Scene: .objectPanel = [10]",	// the mission panels 1 to 9
			// the beginner tutorial: the objects it points at by name (the gacha's draw, the training's buttons, the locker room's
			// start and return buttons, the bench's bar that the member change leaves free)
			"GachaScene: Button_Start = UIButton>onClick_GachaStart",
			"TrainingScene: teamButtonStartTraining.name = \"StartTrainingButton\"; teamButtonStartGame.name = \"StartGameButton\"",
			"TeamManager: GameStartButton.name = \"Game Start Button\"; ReturnButton.name = \"Return Button\"; /Bar = ",
			"Login_UserPolicyScrollViewWindow: UserPolicyScrollView = UIScrollList",
			"Login/UserPolicyListItem: text = Label",	// a prefab without a script, by its path under Resources
			// legend mission
			"LegendMissionScene: pLock_Advent/LockMessage = ; .pStamp = [5]; .pStampBox = [5]; .pStampBoxOff = [5]; pLegendMatch/startButton = LabelButton>GoToLockerRoom",	// the progress bar's five stamps, the match card's start
			"LegendMissionScene: pNextStage = LabelButton>OnClickNextMissionButton; pBackStage = LabelButton>OnClickBackMissionButton",	// the missions' pages
			"CLegendAppearanceScene: DestroyObj = UIButton>DestroyObj",	// the intro's tap area: it closes when its effect is over
			"SkillSlotCamera: .m_slotPanelList = [5]; m_slotPanelList[0]/SkillSlotPanel0 = Label; m_slotPanelList[1]/SkillSlotPanel1 = Label; m_slotPanelList[2]/SkillSlotPanel2 = Label; "
				+ "m_slotPanelList[3]/SkillSlotPanel3 = Label; m_slotPanelList[4]/SkillSlotPanel4 = Label; m_slotPanelList.m_slotCamera = m_slotCamera; "
				+ "m_slotCamera = GuiCameraClipController; m_slotCamera.area = (400, 165); SlotGUI = CMainSlotGUI; SlotGUI/Lever = CLever",	// the slot's five panels in its window, each with its skill's name; the machine
			// the machine's four blue effects, the big one's sprite on it (it fades when that has grown); the fade ends (and the result shows)
			// after the roulette stops; its screen mask, tapped then, goes back to the legend
			"CMainSlotGUI: .m_cResultSlotGUI = /SkillSlotCamera/m_resultSlot; .m_fBlueEffectGroup = [4]; m_cBlueEffectObj = PackedSprite; "
				+ "m_cBlueEffectObj.m_animationObj = m_cBlueEffectObj; m_fade.m_fadeSpeed = 4; "
				+ "m_screenMask = ChangeScene, LabelButton>OnButtonClick; m_screenMask.ResultGUI = /SkillSlotCamera/m_resultSlot",
			"CLever: m_guiCamera.orthographic = true; m_guiCamera.position = (0, 0, -100); m_LeverButton.invokeOnDrag = true",	// the GUI's camera, before it; the lever is pulled
			"LegendMissionFriendSelectScene: /FD_FriendDataManager = FD_FriendDataManager; pMissionTab = MeshRenderer; pFriendTab = MeshRenderer; "
				+ "pDispatchTab = MeshRenderer, UIButton>ClickDispatchTab; .pTabMat = [6]; radioTabManual = UIButton>onClickManual; FriendSelectDeciButton = LabelButton>onClickPlayerDeci; "
				+ "RentalDeciButton = LabelButton>onClickPlayerDeci; DispatchDeciButton = LabelButton>onClickDisPatchPlayerDeci",	// the tabs drawn on and off, the manual choice of helpers, the decisions
			"CupPlayerListPanel: ButtonBlue = LabelButton>onClickSelect; ButtonRed = LabelButton>onClickDisPatch",	// a footballer dispatched or not
			// cup and night cup
			// the match start on the match card (the panels' MATCH, brought in when an opponent is found)
			"RepresentationGameScene: panelManager/Panel5 = UIPanel; panelManager/Panel5.index = 5; panelManager/Panel5.active = false; "
				+ "panelManager/Panel5/OnClickMatchStart = UIButton>OnClickMatchStart",
			"NightRepresentationGameScene: panelManager/Panel5 = UIPanel; panelManager/Panel5.index = 5; panelManager/Panel5.active = false; "
				+ "panelManager/Panel5/OnClickMatchStart = UIButton>OnClickMatchStart",
			"RepresentationGameScene: /FD_FriendDataManager = FD_FriendDataManager; "
				+ "TabButtons[0] = LabelButton>OnClickTab1; TabButtons[1] = LabelButton>OnClickTab2; TabButtons[2] = LabelButton>OnClickTab3",
			"NightRepresentationGameScene: /FD_FriendDataManager = FD_FriendDataManager; ListGame = ScrollList>OnClickMatchPanel",	// a past cup's ranking, its invitations
			"CupGameStatePanel: buttonPrefab.methodToInvoke = \"OnClickButton\"",	// the phase's button opens its ranking
			"RepresentationFriendSelectScene: /FD_FriendDataManager = FD_FriendDataManager; FriendSelectDeciButton = LabelButton>onClickPlayerDeci; "
				+ "RentalDeciButton = LabelButton>onClickPlayerDeci; DispatchDeciButton = LabelButton>onClickDisPatchPlayerDeci",
		};

		static Dictionary<string, string[]> s_ops;
		static Dictionary<string, string[]> Ops
		{
			get
			{
				return s_ops ?? (s_ops = s_table.Select(l => l.Split(new[] { ':' }, 2)).GroupBy(p => p[0].Trim())
					.ToDictionary(g => g.Key, g => g.SelectMany(p => p[1].Split(';')).Select(o => o.Trim()).Where(o => o.Length > 0).ToArray()));
			}
		}

		/// <summary>Adds what the scene or prefab held to the placeholder script c (filled to depth, prefabs deep): the
		/// objects and settings first, then the new scripts' own fields are filled as a placeholder's are.</summary>
		internal static void Add(Component c, int depth, int prefabs, string path = null)
		{
			var made = new List<Component>();
			var keys = new List<string>();	// the prefab's path, else the script's name and its bases'
			if (path != null) keys.Add(path);
			else for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) keys.Add(t.Name);
			foreach (string key in keys)
				if (Ops.TryGetValue(key, out string[] ops))
					foreach (string op in ops) Apply(c, op, depth, prefabs, made);
			foreach (Component m in made) Engine.FillPlaceholders(m, depth + 1, c, prefabs);
			foreach (GameObject root in made.Select(m => m.gameObject.transform.root.gameObject).Distinct())
				if (root != c.transform.root.gameObject && !root.m_isAsset) Engine.WakeTree(root);	// an object of the scene itself
		}

		static void Apply(Component owner, string op, int depth, int prefabs, List<Component> made)
		{
			int i = op.IndexOf("^=", StringComparison.Ordinal);
			if (i > 0)
			{
				foreach (GameObject go in Resolve(owner, op.Substring(0, i).Trim(), false))
				{
					GameObject holder = Make(go.transform.parent.gameObject, go.name + op.Substring(i + 2).Trim());
					go.transform.SetParent(holder.transform, false);
				}
				return;
			}
			i = op.IndexOf("+=", StringComparison.Ordinal);
			if (i > 0)
			{
				foreach (GameObject list in Resolve(owner, op.Substring(0, i).Trim(), false))
					foreach (string item in Split(op.Substring(i + 2)))
					{
						GameObject go = Make(list, item);
						Engine.AddComponent(go, typeof(UIListItem), false);
						((UIScrollList)list.GetComponent(typeof(UIScrollList))).AddItem(go);
					}
				return;
			}
			i = op.IndexOf('=');
			string lhs = op.Substring(0, i).Trim(), rhs = op.Substring(i + 1).Trim();
			int dot = lhs.LastIndexOf('.');
			if (dot > lhs.LastIndexOf('/'))
			{
				List<GameObject> gos = Resolve(owner, lhs.Substring(0, dot), true);
				string[] each = gos.Count < 2 || rhs.StartsWith("(") || rhs.StartsWith("<") ? new[] { rhs } : Split(rhs).ToArray();
				for (int n = 0; n < gos.Count; n++) Set(owner, gos[n], lhs.Substring(dot + 1), each[Math.Min(n, each.Length - 1)], depth, prefabs);
				return;
			}
			foreach (GameObject go in Resolve(owner, lhs, true))
				foreach (string spec in Split(rhs))
				{
					string[] parts = spec.Split('>');
					Type type = TypeNamed(parts[0]);
					Component c = go.FindComponent(type);
					if (c == null) made.Add(c = Engine.AddComponent(go, type, false));
					if (parts.Length < 2) continue;
					c.GetType().GetFields().First(SceneWiring.IsMethodName).SetValue(c, parts[1]);
					c.GetType().GetField("scriptWithMethodToInvoke").SetValue(c, Above(go, owner, b => HasMethod(b.GetType(), parts[1])));
				}
		}

		/// <summary>The objects at path from the owner's object (made where missing, if asked).</summary>
		static List<GameObject> Resolve(Component owner, string path, bool make)
		{
			var at = new List<GameObject> { owner.gameObject };
			if (path.StartsWith("/"))
			{
				string name = path.Substring(1).Split('/')[0];
				path = path.Substring(1 + name.Length).TrimStart('/');
				GameObject root = Engine.LiveObjects().FirstOrDefault(o => o.transform.m_parent == null && o.name == name);
				if (root == null && (!make || owner.gameObject.m_isAsset)) return new List<GameObject>();
				at = new List<GameObject> { root ?? new GameObject(name, false) { m_placeholder = true } };
			}
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var next = new List<GameObject>();
				foreach (GameObject go in at)
				{
					if (part == "*")
					{
						var list = (UIScrollList)go.FindComponent(typeof(UIScrollList));
						next.AddRange(list != null ? Enumerable.Range(0, list.Count).Select(n => list.GetItem(n).gameObject) : go.transform.m_children.Select(t => t.gameObject));
						continue;
					}
					List<GameObject> found = FieldObjects(go, part, owner);
					GameObject child = go.transform.m_children.Select(t => t.gameObject).FirstOrDefault(g => g.name == part);
					if (found.Count == 0 && (child != null || make)) found.Add(child ?? Make(go, part));
					next.AddRange(found);
				}
				at = next;
			}
			return at;
		}
		static GameObject Make(GameObject parent, string name)
		{
			var go = new GameObject(name, parent.m_isAsset) { m_placeholder = true };
			go.transform.SetParent(parent.transform, false);
			return go;
		}
		// the objects a script of go refers to by the field of that name (each of an array), the owner's first
		static List<GameObject> FieldObjects(GameObject go, string name, Component owner)
		{
			foreach (Component c in go.m_components.OrderBy(c => c != owner))
			{
				object v = Field(c.GetType(), name)?.GetValue(c);
				var found = (v as Array ?? new[] { v }).OfType<Object>().Where(o => !Object.IsNull(o))
					.Select(o => o as GameObject ?? (o as Component)?.gameObject).Where(g => g != null).ToList();
				if (found.Count > 0) return found;
			}
			return new List<GameObject>();
		}

		static void Set(Component owner, GameObject go, string member, string value, int depth, int prefabs)
		{
			foreach (object target in go.m_components.Cast<object>().Prepend(go))
			{
				FieldInfo f = target is Component c ? Field(c.GetType(), member) : null;
				PropertyInfo p = f == null ? target.GetType().GetProperty(member) : null;
				Type type = f?.FieldType ?? p?.PropertyType;
				if (type == null || p != null && !p.CanWrite) continue;
				object v = Value(owner, go, target, member, type, value, depth, prefabs);
				// the blanks made for the field (or its entries) go: the scene's objects stand there
				foreach (Object old in (f?.GetValue(target) as Array ?? new[] { f?.GetValue(target) }).OfType<Object>())
					if (!Object.IsNull(old) && (old as GameObject ?? (old as Component)?.gameObject) is GameObject blank && blank.m_placeholder
						&& (blank.name == member || blank.name.StartsWith(member + "[")) && blank.transform.parent == go.transform) Engine.DestroyNow(blank);
				if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
				return;
			}
			throw new MissingMemberException(go.name, member);
		}
		static object Value(Component owner, GameObject go, object target, string member, Type type, string value, int depth, int prefabs)
		{
			if (type == typeof(string[])) return Split(value).Select(t => t.Trim('"')).ToArray();
			if (value.StartsWith("\"")) return value.Trim('"');
			if (value == "true" || value == "false") return value == "true";
			if (value == "null") return null;
			if (value.StartsWith("<"))
				return new LayerMask { value = value.Trim('<', '>').Split(',').Sum(l => 1 << LayerMask.NameToLayer(l.Trim())) };
			if (value.StartsWith("("))
			{
				float[] v = value.Trim('(', ')').Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
			}
			if (value.StartsWith("["))
			{
				var array = Array.CreateInstance(type.GetElementType(), int.Parse(value.Trim('[', ']')));
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Engine.Placeholder(go, member + "[" + i + "]", type.GetElementType(), (Component)target, depth + 1, prefabs)
						?? Engine.SerializedValue(type.GetElementType()), i);
				return array;
			}
			if (type.IsEnum) return Enum.Parse(type, value);
			if (char.IsDigit(value[0]) || value[0] == '-') return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			GameObject at = Resolve(owner, value, false).FirstOrDefault();
			Component script = at == null ? Above(owner.gameObject, owner, b => b.GetType().Name == value) : null;
			if (script != null) return script;
			if (type == typeof(GameObject)) return at;
			if (type == typeof(Transform)) return at.transform;
			return at.GetComponent(type);
		}

		// the script on go, above it, or the owner, that the test holds for
		static MonoBehaviour Above(GameObject go, Component owner, Func<MonoBehaviour, bool> test)
		{
			for (Transform t = go.transform; t != null; t = t.m_parent)
				foreach (MonoBehaviour b in t.m_gameObject.m_components.OfType<MonoBehaviour>())
					if (test(b)) return b;
			return owner as MonoBehaviour;
		}
		static bool HasMethod(Type type, string name)
		{
			return type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Any(m => m.Name == name && m.GetParameters().Length == 0);
		}
		static FieldInfo Field(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}
		static Type TypeNamed(string name)
		{
			return Engine.FindType(name, typeof(Component)) ?? Engine.FindType("UnityEngine." + name, typeof(Component))
				?? throw new TypeLoadException("scene content: no script " + name);
		}
		static IEnumerable<string> Split(string list) { return list.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0); }
	}
}
