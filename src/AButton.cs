/*
 * A Unity UI button that reacts to left clicks only: it runs the standard Button click, then the
 * Onclick callback with itself, then plays the sound named by clickAudioKey or a default click
 * sound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CaldaNia
{
    class AButton : Button
    {
        /// <summary>
        /// Apart from clickAudioKey, these public fields are not read in this class; they travel
        /// with the button to the handler of Onclick.
        /// </summary>
        public DataType DataType;
        public int index;
        public int sub;
        public string clickAudioKey;
        public int general;
        public bool isKick;
        public UIHelper.SortBy SortBy;
        public Action<AButton> Onclick;

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                base.OnPointerClick(eventData);
                Onclick?.Invoke(this);
                if (!String.IsNullOrEmpty(clickAudioKey))
                {
                    AudioManager.Instance.PlaySound(clickAudioKey);
                }
                else
                {
                    AudioManager.Instance.PlaySound("ui_default_click_left");
                }
            }
        }
    }
}
