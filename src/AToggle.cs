/*
 * A Unity UI toggle that shows its highLight graphic while hovered or switched on. On left clicks
 * it runs the standard toggle, then an Onclick callback with itself, then a click sound from
 * ClickAudioKey or a default key.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CaldaNia
{
    class AToggle : Toggle
    {
        public int sub;
        public int index;
        public ToggleType toggleType;
        public Graphic highLight;
        public string ClickAudioKey;
        public Action<AToggle> Onclick;

        protected override void Awake()
        {
            // Replacing the event discards any listeners set on it before Awake. The lambda reads
            // highLight only when it fires, so a highLight assigned after Awake is still used.
            onValueChanged = new();
            onValueChanged.AddListener(isOn =>
            {
            highLight?.gameObject.SetActive(isOn);
            }
        );
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                base.OnPointerClick(eventData);
                highLight?.gameObject.SetActive(isOn);
                Onclick?.Invoke(this);
                if (!String.IsNullOrEmpty(ClickAudioKey))
                {
                    AudioManager.Instance.PlaySound(ClickAudioKey);
                }
                else
                {
                    AudioManager.Instance.PlaySound("ui_default_click_left");
                }
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            highLight?.gameObject.SetActive(true);
        }
        public override void OnPointerExit(PointerEventData eventData)

        {
            base.OnPointerExit(eventData);
            // Leaving keeps the highlight only if the toggle is on.
            highLight?.gameObject.SetActive(isOn);
        }
    }
}
