/*
 * Exercises the game's button, toggle and toggle-group widgets through xUnit facts, creating each
 * with New and driving it with Click from the statically imported Game helpers. Sounds are checked
 * through the list that AudioManager.Instance records. The tests never clear that list, so they
 * read its count and last entry relative to what was already played. Group builds the three-toggle
 * groups shared by the last two facts.
 */
using System.Collections.Generic;
using System.Linq;
using CaldaNia;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class WidgetTests
    {
        /// <summary>
        /// Read fresh on each access. Tests capture the count before clicking because the list is
        /// shared and keeps growing across calls.
        /// </summary>
        static List<string> Sounds => AudioManager.Instance.PlayedSounds;

        [Fact]
        public void AButtonLeftClickRaisesOnClickThenOnclickThenASound()
        {
            var button = New<AButton>();
            var calls = new List<string>();
            button.onClick.AddListener(() => calls.Add("onClick"));
            // Records Sounds.Count at the moment Onclick runs. The assertion below expects it to
            // equal the count taken before the click, which shows the click sound is played only
            // after Onclick.
            button.Onclick = clicked => calls.Add("Onclick, sounds " + Sounds.Count);
            int sounds = Sounds.Count;
            Click(button);
            Assert.Equal(new[] { "onClick", "Onclick, sounds " + sounds }, calls);
            Assert.Equal("ui_default_click_left", Sounds.Last());

            button.clickAudioKey = "own";
            Click(button);
            Assert.Equal("own", Sounds.Last());
            // A right click adds neither calls nor a sound, so the totals stay at 4 calls (two per
            // left click) and sounds + 2.
            Click(button, PointerEventData.InputButton.Right);
            Assert.Equal(4, calls.Count);
            Assert.Equal(sounds + 2, Sounds.Count);
        }

        [Fact]
        public void AToggleClickFlipsItWithItsHighlight_AHoverShowsTheHighlightUntilExit()
        {
            var toggle = New<AToggle>();
            toggle.highLight = New<Image>("highLight");
            toggle.highLight.gameObject.SetActive(false);
            toggle.ClickAudioKey = "tick";
            AToggle clicked = null;
            toggle.Onclick = t => clicked = t;

            Click(toggle);
            Assert.True(toggle.isOn);
            Assert.True(toggle.highLight.gameObject.activeSelf);
            Assert.Same(toggle, clicked);
            Assert.Equal("tick", Sounds.Last());

            // The second click turns the toggle off and hides its highlight. A hover then shows it
            // only until exit, and setting isOn directly shows it again.
            Click(toggle);
            Assert.False(toggle.highLight.gameObject.activeSelf);
            toggle.OnPointerEnter(null);
            Assert.True(toggle.highLight.gameObject.activeSelf);
            toggle.OnPointerExit(null);
            Assert.False(toggle.highLight.gameObject.activeSelf);
            toggle.isOn = true;
            Assert.True(toggle.highLight.gameObject.activeSelf);
        }

        /// <summary>
        /// Registers three named toggles in array order. onlyOne chooses single or multiple choice.
        /// </summary>
        static (AToggleGroup, AToggle[]) Group(bool onlyOne)
        {
            var group = New<AToggleGroup>();
            group.onlyOne = onlyOne;
            var toggles = new[] { New<AToggle>("first"), New<AToggle>("second"), New<AToggle>("third") };
            foreach (var toggle in toggles)
            {
                group.RegisterToggle(toggle);
            }
            return (group, toggles);
        }

        [Fact]
        public void AToggleGroupSingleChoiceKeepsOneOn_AndReportsThePreviousThenTheNew()
        {
            var (group, toggles) = Group(true);
            var calls = new List<(AToggle, AToggle)>();
            group.OnClick = (previous, current) => calls.Add((previous, current));
            Click(toggles[0]);
            Click(toggles[1]);
            Assert.Equal(new[] { false, true, false }, toggles.Select(t => t.isOn));
            // The first report has null as previous, since nothing was on yet. onToggles stays
            // empty in single-choice mode.
            Assert.Equal(new[] { (null, toggles[0]), (toggles[0], toggles[1]) }, calls);
            Assert.Empty(group.onToggles);

            // The current switch clicked off and then on again stays on.
            Click(toggles[1]);
            Click(toggles[1]);
            Assert.True(toggles[1].isOn);
        }

        [Fact]
        public void AToggleGroupMultiChoiceKeepsItsOnToggles_SwitchingOneOffSwitchesTheFirstOff()
        {
            var (group, toggles) = Group(false);
            // Clicking all three in order leaves onToggles holding them in that same order.
            toggles.ToList().ForEach(t => Click(t));
            Assert.Equal(toggles, group.onToggles);

            // Clicking the third off also switches the first off, and removes the third from
            // onToggles.
            Click(toggles[2]);
            Assert.False(toggles[0].isOn);
            Assert.DoesNotContain(toggles[2], group.onToggles);

            // TotalControl(true) switches every toggle back on.
            group.TotalControl(true);
            Assert.All(toggles, t => Assert.True(t.isOn));
        }
    }
}
