using System.IO;
using UnityEngine;

namespace CaldaNia
{
    /// <summary>
    /// The steward window: one switch per ToggleType. The switches' states are the mod's settings, kept in a file
    /// named after the mod's id in the mods folder, one Key=Value line a switch.
    /// </summary>
    internal class TestUI
    {
        public static string modIdStr = "";

        static bool[] toggleStates_ = new bool[(int)ToggleType.Count];
        static UIElement testUI_ = null;

        static string GetConfigPath()
        {
            return Path.Combine(ModManager.GetModRootFolder(), modIdStr + ".ini");
        }

        /// <summary>
        /// Reads the switches' states. A missing file or key leaves that switch off.
        /// </summary>
        public static void SetConfig()
        {
            toggleStates_ = new bool[(int)ToggleType.Count];
            var path = GetConfigPath();
            if (!File.Exists(path))
            {
                MyTools.Log("no settings yet: " + path);
                return;
            }
            foreach (var line in File.ReadAllLines(path))
            {
                var pair = line.Split('=');
                for (int i = 0; i < (int)ToggleType.Count; i++)
                {
                    if (pair.Length == 2 && pair[0].Trim() == ((ToggleType)i).ToString())
                    {
                        bool.TryParse(pair[1].Trim(), out toggleStates_[i]);
                    }
                }
            }
        }

        public static void SaveConfig()
        {
            var lines = new string[(int)ToggleType.Count];
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = ((ToggleType)i).ToString() + "=" + toggleStates_[i].ToString();
            }
            File.WriteAllLines(GetConfigPath(), lines);
            MyTools.Log("settings saved");
        }

        /// <summary>
        /// Id -1 is the id that Patch.patchUIManager treats as the mod's own view. The view is built once, when the
        /// resources are ready: before that PopWindow gives null, and the element has no view yet.
        /// </summary>
        public static UIElement GetTestUI()
        {
            if (testUI_ == null)
            {
                testUI_ = new UIElement { Id = -1 };
            }
            if (testUI_.View == null)
            {
                GameObject window = BaseResource.PopWindow();
                if (window == null)
                {
                    return testUI_;
                }
                // The wrapper is still inactive, so its window is found by Transform.Find.
                Transform mainWindow = window.transform.Find("MainWindow");
                for (int i = 0; i < (int)ToggleType.Count; i++)
                {
                    GameObject toggleObj = BaseResource.GetToggle(((ToggleType)i).ToString());
                    RectTransform toggleRect = toggleObj.GetComponent<RectTransform>();
                    toggleRect.SetParent(mainWindow, false);
                    // One under another.
                    toggleRect.anchoredPosition = new Vector2(0, -toggleRect.rect.height * i);
                    AToggle toggle = toggleObj.GetComponent<AToggle>();
                    toggle.toggleType = (ToggleType)i;
                    // The base click has flipped isOn by now.
                    toggle.Onclick += clicked => toggleStates_[(int)clicked.toggleType] = clicked.isOn;
                }
                testUI_.View = window.GetComponent<RectTransform>();
            }
            // Every switch shows its stored state.
            foreach (var toggle in testUI_.View.GetComponentsInChildren<AToggle>(true))
            {
                toggle.isOn = toggleStates_[(int)toggle.toggleType];
            }
            return testUI_;
        }
    }
}
