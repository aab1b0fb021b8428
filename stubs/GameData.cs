// Stand-in for the game's data (namespaces GameData and Config): item keys and types, the item tables and their
// helper, relations, health and names, with only the members that the plug-in calls. The tables' rows are the game's
// data: the caller adds them.
using System;
using System.Collections.Generic;
using Config;

namespace GameData.Domains.Item
{
    public struct ItemKey
    {
        public sbyte ItemType;
        public short TemplateId;

        public ItemKey(sbyte itemType, short templateId)
        {
            ItemType = itemType;
            TemplateId = templateId;
        }
    }

    public static class ItemType
    {
        public const sbyte Weapon = 0;
        public const sbyte Armor = 1;
        public const sbyte Accessory = 2;
        public const sbyte Clothing = 3;
        public const sbyte Carrier = 4;
        public const sbyte Material = 5;
        public const sbyte CraftTool = 6;
        public const sbyte Food = 7;
        public const sbyte Medicine = 8;
        public const sbyte TeaWine = 9;
        public const sbyte SkillBook = 10;
        public const sbyte Cricket = 11;
        public const sbyte Misc = 12;
    }

    public static class ItemTemplateHelper
    {
        // Indexed by item type.
        static readonly ItemTable[] tables_ =
        {
            Weapon.Instance, Armor.Instance, Accessory.Instance, Clothing.Instance, Carrier.Instance,
            Config.Material.Instance, CraftTool.Instance, Food.Instance, Medicine.Instance, TeaWine.Instance,
            SkillBook.Instance, Cricket.Instance, Misc.Instance,
        };

        public static string GetName(sbyte itemType, short templateId)
        {
            return tables_[itemType][templateId].Name;
        }

        public static short GetItemSubType(sbyte itemType, short templateId)
        {
            return tables_[itemType][templateId].ItemSubType;
        }
    }
}

namespace Config
{
    public class ItemConfigItem
    {
        public string Name;
        public short ItemSubType;
        public sbyte ResourceType;
        public bool Transferable;
    }

    public class MaterialItem : ItemConfigItem
    {
        public sbyte RequiredLifeSkillType;
        public short RefiningEffect;
    }

    /// <summary>
    /// One table of items, by template id.
    /// </summary>
    public class ItemTable
    {
        readonly Dictionary<short, ItemConfigItem> rows_ = new Dictionary<short, ItemConfigItem>();

        public ItemConfigItem this[short templateId]
        {
            get { return rows_[templateId]; }
        }

        public void Add(short templateId, ItemConfigItem row)
        {
            rows_[templateId] = row;
        }
    }

    public class Weapon : ItemTable { public static readonly Weapon Instance = new Weapon(); }
    public class Armor : ItemTable { public static readonly Armor Instance = new Armor(); }
    public class Accessory : ItemTable { public static readonly Accessory Instance = new Accessory(); }
    public class Clothing : ItemTable { public static readonly Clothing Instance = new Clothing(); }
    public class Carrier : ItemTable { public static readonly Carrier Instance = new Carrier(); }
    public class CraftTool : ItemTable { public static readonly CraftTool Instance = new CraftTool(); }
    public class Food : ItemTable { public static readonly Food Instance = new Food(); }
    public class Medicine : ItemTable { public static readonly Medicine Instance = new Medicine(); }
    public class TeaWine : ItemTable { public static readonly TeaWine Instance = new TeaWine(); }
    public class SkillBook : ItemTable { public static readonly SkillBook Instance = new SkillBook(); }
    public class Cricket : ItemTable { public static readonly Cricket Instance = new Cricket(); }
    public class Misc : ItemTable { public static readonly Misc Instance = new Misc(); }

    public class Material : ItemTable
    {
        public static readonly Material Instance = new Material();

        public new MaterialItem this[short templateId]
        {
            get { return (MaterialItem)base[templateId]; }
        }
    }
}

namespace GameData.Domains.Character
{
    public static class Relation
    {
        public static class FavorabilityType
        {
            // Favorability runs from -30000 to 30000: each 5000 away from zero is one level, -6 to 6.
            public static sbyte GetFavorabilityType(short favorability)
            {
                return (sbyte)Math.Max(-6, Math.Min(6, favorability / 5000));
            }
        }
    }

    public static class CommonUtils
    {
        // Dying, weak, unwell, healthy.
        public static readonly sbyte[] CharacterHealthLevelIds = { 0, 1, 2, 3 };

        // Health is counted in months of life left.
        public static int Health2Age(short health)
        {
            return health / 12;
        }
    }
}

namespace GameData.Domains.Character.Display
{
    public struct NameRelatedData
    {
        public string Surname;
        public string GivenName;
    }

    public static class NameCenter
    {
        // (surname, given name)
        public static (string, string) GetName(ref NameRelatedData data, bool isTaiwu, bool getRealName)
        {
            return (data.Surname, data.GivenName);
        }
    }
}
