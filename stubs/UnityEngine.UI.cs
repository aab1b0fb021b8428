// Stand-in for Unity's UI (UnityEngine.EventSystems, UnityEngine.UI), TextMeshPro (TMPro) and DOTween
// (DG.Tweening): only the members that the plug-in, TestUI and the game's stand-in call. Clicks and values behave as
// Unity documents them; nothing is drawn and no tween is played.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public InputButton button;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced
        }

        public Sprite sprite;
        public Type type;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            ColorTint,
            SpriteSwap
        }

        public Transition transition = Transition.ColorTint;
        public Graphic targetGraphic;
        public SpriteState spriteState;
        public bool interactable = true;

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Only the pointer button and interactable are checked here, whereas Unity's Button
            // also ignores the click while the button is disabled, its object is inactive, or a
            // CanvasGroup above it blocks interaction.
            if (eventData.button == PointerEventData.InputButton.Left && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool isOn_;

        // A change of the value is sent to the listeners.
        public bool isOn
        {
            get { return isOn_; }
            set
            {
                if (isOn_ != value)
                {
                    isOn_ = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The same two checks as the button's, whereas Unity's Toggle also skips the click
            // while it is disabled or its object is inactive.
            if (eventData.button == PointerEventData.InputButton.Left && interactable)
            {
                isOn = !isOn;
            }
        }
    }

    /// <summary>
    /// Empty here, and a toggle has no group to join, so nothing turns one toggle off when another
    /// comes on, as a Unity ToggleGroup does for its toggles.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
    }

    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        public class ScrollEvent : UnityEvent<float>
        {
        }

        public Direction direction;
        public ScrollEvent onValueChanged = new ScrollEvent();
        [SerializeField] float value_;

        public float value
        {
            get { return value_; }
            set
            {
                value = Mathf.Clamp(value, 0f, 1f);
                if (value_ != value)
                {
                    value_ = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing;
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight
        }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float referencePixelsPerUnit = 100;
        public ScreenMatchMode screenMatchMode;
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}

namespace TMPro
{
    public enum HorizontalAlignmentOptions
    {
        Left = 1,
        Center = 2
    }

    public enum VerticalAlignmentOptions
    {
        Top = 256,
        Middle = 512
    }

    // A horizontal and a vertical option combined.
    public enum TextAlignmentOptions
    {
        Center = HorizontalAlignmentOptions.Center | VerticalAlignmentOptions.Middle
    }

    public class TMP_FontAsset : Object
    {
    }

    public class TextMeshProUGUI : Graphic
    {
        public string text;
        public TMP_FontAsset font;
        public HorizontalAlignmentOptions horizontalAlignment = HorizontalAlignmentOptions.Left;
        public VerticalAlignmentOptions verticalAlignment = VerticalAlignmentOptions.Top;

        public TextAlignmentOptions alignment
        {
            get { return (TextAlignmentOptions)((int)horizontalAlignment | (int)verticalAlignment); }
            set
            {
                horizontalAlignment = (HorizontalAlignmentOptions)((int)value & 0xFF);
                verticalAlignment = (VerticalAlignmentOptions)((int)value & 0xFF00);
            }
        }
    }
}

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        None,
        Move
    }

    public enum Ease
    {
        Unset,
        Linear
    }

    // The tween's settings only: no tween is played here.
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Core.TargetType targetType;
        public Component target;
        public GameObject targetGO;
        public bool targetIsSelf = true;
        public Vector3 endValueV3;
        public float duration = 1;
        public Ease easeType;
        public bool isRelative;
        public bool isFrom;
        public bool isValid;
        public bool autoKill = true;
        public bool autoPlay = true;
    }
}

namespace DG.Tweening.Core
{
    public enum TargetType
    {
        Unset,
        RectTransform
    }
}
