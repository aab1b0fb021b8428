// Stand-in for the game's front end (global namespace): the UI manager and its views, the resource bar, buttons and
// tips, the mods folder, sound, Refers and the game's extension methods and colours, with only the members that the
// plug-in, TestUI and the start call. There is no sound device and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A view of the game's UI: the game's own have Id 0 and up.
/// </summary>
public class UIElement
{
    public int Id;
    public Component View;
}

public class UIManager
{
    public static UIManager Instance { get; } = new UIManager();

    readonly List<UIElement> stack_ = new List<UIElement>();
    RectTransform root_;

    // The game's UI root: a canvas of 1920x1080.
    RectTransform Root
    {
        get
        {
            if (root_ == null)
            {
                var root = new GameObject("UIRoot");
                root.AddComponent<Canvas>();
                root_ = root.AddComponent<RectTransform>();
                root_.sizeDelta = new Vector2(1920, 1080);
            }
            return root_;
        }
    }

    /// <summary>
    /// Shows the element's view under the UI root, on top of the stack. An element whose view is not built yet shows
    /// nothing.
    /// </summary>
    public void ShowUI(UIElement element)
    {
        if (element.View == null)
        {
            return;
        }
        element.View.transform.SetParent(Root, false);
        element.View.gameObject.SetActive(true);
        stack_.Remove(element);
        stack_.Add(element);
    }

    public void HideUI(UIElement element)
    {
        if (IsInStack(element))
        {
            element.View.gameObject.SetActive(false);
            stack_.Remove(element);
        }
    }

    // What the game does on esc.
    public void HideTopUI()
    {
        if (stack_.Count > 0)
        {
            HideUI(stack_[stack_.Count - 1]);
        }
    }

    /// <summary>
    /// Knows the game's own views only (Id 0 and up), so a mod's view is never found here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsInStack(UIElement element)
    {
        return element.Id >= 0 && stack_.Contains(element);
    }
}

public class UI_ResourceBar : MonoBehaviour
{
    // The game's bar has nothing to set up here.
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
    }
}

public class CButton : Button
{
    // A click then runs this action alone.
    public void ClearAndAddListener(UnityAction action)
    {
        onClick.RemoveAllListeners();
        onClick.AddListener(action);
    }
}

public class MouseTipDisplayer : MonoBehaviour
{
    public string[] PresetParam;
}

public class PointerTrigger : MonoBehaviour
{
}

[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}

public class CRawImage : RawImage
{
}

public static class ModManager
{
    // Set by the game's loader.
    public static string ModRootFolder = "";

    public static string GetModRootFolder()
    {
        return ModRootFolder;
    }
}

public class AudioManager
{
    public static AudioManager Instance { get; } = new AudioManager();

    // No sound device: the keys asked for are kept.
    public readonly List<string> PlayedSounds = new List<string>();

    public void PlaySound(string key)
    {
        PlayedSounds.Add(key);
    }
}

/// <summary>
/// Maps names to components of a view, and holds one number for its user.
/// </summary>
public class Refers : MonoBehaviour
{
    public int UserInt;
    public List<string> Names = new List<string>();
    public List<Component> Monos = new List<Component>();

    public void AddMono(Component mono, string name)
    {
        int index = Names.IndexOf(name);
        if (index >= 0)
        {
            Monos[index] = mono;
            return;
        }
        Names.Add(name);
        Monos.Add(mono);
    }

    public T CGet<T>(string name) where T : Component
    {
        int index = Names.IndexOf(name);
        return index >= 0 ? Monos[index] as T : null;
    }
}

public class PopupWindow : MonoBehaviour
{
    public TextMeshProUGUI Title;
    public CButton ConfirmButton;
    public CButton CancelButton;
    public Action OnConfirmClick;
    public Action OnCancelClick;

    void Awake()
    {
        ConfirmButton.ClearAndAddListener(() => OnConfirmClick?.Invoke());
        CancelButton.ClearAndAddListener(() => OnCancelClick?.Invoke());
    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    public void SetCancelBtnShow(bool show)
    {
        CancelButton.gameObject.SetActive(show);
    }
}

public static class GameObjectCreationUtils
{
    // A copy of the game's prefab of that name under parent.
    public static GameObject InstantiateUIElement(Transform parent, string name)
    {
        GameObject copy = null;
        ResLoader.Load<GameObject>(name, prefab => copy = UnityEngine.Object.Instantiate(prefab, parent));
        return copy;
    }

    public static void SetRectTransInfo(RectTransform rect, Transform parent, int x, int y, int width, int height)
    {
        rect.SetParent(parent, false);
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
    }
}

public static class Extentions
{
    // Moves the pivot inside the rect: the rect stays where it is.
    public static void SetPivot(this RectTransform rect, Vector2 pivot)
    {
        Vector3 position = rect.localPosition;
        Vector3 shift = (pivot - rect.pivot) * rect.rect.size;
        rect.pivot = pivot;
        rect.localPosition = position + shift;
    }

    // colour: one of the game's named colours, or a "#" value used as it is.
    public static string SetColor(this string text, string colour)
    {
        string value = colour.StartsWith("#") ? colour : "#" + ColorUtility.ToHtmlStringRGBA(Colors.Instance.NamedColors[colour]);
        return $"<color={value}>{text}</color>";
    }

    // The T components of the direct children.
    public static T[] GetComponentsInTopChildren<T>(this Transform transform, bool includeInactive = false)
    {
        var found = new List<T>();
        foreach (Transform child in transform)
        {
            if (includeInactive || child.gameObject.activeInHierarchy)
            {
                found.AddRange(child.GetComponents<T>());
            }
        }
        return found.ToArray();
    }
}

/// <summary>
/// The game's colours: item grades, and the named colours of relations, moods and behaviours.
/// </summary>
public class Colors
{
    public static Colors Instance { get; } = new Colors();

    public Color[] GradeColors =
    {
        new Color(0.6f, 0.6f, 0.6f), new Color(0.8f, 0.8f, 0.8f), new Color(0.5f, 0.75f, 0.5f),
        new Color(0.4f, 0.7f, 0.9f), new Color(0.6f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.3f),
        new Color(0.95f, 0.6f, 0.2f), new Color(0.9f, 0.3f, 0.3f), new Color(1f, 0.2f, 0.6f),
    };

    public Dictionary<string, Color> NamedColors = new Dictionary<string, Color>
    {
        ["FavorabilityType_Hateful6"] = new Color(0.55f, 0.05f, 0.05f),
        ["FavorabilityType_Hateful5"] = new Color(0.65f, 0.1f, 0.1f),
        ["FavorabilityType_Hateful4"] = new Color(0.75f, 0.2f, 0.15f),
        ["FavorabilityType_Hateful3"] = new Color(0.8f, 0.3f, 0.2f),
        ["FavorabilityType_Hateful2"] = new Color(0.8f, 0.45f, 0.3f),
        ["FavorabilityType_Hateful1"] = new Color(0.75f, 0.6f, 0.45f),
        ["FavorabilityType_Unfamiliar"] = new Color(0.7f, 0.7f, 0.7f),
        ["FavorabilityType_Favorite1"] = new Color(0.6f, 0.75f, 0.6f),
        ["FavorabilityType_Favorite2"] = new Color(0.5f, 0.8f, 0.5f),
        ["FavorabilityType_Favorite3"] = new Color(0.4f, 0.8f, 0.6f),
        ["FavorabilityType_Favorite4"] = new Color(0.35f, 0.75f, 0.8f),
        ["FavorabilityType_Favorite5"] = new Color(0.5f, 0.55f, 0.95f),
        ["FavorabilityType_Favorite6"] = new Color(0.85f, 0.45f, 0.9f),
        ["HappinessType_Saddest"] = new Color(0.45f, 0.3f, 0.6f),
        ["HappinessType_Painful"] = new Color(0.5f, 0.45f, 0.7f),
        ["HappinessType_Depressed"] = new Color(0.55f, 0.6f, 0.75f),
        ["HappinessType_Normal"] = new Color(0.8f, 0.8f, 0.8f),
        ["HappinessType_Pleased"] = new Color(0.8f, 0.8f, 0.5f),
        ["HappinessType_Delighted"] = new Color(0.95f, 0.75f, 0.35f),
        ["HappinessType_Happiest"] = new Color(1f, 0.55f, 0.3f),
        ["BehaviorType_Just"] = new Color(0.35f, 0.6f, 0.95f),
        ["BehaviorType_Kind"] = new Color(0.4f, 0.8f, 0.5f),
        ["BehaviorType_Even"] = new Color(0.8f, 0.8f, 0.8f),
        ["BehaviorType_Rebel"] = new Color(0.9f, 0.55f, 0.25f),
        ["BehaviorType_Egoistic"] = new Color(0.8f, 0.25f, 0.3f),
    };
}
