/*
 * Checks the UI helpers against game config tables that the tests fill themselves: which shops
 * take an item, sort groups for item types, coloured and aligned texts, health levels, and the
 * creation of UI objects and popup windows. Each test adds items under template ids no other test
 * uses. Shops sorts the ids it gets back, so the order GetShopForItem returns does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaldaNia;
using Config;
using GameData.Domains.Character.Display;
using GameData.Domains.Item;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class UIHelperTests
    {
        static int[] Shops(sbyte itemType, short templateId)
        {
            return UIHelper.GetShopForItem(new ItemKey(itemType, templateId)).OrderBy(shop => shop).ToArray();
        }

        [Fact]
        public void ShopFinderMatchesByResourceTypeSubTypeAndTemplate()
        {
            // Both weapons are transferable and differ only in resource type: 2 finds shop 6,
            // while 5 finds none.
            Weapon.Instance.Add(1, new ItemConfigItem { Name = "sword", ResourceType = 2, Transferable = true });
            Weapon.Instance.Add(2, new ItemConfigItem { Name = "spear", ResourceType = 5, Transferable = true });
            Assert.Equal(new[] { 6 }, Shops(ItemType.Weapon, 1));
            Assert.Empty(Shops(ItemType.Weapon, 2));

            // A -1 row takes the whole item type, whatever its resource type.
            CraftTool.Instance.Add(1, new ItemConfigItem { Name = "hammer", ResourceType = 3 });
            Assert.Equal(new[] { 15 }, Shops(ItemType.CraftTool, 1));

            // Sub-type and template matches stand where the item type has no row.
            Misc.Instance.Add(91, new ItemConfigItem { Name = "book", ItemSubType = 1206 });
            Assert.Equal(new[] { 10, 15 }, Shops(ItemType.Misc, 91));

            // The herb is matched through its sub-type and life skill, with a refining effect of
            // -1.
            Config.Material.Instance.Add(1, new MaterialItem { Name = "herb", ItemSubType = 800, RequiredLifeSkillType = 8, RefiningEffect = -1 });
            Assert.Equal(new[] { 8 }, Shops(ItemType.Material, 1));
        }

        [Fact]
        public void ShopFinderRefusesWhatMayNotBeSold()
        {
            // This is the same resource type as the sword that found shop 6, but it is not
            // transferable, so no shop takes it.
            Weapon.Instance.Add(3, new ItemConfigItem { Name = "bound sword", ResourceType = 2 });
            Assert.Empty(Shops(ItemType.Weapon, 3));
            Config.Material.Instance.Add(2, new MaterialItem { Name = "ore", RequiredLifeSkillType = 6 });
            Assert.Empty(Shops(ItemType.Material, 2));
            // This is the herb's row with a refining effect of 2, which leaves it with no shop.
            Config.Material.Instance.Add(3, new MaterialItem { Name = "refined herb", ItemSubType = 800, RequiredLifeSkillType = 8, RefiningEffect = 2 });
            Assert.Empty(Shops(ItemType.Material, 3));

            // A carrier is judged by its own row, not by the accessory with the same template id.
            Accessory.Instance.Add(7, new ItemConfigItem { Name = "ring" });
            Carrier.Instance.Add(7, new ItemConfigItem { Name = "horse", ResourceType = 1, Transferable = true });
            Assert.Equal(new[] { 7 }, Shops(ItemType.Carrier, 7));
        }

        [Fact]
        public void SortTypesGroupTheItemTypes()
        {
            // Item types 0 to 12 each map to a sort group. Type 13 is past the end and throws
            // exactly Exception, which Assert.Throws checks.
            Assert.Equal(new[] { 3, 3, 3, 3, 3, 6, 5, 1, 2, 1, 4, 7, 7 }, Enumerable.Range(0, 13).Select(type => UIHelper.GetItemSortType(new ItemKey((sbyte)type, 0))));
            Assert.Throws<Exception>(() => UIHelper.GetItemSortType(new ItemKey(13, 0)));
        }

        static string Coloured(string text, string key)
        {
            // Builds the expected tag from a named colour in RGBA hex.
            return $"<color=#{ColorUtility.ToHtmlStringRGBA(Colors.Instance.NamedColors[key])}>{text}</color>";
        }

        [Fact]
        public void NamesAndColouredTexts()
        {
            Assert.Equal("医术", UIHelper.GetLifeSkillName(8));
            Assert.Equal("erro key-16 invalid: larger than dic size 0-15", UIHelper.GetLifeSkillName(16));
            Assert.Equal("error key--2 invalid: less than zero", UIHelper.GetBuildingName(-2));
            Assert.Equal("医术", UIHelper.GetBuildingTypeName(8));
            Assert.Equal("资源", UIHelper.GetBuildingTypeName(0));

            // With a third argument, the colour comes from the named colours. With two arguments,
            // GradeColors[4] is used.
            Assert.Equal("<color=#c04f2d>x</color>", UIHelper.GetColoredStr("x", 1, 0));
            Assert.Equal(Coloured("x", "BehaviorType_Kind"), UIHelper.GetColoredStr("x", 3, 1));
            Assert.Equal($"<color=#{ColorUtility.ToHtmlStringRGBA(Colors.Instance.GradeColors[4])}>x</color>", UIHelper.GetColoredStr("x", 4));
            Assert.Equal(Coloured("刚正", "BehaviorType_Just"), UIHelper.GetBehaviorKeyStr(0));
            Assert.Equal(Coloured("寻常", "HappinessType_Normal"), UIHelper.GetHappiString(3));
            Assert.Equal(Coloured("血仇", "FavorabilityType_Hateful6"), UIHelper.GetFavoString(-6));
            Assert.Equal(Coloured("不渝", "FavorabilityType_Favorite6"), UIHelper.GetFavoString(6));
            // -30000 gives the lowest level, -6.
            Assert.Equal(-6, UIHelper.GetFavoLevel(-30000));
            Assert.Equal("<color=#c04f2d>垂危</color>", UIHelper.GetHealthStr(0));
            Assert.Equal("<color=#aec9e3>x</color>", UIHelper.GetHealthStr("x", 3));

            Assert.Equal("ab", UIHelper.Allign("ab", 2));
            // Padding uses full-width spaces: "ab" to 2 is unchanged, to 3 gains two. AllignNum
            // gains one.
            Assert.Equal("ab　　", UIHelper.Allign("ab", 3));
            Assert.Equal("ab　", UIHelper.AllignNum("ab", 3));
            // The surname and given name are joined with no separator.
            Assert.Equal("LiBai", UIHelper.GetNameStr(new NameRelatedData { Surname = "Li", GivenName = "Bai" }));
        }

        [Fact]
        public void HealthLevelHasThreeThresholds()
        {
            // 960 months left at most are 80 years: the levels change at 20, 40 and 60.
            Assert.Equal(new sbyte[] { 0, 1, 1, 2, 3 }, new short[] { 239, 240, 479, 480, 720 }.Select(health => UIHelper.GetHealthLevel(health, 960)));
            // A maximum of 0 gives level 3, and negative health throws.
            Assert.Equal(3, UIHelper.GetHealthLevel(100, 0));
            Assert.Throws<Exception>(() => UIHelper.GetHealthLevel(-12, 960));
        }

        [Fact]
        public void CreateUIObjectJoinsItsParentOnItsLayer_ACanvasObjectStartsInactive()
        {
            var parent = new GameObject("Parent") { layer = 5 };
            GameObject child = UIHelper.CreateUIObject("Child", parent);
            Assert.Same(parent.transform, child.transform.parent);
            // The child takes its parent's layer, 5, and has a RectTransform. A null parent leaves
            // the object at the root.
            Assert.Equal(5, child.layer);
            Assert.IsType<RectTransform>(child.transform);
            Assert.Null(UIHelper.CreateUIObject("Alone", null).transform.parent);

            GameObject canvas = UIHelper.CreateObjWithCanvas("Canvas", parent);
            // The canvas object starts inactive and renders in overlay with a 1920x1080 reference
            // resolution.
            Assert.False(canvas.activeSelf);
            Assert.Same(parent.transform, canvas.transform.parent);
            Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.GetComponent<Canvas>().renderMode);
            Assert.Equal(new Vector2(1920, 1080), canvas.GetComponent<CanvasScaler>().referenceResolution);
            Assert.NotNull(canvas.GetComponent<GraphicRaycaster>());
        }

        [Fact]
        public void PopupButtonsRunTheCallersHandlerThenHide()
        {
            var parent = New<RectTransform>("Parent");
            var calls = new List<string>();
            GameObject popup = UIHelper.CreatePopupWindow(parent, "title", () => calls.Add("confirm"), () => calls.Add("cancel"));
            var window = popup.GetComponent<PopupWindow>();
            Assert.Equal("title", window.Title.text);
            Assert.Equal(new Vector2(1350, 786), popup.GetComponent<RectTransform>().sizeDelta);
            // The cancel click runs only the cancel handler and then hides the popup.
            Click(window.CancelButton);
            Assert.Equal(new[] { "cancel" }, calls);
            Assert.False(popup.activeSelf);

            GameObject masked = UIHelper.CreatePopupWindow(parent, "title", () => calls.Add("confirm"), hasMask: true);
            window = masked.GetComponent<PopupWindow>();
            // With no cancel handler and hasMask set, the cancel button is hidden.
            Assert.False(window.CancelButton.gameObject.activeSelf);
            Click(window.ConfirmButton);
            Assert.Equal("confirm", calls.Last());
            // After the confirm handler, the popup's parent, not just the popup, is hidden.
            Assert.False(masked.transform.parent.gameObject.activeSelf);
        }
    }
}
