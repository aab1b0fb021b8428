/*
 * Tracks a set of AToggle switches and reacts to their clicks. Each switch passed to
 * RegisterToggle gets a click handler that forwards its state to OnToggleClick. In single-choice
 * mode, OnToggleClick clears the previously selected switch and raises OnClick; in multi-choice
 * mode, it also keeps onToggles in step. TotalControl sets every registered switch at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace CaldaNia
{
    class AToggleGroup : ToggleGroup
    {
        public bool onlyOne = true;
        private AToggle curToggle;
        public List<AToggle> onToggles = new List<AToggle>();
        /// <summary>
        /// Registration order matters, because OnToggleClick treats the switch at index 0
        /// specially.
        /// </summary>
        public List<AToggle> allToggles = new List<AToggle>();
        public void RegisterToggle(AToggle aToggle)
        {
            this.allToggles.Add(aToggle);
            if (aToggle.onValueChanged == null)
            {
                aToggle.onValueChanged = new Toggle.ToggleEvent();
            }
            if (aToggle.Onclick == null)
            {
                aToggle.Onclick = delegate (AToggle temp)
                {
                };
            }
            aToggle.Onclick += delegate (AToggle atoggle)
            {
                this.OnToggleClick(atoggle.isOn, atoggle);
            };
        }
        private void OnToggleClick(bool isOn, AToggle aToggle)
        {
            if (isOn)
            {
                // In single-choice mode, the earlier selection is cleared before the new one is
                // recorded, unless the same switch is selected again.
                if (this.onlyOne && this.curToggle != null && this.curToggle != aToggle)
                {
                    this.curToggle.isOn = false;
                }
                // The first argument is the earlier selection: it is null on the first selection,
                // and equal to the second argument when the same switch is selected again.
                OnClick?.Invoke(curToggle,aToggle);
                this.curToggle = aToggle;
            }
            else if (aToggle != this.allToggles[0])
            {
                this.allToggles[0].isOn = false;
            }
            if (!this.onlyOne)
            {
                // The Contains check keeps each switch at most once in onToggles.
                if (isOn && !this.onToggles.Contains(aToggle))
                {
                    this.onToggles.Add(aToggle);
                }
                else if (!isOn)
                {
                    this.onToggles.Remove(aToggle);
                }
            }
        }
        public void TotalControl(bool isOn)
        {
            this.allToggles.ForEach(delegate (AToggle childToggel)
            {
                childToggel.isOn = isOn;
            });
        }
        public Action<AToggle,AToggle> OnClick;
    }
}
