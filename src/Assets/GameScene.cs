/// <summary>
/// ゲームのシーン. [Label] は Unity のシーン名.
/// 19 未満はメニューバーの項目で、値がメニューの並び順（GameMenuBar が (int) でリストの位置に使う）.
/// </summary>
public enum GameScene
{
	// メニューバー
	[Label("Top")]						Top = 0,
	/// <summary>
	/// Members after Top count up by one, so inserting or reordering a menu entry shifts the number
	/// of every later scene.
	/// </summary>
	[Label("Team")]						Team,
	[Label("PlayerList")]				PlayerList,
	[Label("Training")]					Training,				// 3: 個人トレーニング中もここを選択表示
	[Label("League")]					League,
	[Label("FriendMatchList")]			FriendMatchList,
	[Label("Tutorial2")]				Tutorial2,
	[Label("LegendMissionScene")]		LegendMission,
	/// <summary>
	/// Cup and RepresentationGame share one Unity scene label, as do NightCup and
	/// NightRepresentationGame, and LegendMission and Legend.
	/// </summary>
	[Label("RepresentationGame")]		Cup,
	[Label("NightRepresentationGame")]	NightCup,
	[Label("Barcode")]					Barcode,
	[Label("Gacha")]					Gachapon,
	[Label("Shop")]						Shop,
	[Label("Item")]						Inventory,
	[Label("Friend")]					Friends,
	[Label("InBox")]					InBox,
	[Label("Trade")]					Trade,
	[Label("Stats")]					Stats,
	[Label("Option")]					Config,					// 18

	// メニューバー以外
	[Label("SelfTraining")]				SelfTraining = 19,
	[Label("RepresentationGame")]		RepresentationGame,
	[Label("RepresentationFriendSelect")]	RepresentationFriendSelect,
	[Label("NightRepresentationGame")]	NightRepresentationGame,
	[Label("LegendMissionScene")]		Legend,
	[Label("LegendMissionFriendSelect")]	LegendFriendSelect,
	[Label("SkillSlotCamera")]		LegendSkillSlot,
	[Label("ItemGachaControl")]			ItemGacha,

	/// <summary>
	/// Kind has no Label and takes the next value, 27, which is the number of scene values before
	/// it.
	/// </summary>
	Kind,								// 種類数（シーン無し）
}
