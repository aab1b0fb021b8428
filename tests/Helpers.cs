// What the tests share: the plug-in loaded as the game's loader loads it, and clicks as the game sends them.
using System;
using System.IO;
using CaldaNia;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The plug-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The plug-in created, its ModIdStr set and Initialize called, with a mods folder of the test's own; unloaded
    /// after the test.
    /// </summary>
    public abstract class LoadedPlugin : IDisposable
    {
        protected readonly string ModRoot = Directory.CreateTempSubdirectory("steward").FullName;
        protected TestSteward Plugin;

        protected LoadedPlugin()
        {
            Load();
        }

        protected void Load()
        {
            ModManager.ModRootFolder = ModRoot;
            Plugin = new TestSteward { ModIdStr = "TestSteward" };
            Plugin.Initialize();
        }

        public void Dispose()
        {
            UIManager.Instance.HideUI(TestUI.GetTestUI());
            Plugin.Dispose();
            Directory.Delete(ModRoot, true);
        }
    }

    static class Game
    {
        public static void Click(IPointerClickHandler target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            target.OnPointerClick(new PointerEventData(null) { button = button });
        }

        public static T New<T>(string name = "Object") where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }
    }
}
