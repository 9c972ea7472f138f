// Namespaces that game files import with `using` but from which they take no type (their types are global).
// Declared empty here so the `using` lines stand as written.
namespace Coaching.UI { }
namespace Constant { }
namespace DataContext { }
namespace DataController { }
namespace DataTable { }
namespace GachaListScene.GachaItem { }
namespace GachaListScene.PlayerItem { }
namespace GameDB { }
namespace GameDataEnums { }
namespace Master { }
namespace Save { }
namespace Text { }
namespace System.Collections.Generic.Extension { }
namespace TutorialUtil { }
