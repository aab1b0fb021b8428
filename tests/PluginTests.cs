/*
 * Runs against the plug-in that LoadedPlugin loads before each test and unloads after. The tests
 * cover its Harmony patches, the steward button added to the game's resource bar, the settings
 * window and TestSteward.ini in the test's own mods folder. Tests that dispose the plug-in
 * themselves call Load again, so the Dispose run after each test finds a loaded plug-in.
 */
using System.IO;
using System.Linq;
using CaldaNia;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class PluginTests : LoadedPlugin
    {
        /// <summary>
        /// Looked up by name with AccessTools, so the test can read its patch info and invoke it a
        /// second time.
        /// </summary>
        static readonly System.Reflection.MethodInfo BarAwake = AccessTools.Method(typeof(UI_ResourceBar), "Awake");

        // The game opens its resource bar: a copy of its prefab, which wakes.
        static GameObject OpenBar()
        {
            GameObject bar = null;
            // The bar is assigned inside the callback, so a non-null result needs the callback to
            // have run before Load returns.
            ResLoader.Load<GameObject>("RemakeResources/Prefab/Views/UI_ResourceBar", prefab => bar = Object.Instantiate(prefab));
            return bar;
        }

        static AToggle[] Switches()
        {
            // Passing true includes inactive objects, so the switches are found while the window
            // is hidden.
            return TestUI.GetTestUI().View.transform.Find("MainWindow").GetComponentsInChildren<AToggle>(true);
        }

        string SettingsFile => Path.Combine(ModRoot, "TestSteward.ini");

        [Fact]
        public void LoadPatchesTheStackCheckAndTheBarAndLoadsTheResources()
        {
            // Each patched method has exactly one postfix, and its owner is this plug-in's Harmony
            // instance.
            Assert.Equal(Plugin.HarmonyInstance.Id, Harmony.GetPatchInfo(typeof(UIManager).GetMethod("IsInStack")).Postfixes.Single().owner);
            Assert.Equal(Plugin.HarmonyInstance.Id, Harmony.GetPatchInfo(BarAwake).Postfixes.Single().owner);
            Assert.NotNull(BaseResource.PopWindow());
            Assert.Equal(ModRoot, Loader.modRootFolder);
        }

        [Fact]
        public void TheBarGetsOneStewardButtonFirstThatShowsTheWindow()
        {
            GameObject bar = OpenBar();
            // The button group is the first child of the bar's second child. The steward button
            // must be the group's first child.
            Transform group = bar.transform.GetChild(1).GetChild(0);
            Transform steward = group.GetChild(0);
            Assert.Equal("Steward", steward.name);
            Assert.Equal(10f, group.GetComponent<HorizontalLayoutGroup>().spacing);
            Assert.False(group.Find("OtherDetail").gameObject.activeSelf);
            var tip = steward.GetComponent<MouseTipDisplayer>();
            string[] tipText = tip.PresetParam;
            Assert.Equal(2, tipText.Length);
            // The steward tip has two parameters. The villager detail has none.
            Assert.Null(group.Find("VillagerDetail").GetComponent<MouseTipDisplayer>().PresetParam);

            // A second Awake resets the tip and the click, and adds no second button.
            tip.PresetParam = null;
            // After the second Awake there is still one Steward button, its tip parameters are
            // back and ResourceDetail is active again.
            BarAwake.Invoke(bar.GetComponent<UI_ResourceBar>(), null);
            Assert.Single(group.Cast<Transform>(), child => child.name == "Steward");
            Assert.Equal(tipText, tip.PresetParam);
            Assert.True(group.Find("ResourceDetail").gameObject.activeSelf);

            Click(steward.GetComponent<CButton>());
            Assert.True(TestUI.GetTestUI().View.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheWindowHasASwitchPerToggleTypeAndAClickStoresItsState()
        {
            // The window's Id is -1, the same id the unload test asks IsInStack about.
            Assert.Equal(-1, TestUI.GetTestUI().Id);
            AToggle[] switches = Switches();
            // There is one switch per toggle type, in this order, named after its type. All are
            // off in a fresh mods folder.
            Assert.Equal(new[] { ToggleType.AutoUpgrade, ToggleType.BatchProcess }, switches.Select(s => s.toggleType));
            Assert.Equal(new[] { "AutoUpgrade", "BatchProcess" }, switches.Select(s => s.name));
            Assert.All(switches, s => Assert.False(s.isOn));
            // The second switch sits below the first, at a smaller y.
            Assert.True(switches[1].GetComponent<RectTransform>().anchoredPosition.y < switches[0].GetComponent<RectTransform>().anchoredPosition.y);

            Click(switches[1]);
            Assert.True(switches[1].isOn);
            TestUI.SaveConfig();
            // SaveConfig writes one Key=Value line per switch.
            Assert.Equal(new[] { "AutoUpgrade=False", "BatchProcess=True" }, File.ReadAllLines(SettingsFile));
        }

        [Fact]
        public void EscHidesTheModsOwnView()
        {
            UIElement window = TestUI.GetTestUI();
            UIManager.Instance.ShowUI(window);
            UIManager.Instance.HideTopUI();
            // Hiding the top of the stack reaches the mod's own window.
            Assert.False(window.View.gameObject.activeSelf);
        }

        [Fact]
        public void UnloadSavesTheSettingsAndUnpatches_TheNextLoadReadsThem()
        {
            Click(Switches()[1]);
            Plugin.Dispose();
            Assert.Equal(new[] { "AutoUpgrade=False", "BatchProcess=True" }, File.ReadAllLines(SettingsFile));
            // Dispose writes the settings first. After unpatching, IsInStack answers false for the
            // window's id -1.
            Assert.False(UIManager.Instance.IsInStack(new UIElement { Id = -1 }));

            Load();
            // The reload reads the saved file, so BatchProcess comes back on.
            Assert.Equal(new[] { false, true }, Switches().Select(s => s.isOn));
        }

        [Fact]
        public void SettingsWithoutAKeyOrWithAStrayLineLeaveThoseSwitchesOff()
        {
            Plugin.Dispose();
            // Spaces around '=' still give AutoUpgrade true. "maybe" is not a boolean, so
            // BatchProcess stays off. The line without '=' is ignored.
            File.WriteAllLines(SettingsFile, new[] { "stray line", "AutoUpgrade = True", "BatchProcess=maybe" });
            Load();
            Assert.Equal(new[] { true, false }, Switches().Select(s => s.isOn));
        }
    }
}
