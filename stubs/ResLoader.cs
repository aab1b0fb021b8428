// Stand-in for the game's resource loader (global namespace). The game's prefabs are placeholders built with just the
// children and components that the plug-in looks up; the sprite atlases give blank sprites (there is no art here), and
// the language bundle's text is a placeholder file read from BundleFolder.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class ResLoader
{
    // Where the game's bundles lie: a placeholder beside the program, unless pointed elsewhere.
    public static string BundleFolder = Path.Combine(AppContext.BaseDirectory, "Bundles");

    /// <summary>
    /// Hands the asset at path to onLoaded. A bundle whose file is missing does not load, and onLoaded is not called.
    /// </summary>
    public static void Load<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        UnityEngine.Object asset = name switch
        {
            "UI_SettlementInformation" => Settlement(),
            "UI_Reading" => Reading(),
            "UI_ModPanel" => ModPanel(),
            "UI_ResourceBar" => ResourceBar(),
            "UIMask" => Mask(),
            "PopupWindowBase" => PopupWindowBase(),
            "language_cn.uab" => LanguageBundle(),
            _ when name.StartsWith("atlas_") && name.EndsWith(".uab") => AtlasBundle(name.Substring(6, name.Length - 10)),
            _ => throw new ArgumentException("no asset at " + path),
        };
        if (asset != null)
        {
            onLoaded((T)asset);
        }
    }

    // An asset: out of the scene, and never woken.
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name) { dormant = true };
        prefab.AddComponent<RectTransform>();
        return prefab;
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name);
        child.AddComponent<RectTransform>().SetParent(parent.transform, false);
        foreach (var type in components)
        {
            child.AddComponent(type);
        }
        return child;
    }

    static GameObject Settlement()
    {
        var settlement = Prefab("UI_SettlementInformation");
        Child(settlement, "UIMask", typeof(CRawImage)).GetComponent<CRawImage>().texture = new Texture2D(1920, 1080) { name = "UIMask" };
        Child(settlement, "BackGround", typeof(CRawImage)).GetComponent<CRawImage>().texture = new Texture2D(1000, 600) { name = "BackGround" };
        return settlement;
    }

    static GameObject Reading()
    {
        var reading = Prefab("UI_Reading");
        var text = Child(Child(reading, "SelectBookScroll"), "Label", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        text.font = new TMP_FontAsset { name = "Font" };
        return reading;
    }

    // The text template at child 4/3/0/0 and the slider bar at child 5/3.
    static GameObject ModPanel()
    {
        var panel = Prefab("UI_ModPanel");
        Child(panel, "VerticalScrollbar", typeof(Image), typeof(Scrollbar));
        for (int i = 1; i <= 5; i++)
        {
            var part = Child(panel, "Part" + i);
            for (int j = 0; j < 4; j++)
            {
                Child(part, "Part" + i + "_" + j);
            }
        }
        var text = Child(Child(panel.transform.GetChild(4).GetChild(3).gameObject, "Content"), "Label", typeof(TextMeshProUGUI));
        text.GetComponent<TextMeshProUGUI>().text = "Label";
        panel.transform.GetChild(5).GetChild(3).name = "SliderBar";
        return panel;
    }

    // At child 1/0 the bar's button group.
    static GameObject ResourceBar()
    {
        var bar = Prefab("UI_ResourceBar");
        bar.AddComponent<UI_ResourceBar>();
        Child(bar, "Background", typeof(Image));
        var group = Child(Child(bar, "Top"), "ButtonGroup", typeof(HorizontalLayoutGroup));
        group.GetComponent<HorizontalLayoutGroup>().spacing = 20;
        Child(group, "VillagerDetail", typeof(Image), typeof(CButton), typeof(MouseTipDisplayer));
        Child(group, "ResourceDetail", typeof(Image), typeof(CButton), typeof(MouseTipDisplayer));
        Child(group, "OtherDetail", typeof(Image), typeof(CButton), typeof(MouseTipDisplayer));
        return bar;
    }

    static GameObject Mask()
    {
        var mask = Prefab("UIMask");
        var rect = mask.GetComponent<RectTransform>();
        (rect.anchorMin, rect.anchorMax, rect.sizeDelta) = (Vector2.zero, Vector2.one, Vector2.zero);
        mask.AddComponent<Image>();
        return mask;
    }

    static GameObject PopupWindowBase()
    {
        var popup = Prefab("PopupWindowBase");
        var window = popup.AddComponent<PopupWindow>();
        window.Title = Child(popup, "Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        window.ConfirmButton = Child(popup, "ConfirmButton", typeof(Image), typeof(CButton)).GetComponent<CButton>();
        window.CancelButton = Child(popup, "CancelButton", typeof(Image), typeof(CButton)).GetComponent<CButton>();
        return popup;
    }

    static AssetBundle AtlasBundle(string atlas)
    {
        var bundle = new AssetBundle { name = atlas };
        bundle.assets[$"assets/atlas/packers/{atlas}.spriteatlas"] = new SpriteAtlas { name = atlas };
        return bundle;
    }

    static AssetBundle LanguageBundle()
    {
        string file = Path.Combine(BundleFolder, "BuildingBlock_language.txt");
        if (!File.Exists(file))
        {
            return null;
        }
        var bundle = new AssetBundle { name = "language_cn" };
        bundle.assets["BuildingBlock_language"] = new TextAsset(File.ReadAllText(file));
        return bundle;
    }
}
