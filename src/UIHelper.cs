/*
 * Works out which life-skill keys an item belongs to, builds Unity UI objects, and formats
 * rich-text strings and labels for display. The three static lifeSkillTo... tables are turned into
 * reverse lookups (by item type and resource type, by subtype, by template id) the first time
 * GetShopForItem runs. Later calls only read those lookups. Name lookups and string helpers index
 * shared arrays and dictionaries in BaseResource and the config singletons, so callers must pass
 * indices inside those ranges. The UI builders create GameObjects, wire up their components and
 * hand them back to the caller.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using TMPro;

using Config;

using GameData.Domains.Item;
using GameData.Domains.Character;
using GameData.Domains.Character.AvatarSystem;
using GameData.Domains.Character.Display;

using FrameWork.ModSystem;
using UnityEngine.SceneManagement;

namespace CaldaNia
{
    /// <summary>
    /// UI助手类，请改成静态！助手类不支持用这个实例来控制UI！
    /// </summary>
    [RequireComponent(typeof(PointerTrigger))]
    internal class UIHelper
    {
        // 新添加类型，注意同时修改对应脚本MerchantPage和MerchantBag
        public enum ShopBussType
        {
            /// <summary>
            /// Values run from 0 upward without gaps, so each one indexes ShopBussTypeStr directly.
            /// For example, (int)ShopBussType.Count is 9, and ShopBussTypeStr[9] is "None".
            /// </summary>
            Collect = 0,
            EarnMoeny,
            EarnPrestige,
            Recruite,
            Sell,
            FixBox,
            Other,
            ExMoney,
            ExPrestige,
            Count
        }
        /// <summary>
        /// Labels are in the same order as ShopBussType, so the element at each enum value's index
        /// is that value's label.
        /// </summary>
        public static string[] ShopBussTypeStr = new string[]
        {
            "开采", "银钱", "威望", "招募", "售卖" ,"修书", "其他", "换银钱", "换威望","None"
        };

        /// <summary>
        /// Count is the only member, so its value is 0, matching the empty BuildingTypeStr.
        /// </summary>
        public enum BuildingType
        {

            Count
        }
        public static string[] BuildingTypeStr = new string[]
        {
        };

        /// <summary>
        /// Indexed by the digit itself, from 0 to 10; for example, UpperNum[3] is "三".
        /// </summary>
        public static string[] UpperNum = new string[]
        {
            "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十"
        };

        /// <summary>
        /// Reverse of lifeSkillToSubType_, filled by InitSearchTool: maps an item subtype to the
        /// life-skill key that lists it.
        /// </summary>
        private static Dictionary<int, int> subType2Dest_ = new Dictionary<int, int>();
        /// <summary>
        /// Reverse of lifeSkillToTemplate_, keyed only by template id, so any item type with a
        /// matching TemplateId gets the same result.
        /// </summary>
        private static Dictionary<int, int> templateId2Dest_ = new Dictionary<int, int>();
        /// <summary>
        /// Reverse of lifeSkillToSoldItemType_: outer key is the item type (vec.x), inner key is
        /// the resource type (vec.y), value is the life-skill key. An inner key of -1 matches every
        /// resource type of that item type.
        /// </summary>
        private static Dictionary<int, Dictionary<int, int>> quickFindItemDst_ = new Dictionary<int, Dictionary<int, int>>();
        /// <summary>
        /// Each vector packs an item type in x and a resource type in y; a y of default is 0. Every
        /// (x, y) pair must be unique across all entries, because InitSearchTool adds them with
        /// Dictionary.Add, which throws on a duplicate.
        /// </summary>
        private static Dictionary<int, List<Vector3Int>> lifeSkillToSoldItemType_ = new Dictionary<int, List<Vector3Int>>()
        {
            {5,new List<Vector3Int>(){new Vector3Int(9,default,-1) } },//玉料
            {6,new List<Vector3Int>(){new Vector3Int(0,2,default),new Vector3Int(1, 2, default), new Vector3Int(2, 2, default), new Vector3Int(3, 2, default), new Vector3Int(4, 2, default), new Vector3Int(5, 6, default) } },//制作工具
            {7,new List<Vector3Int>(){new Vector3Int(0,1,default), new Vector3Int(1, 1, default), new Vector3Int(2, 1, default), new Vector3Int(3, 1, default), new Vector3Int(4, 1, default), new Vector3Int(5, 7, default) } },//烹饪
            {8,new List<Vector3Int>(){new Vector3Int(5,8,1) } },//草药
            {9,new List<Vector3Int>(){new Vector3Int(5,9,1) } },//毒药
            {10,new List<Vector3Int>(){new Vector3Int(0,4,default), new Vector3Int(1, 4, default), new Vector3Int(2, 4, default), new Vector3Int(3, 4, default), new Vector3Int(4, 4, default), new Vector3Int(5, 10, default) } },//纺织
            {11,new List<Vector3Int>(){new Vector3Int(0, 3, default), new Vector3Int(1, 3, default), new Vector3Int(2, 3, default), new Vector3Int(3, 3, default),new Vector3Int(4, 3, default),new Vector3Int(5, 11, default) } },//雕刻
            {14,new List<Vector3Int>(){new Vector3Int(7,default,-1),new Vector3Int(5, 14,1 )} },//粮食

            {15,new List<Vector3Int>(){ new Vector3Int(6,-1,-1), new Vector3Int(10,-1,-1),new Vector3Int(11,-1,-1)  } },
        };
        /// <summary>
        /// Subtype ids here must be unique across all keys, for the same Dictionary.Add reason as
        /// above.
        /// </summary>
        private static Dictionary<int, List<int>> lifeSkillToSubType_ = new Dictionary<int, List<int>>()
        {
            { 8,new List<int>(){ 800}},//草药
            { 9,new List<int>(){ 801}},//毒药
            { 10,new List<int>(){ 1206}},//杂货青囊宝书
            { 15,new List<int>(){ 1201,1203,1204}},//武器50品，古琴，古琴乐谱
        };
        /// <summary>
        /// Template ids listed here match regardless of item type.
        /// </summary>
        private static Dictionary<int, List<int>> lifeSkillToTemplate_ = new Dictionary<int, List<int>>()
        {
            {//赛蛐蛐
             15,new List<int>{ 9 ,91} },
        };
        /// <summary>
        /// Returns every life-skill key the item matches. Because the result is a set, a key found
        /// by more than one rule appears once. An item that fails IsItemValidForSell, or matches
        /// nothing, gives an empty set.
        /// </summary>
        public static HashSet<int> GetShopForItem(ItemKey item)
        {
            HashSet<int> res = new HashSet<int>();
            // Must run before any lookup below. It does nothing once the tables are filled.
            InitSearchTool();

            MyTools.Log(string.Format("name:{0},itemType:{1},templatId:{2}", ItemTemplateHelper.GetName(item.ItemType, item.TemplateId), item.ItemType, item.TemplateId));


            if (!IsItemValidForSell(item))
            {
                MyTools.Log(ItemTemplateHelper.GetName(item.ItemType, item.TemplateId) + " not valid " + item.ItemType.ToString());
                return res;
            }
            // The subtype and template-id matches are added before the item-type check, so they
            // hold even for item types that have no entry in quickFindItemDst_.
            var subType = ItemTemplateHelper.GetItemSubType(item.ItemType, item.TemplateId);
            if (subType2Dest_.ContainsKey(subType))
            {
                MyTools.Log("subtype found");
                res.Add(subType2Dest_[subType]);
            }

            if (templateId2Dest_.ContainsKey(item.TemplateId))
            {
                MyTools.Log("TemplateId found");
                res.Add(templateId2Dest_[item.TemplateId]);
            }

            // Returning here also keeps GetResourceType, which throws for unknown types, from
            // being called for item types that are not listed.
            if (!quickFindItemDst_.ContainsKey(item.ItemType))
            {
                MyTools.Log(ItemTemplateHelper.GetName(item.ItemType, item.TemplateId) + " no ItemType " + item.ItemType.ToString());
                return res;
            }

            int resType = GetResourceType(item);
            // The -1 wildcard wins over any exact resource match. For example, an item whose
            // ItemType value is 6 always gets key 15, whatever its resource type.
            if (quickFindItemDst_[item.ItemType].ContainsKey(-1))
            {
                MyTools.Log("-1 found");
                res.Add(quickFindItemDst_[item.ItemType][-1]);
                return res;
            }
            // No exact resource match means no item-type result; any subtype or template matches
            // already in res are still returned.
            if (!quickFindItemDst_[item.ItemType].ContainsKey(resType))
            {
                MyTools.Log(ItemTemplateHelper.GetName(item.ItemType, item.TemplateId) + " ItemType " + item.ItemType.ToString());

                MyTools.Log("no resType " + resType.ToString());
                return res;
            }
            MyTools.Log("quickFindItemDst_ found");
            res.Add(quickFindItemDst_[item.ItemType][resType]);
            return res;
        }

        /// <summary>
        /// Each reverse table is built only while it is empty, so repeated calls are cheap. If a
        /// build throws partway through, that table keeps the entries added so far.
        /// </summary>
        private static void InitSearchTool()
        {
            if (quickFindItemDst_.Count == 0)
            {

                foreach (var pair in lifeSkillToSoldItemType_)
                {
                    foreach (var vec in pair.Value)
                    {
                        if (!quickFindItemDst_.ContainsKey(vec.x))
                        {
                            quickFindItemDst_.Add(vec.x, new Dictionary<int, int>());
                        }
                        // For example, the vector (5, 8, 1) under key 8 becomes
                        // quickFindItemDst_[5][8] = 8.
                        quickFindItemDst_[vec.x].Add(vec.y, pair.Key);
                    }
                }
            }
            if (subType2Dest_.Count == 0)
            {

                foreach (var pair in lifeSkillToSubType_)
                {
                    foreach (var vec in pair.Value)
                    {
                        // For example, subtype 1203 maps to key 15.
                        subType2Dest_.Add(vec, pair.Key);
                    }
                }
            }

            if (templateId2Dest_.Count == 0)
            {
                foreach (var pair in lifeSkillToTemplate_)
                {
                    foreach (var vec in pair.Value)
                    {
                        templateId2Dest_.Add(vec, pair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the per-type config row for the item's template and returns the field used as the
        /// inner key of quickFindItemDst_. The template id must exist in that config table.
        /// </summary>
        private static int GetResourceType(ItemKey item)
        {
            switch (item.ItemType)
            {
                case ItemType.Weapon: return Config.Weapon.Instance[item.TemplateId].ResourceType;
                case ItemType.Armor: return Config.Armor.Instance[item.TemplateId].ResourceType;
                case ItemType.Accessory: return Config.Accessory.Instance[item.TemplateId].ResourceType;
                case ItemType.Clothing: return Config.Clothing.Instance[item.TemplateId].ResourceType;
                case ItemType.Carrier: return Config.Carrier.Instance[item.TemplateId].ResourceType;
                // Materials are keyed by their required life-skill type instead of a resource
                // type.
                case ItemType.Material: return Config.Material.Instance[item.TemplateId].RequiredLifeSkillType;
                case ItemType.CraftTool: return Config.CraftTool.Instance[item.TemplateId].ResourceType;
                case ItemType.Food: return Config.Food.Instance[item.TemplateId].ResourceType;
                case ItemType.Medicine: return Config.Medicine.Instance[item.TemplateId].ResourceType;
                case ItemType.TeaWine: return Config.TeaWine.Instance[item.TemplateId].ResourceType;
                case ItemType.SkillBook: return Config.SkillBook.Instance[item.TemplateId].ResourceType;
                case ItemType.Cricket: return Config.Cricket.Instance[item.TemplateId].ResourceType;
                case ItemType.Misc: return Config.Misc.Instance[item.TemplateId].ResourceType;
                default: throw new Exception("error itemType");
            }
        }
        /// <summary>
        /// Decides whether an item may be matched at all. Weapons, armor, carriers and clothing
        /// depend on their Transferable flag, and every other type passes except the material cases
        /// below.
        /// </summary>
        private static bool IsItemValidForSell(ItemKey item)
        {
            switch (item.ItemType)
            {
                case ItemType.Material://ignore yu liao
                    {
                        var reqType = Config.Material.Instance[item.TemplateId].RequiredLifeSkillType;
                        // Materials needing life-skill type 6, 7, 10 or 11 are judged by
                        // Transferable; all other materials pass only when RefiningEffect is -1.
                        switch (reqType)
                        {
                            case 6:
                            case 7:
                            case 10:
                            case 11:
                                return Config.Material.Instance[item.TemplateId].Transferable;
                        }
                        return Config.Material.Instance[item.TemplateId].RefiningEffect == -1;
                    }
                case ItemType.Weapon: return Config.Weapon.Instance[item.TemplateId].Transferable;
                case ItemType.Armor: return Config.Armor.Instance[item.TemplateId].Transferable;
                case ItemType.Carrier: return Config.Carrier.Instance[item.TemplateId].Transferable;
                case ItemType.Clothing: return Config.Clothing.Instance[item.TemplateId].Transferable;
                // Types not listed, such as food or skill books, always pass.
                default: return true;
            }
        }


        /// <summary>
        /// Returns a category number that lines up with the labels in the names field: 1 food (and
        /// tea/wine), 2 medicine, 3 equipment, 4 book, 5 tool, 6 material, 7 other. Any other item
        /// type throws.
        /// </summary>
        public static int GetItemSortType(ItemKey item)
        {
            switch (item.ItemType)
            {
                case ItemType.Weapon: return 3;
                case ItemType.Armor: return 3;
                case ItemType.Carrier: return 3;
                case ItemType.Clothing: return 3;
                case ItemType.Accessory: return 3;
                case ItemType.Material: return 6;
                case ItemType.CraftTool: return 5;
                case ItemType.Food: return 1;
                case ItemType.Medicine: return 2;
                case ItemType.TeaWine: return 1;
                case ItemType.SkillBook: return 4;
                case ItemType.Cricket: return 7;
                case ItemType.Misc: return 7;
                default: throw new Exception("error itemType");
            }
        }

        #region 建筑和生活技能名称获取相关

        /// <summary>
        /// Expects buildingNames_ keys to run from 0 to Count - 1. Out-of-range keys return an
        /// error text instead of throwing, so the text can end up on screen.
        /// </summary>
        public static string GetBuildingName(int key)
        {
            if (key < 0)
            {
                return string.Format("error key-{0} invalid: less than zero", key);
            }

            // For example, with 5 names and key 7 the result is "erro key-7 invalid: larger than
            // dic size 0-4".
            if (key > BaseResource.buildingNames_.Count - 1)
            {
                return string.Format("erro key-{0} invalid: larger than dic size 0-{1}", key, BaseResource.buildingNames_.Count - 1);
            }
            string name;
            // A key inside the range but missing from the dictionary gives an empty string.
            if (!BaseResource.buildingNames_.TryGetValue(key, out name))
            {
                return string.Empty;
            }
            return name;
        }

        /// <summary>
        /// Same range checks and error texts as GetBuildingName, but reading lifeSkillNames_.
        /// </summary>
        public static string GetLifeSkillName(int key)
        {
            if (key < 0)
            {
                return string.Format("error key-{0} invalid: less than zero", key);
            }

            if (key > BaseResource.lifeSkillNames_.Count - 1)
            {
                return string.Format("erro key-{0} invalid: larger than dic size 0-{1}", key, BaseResource.lifeSkillNames_.Count - 1);
            }
            string name;
            if (!BaseResource.lifeSkillNames_.TryGetValue(key, out name))
            {
                return string.Empty;
            }
            return name;
        }

        //==============================================================================
        //  CreateUIObject  Create Empty RectTransform GameObject! Mind Parent!
        //
        //==============================================================================
        public static GameObject CreateUIObject(string name, GameObject parent)
        {
            // Adds a RectTransform so the object can be laid out as a UI element.
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();

            if (parent != null)
            {
                // Passing false keeps the object's local position, rotation and scale relative to
                // the new parent instead of its world placement. A null parent leaves the object
                // at the scene root on its default layer.
                go.transform.SetParent(parent.transform, false);
                SetLayerRecursively(go, parent.layer);
            }
            return go;
        }

        // set layer recursively
        //==============================================================================
        //  SetLayerRecursively  To make sure UIMask can take effect, see culling mask!
        //
        //==============================================================================
        private static void SetLayerRecursively(GameObject go, int layer)
        {
            // Depth-first: the object, then each child in order, and each child's subtree.
            go.layer = layer;
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                SetLayerRecursively(t.GetChild(i).gameObject, layer);
            }
        }

        /// <summary>
        /// Only positive keys are looked up as life-skill names; 0 and negative keys all give "资源".
        /// </summary>
        public static string GetBuildingTypeName(int key)
        {
            if (key > 0)
            {
                return GetLifeSkillName(key);
            }
            return "资源";
        }

        #endregion
        #region UI构造相关
        //父节点
        //—————Canvas 把panel视作成为UI树的根节点
        //———————UI 框架

        //==============================================================================
        //  CreateObjWithCanvas  Canvas will be added automatically!
        //
        //==============================================================================

        public static GameObject CreateObjWithCanvas(string name, GameObject parent)
        {

            // parent must not be null, because its transform is read next.
            GameObject go = new GameObject(name);
            // Created inactive so the caller can build the UI under it before showing it.
            go.SetActive(false);
            go.transform.parent = parent.transform;

            // Marks the object to be kept when scenes change.
            UnityEngine.Object.DontDestroyOnLoad(go);
            Canvas canvas = go.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            CanvasScaler cs = go.AddComponent<CanvasScaler>();
            // The canvas scales from a 1920x1080 reference, so positions and sizes given to child
            // UI are in that reference space.
            cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            cs.referenceResolution = new Vector2(1920, 1080);
            cs.referencePixelsPerUnit = 100;
            cs.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            go.AddComponent<GraphicRaycaster>();

            return go;
        }

        /// <summary>
        /// Creates a popup from the "PopupWindowBase" prefab, sized and placed by x, y, width and
        /// height (default 1350x786). Confirm and Cancel both hide the popup after running the
        /// caller's callback. The Log calls mark progress through the steps.
        /// </summary>
        public static GameObject CreatePopupWindow(Transform parent, string title, Action onConfirm, Action onCancel = null, bool hasMask = false, int x = 0, int y = 0, int width = 1350, int height = 786)
        {
            MyTools.Log("00");
            // With a mask, the window goes under a new "UIMask" element, and closing hides the
            // whole mask, which takes the window with it.
            if (hasMask)
            {
                GameObject mask = GameObjectCreationUtils.InstantiateUIElement(parent, "UIMask");
                parent = mask.transform;
            }

            MyTools.Log("01");
            GameObject go = GameObjectCreationUtils.InstantiateUIElement(parent, "PopupWindowBase");
            var rt = go.GetComponent<RectTransform>();

            GameObjectCreationUtils.SetRectTransInfo(rt, parent, x, y, width, height);
            var popWindow = go.GetComponent<PopupWindow>();
            popWindow.SetTitle(title);

            MyTools.Log("02");
            // Plain assignment replaces any handler already set by the prefab, then the hide
            // handler is appended, so the caller's callback runs first. A null onConfirm leaves
            // only the hide handler.
            popWindow.OnConfirmClick = onConfirm;
            popWindow.OnConfirmClick += () =>
            {
                if (hasMask)
                {
                    parent.gameObject.SetActive(false);
                }
                else
                {
                    go.SetActive(false);
                }
            };
            MyTools.Log("03");
            // Same pattern as confirm: the caller's cancel callback, if any, runs before the popup
            // hides.
            popWindow.OnCancelClick = onCancel;
            popWindow.OnCancelClick += () =>
            {
                if (hasMask)
                {
                    parent.gameObject.SetActive(false);
                }
                else
                {
                    go.SetActive(false);
                }
            };
            MyTools.Log("04");
            // The cancel button is shown only when a cancel callback is given, though the hide
            // handler is wired either way.
            popWindow.SetCancelBtnShow(onCancel != null);
            return go;
        }

        #endregion

        #region 字符串格式化相关

        /// <summary>
        /// Takes the colour from the two-level table BaseResource.Keys, so Type and index must both
        /// be in range.
        /// </summary>
        public static string GetColoredStr(string str, sbyte Type, sbyte index)
        {
            return str.SetColor(BaseResource.Keys[Type][index]);
        }
        /// <summary>
        /// Pads with the full-width space U+3000, two per missing character. For example, "银钱" with
        /// length 4 gets four full-width spaces. Strings at or over length are returned unchanged,
        /// not cut.
        /// </summary>
        public static string Allign(string str, int length)
        {
            int index = length - str.Length;
            if (index > 0)
            {
                str += new string('　', 2 * index);
            }
            return str;
        }
        /// <summary>
        /// Like Allign, but adds one full-width space per missing character.
        /// </summary>
        public static string AllignNum(string str, int length)
        {
            int index = length - str.Length;
            if (index > 0)
            {
                str += new string('　', 1 * index);
            }
            return str;
        }
        /// <summary>
        /// 颜色字符串 - 传入字符串及对应的等级
        /// </summary>
        /// <param name="str">要渲染颜色的字符串</param>
        /// <param name="level">对应等级</param>
        /// <returns></returns>
        public static string GetColoredStr(string str, int level)
        {
            // Colour comes from GradeColors[level] as an RRGGBBAA hex code, so level must be a
            // valid grade index.
            return string.Format("<color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGBA(Colors.Instance.GradeColors[level]), str);
        }

        /// <summary>
        /// The text comes from BehaviorStr and the colour from BehaviorKeyStr, both indexed by the
        /// same behavior type.
        /// </summary>
        public static string GetBehaviorKeyStr(sbyte BehaviorType)
        {
            return BaseResource.BehaviorStr[BehaviorType].SetColor(BaseResource.BehaviorKeyStr[BehaviorType]);
        }

        /// <summary>
        /// HealthTypeColors is inserted as-is after "color=", so its entries must already be valid
        /// rich-text colour values.
        /// </summary>
        public static string GetHealthStr(sbyte healthType)
        {
            return string.Format("<color={0}>{1}</color>", BaseResource.HealthTypeColors[healthType], BaseResource.HealthStr[healthType]);
        }
        public static string GetHealthStr(string str, sbyte healthType)
        {
            return string.Format("<color={0}>{1}</color>", BaseResource.HealthTypeColors[healthType], str);
        }

        /// <summary>
        /// Text from HappinessStr, coloured by HappinessKeyStr at the same index.
        /// </summary>
        public static string GetHappiString(sbyte happynessType)
        {
            return BaseResource.HappinessStr[happynessType].SetColor(BaseResource.HappinessKeyStr[happynessType]);
        }

        public static sbyte GetFavoLevel(short favo)
        {
            return Relation.FavorabilityType.GetFavorabilityType(favo);
        }
        /// <summary>
        /// Favorability types can be negative, so the +6 offset shifts them into array indices; for
        /// example, type -6 reads index 0.
        /// </summary>
        public static string GetFavoString(sbyte favorabilityType)
        {
            return BaseResource.FavoStr[favorabilityType+6].SetColor(BaseResource.FavoKeyStr[favorabilityType+6]);
        }

        /// <summary>
        /// Converts current and maximum-left health to ages, then places current in quarters of the
        /// maximum. For example, leftAge 40 and healthAge 15 gives level 1, because 15 is not below
        /// 10 but is below 20.
        /// </summary>
        public static sbyte GetHealthLevel(short health, short leftMaxHealth)
        {
            int healthAge = CommonUtils.Health2Age(health);
            int leftAge = CommonUtils.Health2Age(leftMaxHealth);
            // Only negative converted ages throw; 0 is accepted.
            if (healthAge < 0)
            {
                throw new Exception(string.Format("error:health value should larger than 0 while passed value is:{0}!", health));
            }
            // Used when healthAge is at or above three quarters of leftAge: the last index of
            // CharacterHealthLevelIds.
            sbyte res = (sbyte)(CommonUtils.CharacterHealthLevelIds.Length - 1);

            if (healthAge < leftAge * 0.25)
            {
                res = 0;
            }
            else if (healthAge < leftAge * 0.5)
            {
                res = 1;
            }
            else if (healthAge < leftAge * 0.75)
            {
                res = 2;
            }

            return res;
        }

        /// <summary>
        /// Joins the two parts returned by NameCenter.GetName with nothing between them.
        /// </summary>
        public static string GetNameStr(NameRelatedData fullName)
        {
            (var str1, var str2) = NameCenter.GetName(ref fullName, false, true);
            return str1 + str2;
        }

        #endregion

        /// <summary>
        /// Labels for the category numbers returned by GetItemSortType, with 0 meaning all
        /// categories.
        /// </summary>
        private string[] names = new string[]
        {
            "0 all",
            "1 food",
            "2 medicine",
            "3 equipment",

             "4 book",
             "5 tool",
             "6 material",
             "7 other",
        };

        /// <summary>
        /// Count comes last so it equals the number of real sort keys, including None.
        /// </summary>
        public enum SortBy
        {
            None = 0,
            Id,

            Name,
            Type,
            BussType,
            Level,
            Require,
            Eff,

            Age,
            Health,
            Behavior,
            Favo,
            Happiness,

            MusicSkill,
            ChessSkill,
            PoemSkill,
            DrawSkill,
            AstroSkill,

            TasteSkill,
            ForgeSkill,
            WoodSkill,
            MedicalSkill,
            TextileSkill,

            CarveSkill,
            TaoSkill,
            BuddhismSkill,
            CookSkill,
            MoneySkill,

            Count
        }

        /// <summary>
        /// None means no sort direction is chosen.
        /// </summary>
        public enum DataSort
        {
            None = 0,
            Ascending,
            Descending,
        }
        /// <summary>
        /// Starts empty; it holds no life-skill names unless filled elsewhere.
        /// </summary>
        public static string[] LifeSkill = new string[0 ];
    }
}
