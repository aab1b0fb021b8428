// Stand-in for namespaces of the game that the plug-in imports but calls nothing from: one empty class each, so that
// the usings compile.
namespace GameData.Domains.World { public static class Placeholder { } }
namespace GameData.Domains.Map { public static class Placeholder { } }
namespace GameData.Domains.Taiwu { public static class Placeholder { } }
namespace GameData.UtilityDataTypes { public static class Placeholder { } }
namespace GameData.Utilities { public static class Placeholder { } }
namespace GameData.Domains.Item.Display { public static class Placeholder { } }
namespace GameData.Domains.TaiwuEvent.DisplayEvent { public static class Placeholder { } }
namespace GameData.ArchiveData { public static class Placeholder { } }
namespace GameData.Domains.Character.AvatarSystem { public static class Placeholder { } }
namespace GameData.GameDataBridge { public static class Placeholder { } }
namespace GameData.Domains.CombatSkill { public static class Placeholder { } }
namespace FrameWork.ModSystem { public static class Placeholder { } }
