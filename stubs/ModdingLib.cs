// Stand-in for the game's modding library (TaiwuModdingLib.Core.Plugin): the plug-in base classes that the game's mod
// loader creates, and the one call of the game's Harmony that Lib.Harmony 2.4.3 lacks. Lib.Harmony itself is real.
using System;
using System.Reflection;
using HarmonyLib;

namespace TaiwuModdingLib.Core.Plugin
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginConfigAttribute : Attribute
    {
        public PluginConfigAttribute(string name, string author, string version)
        {
            Name = name;
            Author = author;
            Version = version;
        }

        public string Name { get; }
        public string Author { get; }
        public string Version { get; }
    }

    public abstract class TaiwuRemakePlugin
    {
        // Set by the game's loader before Initialize.
        public string ModIdStr;

        public abstract void Initialize();

        public abstract void Dispose();

        public virtual void OnModSettingUpdate()
        {
        }

        public virtual void OnLoadedArchiveData()
        {
        }
    }

    public abstract class TaiwuRemakeHarmonyPlugin : TaiwuRemakePlugin
    {
        protected TaiwuRemakeHarmonyPlugin()
        {
            var config = GetType().GetCustomAttribute<PluginConfigAttribute>();
            HarmonyInstance = new Harmony(config.Author + "." + config.Name);
        }

        public Harmony HarmonyInstance { get; }
    }
}

namespace HarmonyLib
{
    public static class HarmonyExtensions
    {
        // Removes this instance's patches only.
        public static void UnpatchSelf(this Harmony harmony)
        {
            harmony.UnpatchAll(harmony.Id);
        }
    }
}
