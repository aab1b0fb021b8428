// The start: the game's part and no more. It loads the mods as the game's mod loader does, then passes typed commands
// on, one a line: bar, click NAME, esc, tree and quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TaiwuModdingLib.Core.Plugin;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    internal static class Program
    {
        /// <summary>
        /// Sets the mods folder beside the executable and loads the mods, then runs commands until
        /// "quit" or the end of input. At the end of input, ReadLine gives null, and ?. carries
        /// that null past Trim so the loop ends. Input is trimmed, so " quit " also stops, and
        /// blank lines are skipped.
        /// </summary>
        static void Main()
        {
            // GetModRootFolder only returns this field, so it must be set before LoadMods. TestUI
            // also puts its settings file in this folder.
            ModManager.ModRootFolder = Path.Combine(AppContext.BaseDirectory, "Mod");
            List<TaiwuRemakePlugin> plugins = LoadMods();
            string line;
            while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
            {
                if (line.Length > 0)
                {
                    Run(line);
                }
            }
            // The game unloads its mods.
            plugins.ForEach(plugin => plugin.Dispose());
        }

        // A folder of the mods folder with a Config.Lua is a mod: each of its FrontendPlugins is loaded from Plugins/.
        static List<TaiwuRemakePlugin> LoadMods()
        {
            var plugins = new List<TaiwuRemakePlugin>();
            // A missing Mod folder makes GetDirectories throw before any mod loads.
            foreach (string modFolder in Directory.GetDirectories(ModManager.GetModRootFolder()))
            {
                string config = Path.Combine(modFolder, "Config.Lua");
                if (!File.Exists(config))
                {
                    continue;
                }
                // Group 1 is the text inside the braces of the first FrontendPlugins table. For
                // example, FrontendPlugins = {"A.dll", "B.dll"} gives "A.dll", "B.dll" with their
                // quotes. With no such table, no quoted names are found and the mod loads nothing.
                string frontendPlugins = Regex.Match(File.ReadAllText(config), @"FrontendPlugins\s*=\s*\{([^}]*)\}").Groups[1].Value;
                // Each quoted name is a file under the mod's Plugins folder, loaded in the order
                // written, so A.dll comes before B.dll.
                foreach (Match dll in Regex.Matches(frontendPlugins, "\"([^\"]+)\""))
                {
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(modFolder, "Plugins", dll.Groups[1].Value));
                    // Only the first type marked with PluginConfigAttribute is created. First
                    // throws if the assembly has none.
                    Type type = assembly.GetTypes().First(t => t.IsDefined(typeof(PluginConfigAttribute)));
                    var plugin = (TaiwuRemakePlugin)Activator.CreateInstance(type);
                    // The mod's id is its folder's name, so Mod/X gives X. Plugins read it during
                    // Initialize.
                    plugin.ModIdStr = Path.GetFileName(modFolder);
                    plugin.Initialize();
                    plugins.Add(plugin);
                }
            }
            return plugins;
        }

        static void Run(string command)
        {
            // Splitting at most once keeps spaces in the name: "click A B" clicks "A B". A bare
            // "click" has one word, fails the when clause and falls to default.
            string[] words = command.Split(' ', 2);
            switch (words[0])
            {
                case "bar":
                    // The game opens its resource bar, which wakes.
                    ResLoader.Load<GameObject>("RemakeResources/Prefab/Views/UI_ResourceBar", prefab => UnityEngine.Object.Instantiate(prefab));
                    break;
                case "click" when words.Length == 2:
                    Click(words[1]);
                    break;
                case "esc":
                    // Hides the view shown last through UIManager. Nothing happens if none is
                    // shown.
                    UIManager.Instance.HideTopUI();
                    break;
                case "tree":
                    foreach (GameObject root in SceneManager.GetSceneAt(0).GetRootGameObjects())
                    {
                        Print(root.transform, 0);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + command);
                    break;
            }
        }

        static void Click(string name)
        {
            // GameObject.Find only finds active objects. A name containing "/" is read as a path.
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                Console.WriteLine("no active object named " + name);
                return;
            }
            // A left click with no EventSystem behind it, so handlers get no pointer position or
            // raycast.
            var click = new PointerEventData(null) { button = PointerEventData.InputButton.Left };
            // Only the object's own handlers get the click, each of them, while its parents are
            // never tried.
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(click);
            }
        }

        // An active object and its active children, with each text label's text and each switch's state.
        static void Print(Transform obj, int depth)
        {
            // Skipping an inactive object also skips its whole subtree.
            if (!obj.gameObject.activeInHierarchy)
            {
                return;
            }
            // Indents two spaces a level: depth 2 gives four spaces.
            string line = new string(' ', depth * 2) + obj.name;
            var label = obj.GetComponent<TextMeshProUGUI>();
            if (label != null)
            {
                line += " \"" + label.text + "\"";
            }
            var toggle = obj.GetComponent<Toggle>();
            if (toggle != null)
            {
                line += toggle.isOn ? " [on]" : " [off]";
            }
            Console.WriteLine(line);
            // Enumerating a Transform yields its direct children in sibling order.
            foreach (Transform child in obj)
            {
                Print(child, depth + 1);
            }
        }
    }
}
