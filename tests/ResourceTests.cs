/*
 * Checks the static resource store: sprite and texture lookups, the building and life-skill name
 * tables with their out-of-range texts, and the widgets built from loaded parts. The constructor
 * calls InitResource, and xUnit builds a new instance per test, so the store is initialised before
 * every test.
 */
using System.IO;
using System.Linq;
using CaldaNia;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ResourceTests
    {
        public ResourceTests()
        {
            BaseResource.InitResource();
        }

        [Fact]
        public void SpritesByKeyAndTexturesByChildName()
        {
            Assert.Equal("sp_anniu_14_4", BaseResource.GetSprite("toggleOn").name);
            Assert.Equal("charactermenu3_04_gn_shuju_0", BaseResource.GetSprite("dataItemBG").name);
            // A missing key gives null for both sprites and textures rather than throwing.
            Assert.Null(BaseResource.GetSprite("missing"));
            Assert.Equal(1000, BaseResource.GetTexture("BackGround").width);
            Assert.Null(BaseResource.GetTexture("missing"));
        }

        [Fact]
        public void BuildingNamesKeepTheFirstLineOfEveryThree_AtMost224_AndLoadAgainAfterAFailure()
        {
            // The test points the bundle folder at an empty temporary folder. With no name file
            // there, the table stays empty, and index 0 is reported against the range 0 to -1.
            string folder = Directory.CreateTempSubdirectory("bundles").FullName;
            string bundles = ResLoader.BundleFolder;
            try
            {
                ResLoader.BundleFolder = folder;
                BaseResource.buildingNames_.Clear();
                BaseResource.LoadBuildingNames();
                Assert.Equal("erro key-0 invalid: larger than dic size 0--1", BaseResource.GetBuildingName(0));

                File.WriteAllLines(Path.Combine(folder, "BuildingBlock_language.txt"), Enumerable.Range(0, 226 * 3).Select(i => $"{i / 3}-{i % 3}"));
                BaseResource.LoadBuildingNames();
                Assert.Equal(224, BaseResource.buildingNames_.Count);
                Assert.Equal("1-0", BaseResource.GetBuildingName(1));
                Assert.Equal("223-0", BaseResource.GetBuildingName(223));
                // 224 names cover keys 0 to 223, so key 224 is past the end.
                Assert.Equal("erro key-224 invalid: larger than dic size 0-223", BaseResource.GetBuildingName(224));
                Assert.Equal("error key--1 invalid: less than zero", BaseResource.GetBuildingName(-1));
            }
            finally
            {
                // The real folder and table are restored, so later tests see the usual building
                // names.
                ResLoader.BundleFolder = bundles;
                BaseResource.buildingNames_.Clear();
                BaseResource.LoadBuildingNames();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LifeSkillNamesAnswerOutOfRangeKeysWithTheirErrorText()
        {
            Assert.Equal("杂学", BaseResource.GetLifeSkillName(15));
            // The life-skill table holds keys 0 to 15. Key 16 gets the upper-bound text and -1
            // gets the negative-key text.
            Assert.Equal("erro key-16 invalid: larger than dic size 0-15", BaseResource.GetLifeSkillName(16));
            Assert.Equal("error key--1 invalid: less than zero", BaseResource.GetLifeSkillName(-1));
        }

        [Fact]
        public void WidgetsAreBuiltFromTheLoadedParts()
        {
            GameObject window = BaseResource.PopWindow();
            // The window starts inactive, and its MainWindow is 1200x720.
            Assert.False(window.activeSelf);
            Assert.Equal(new Vector2(1200, 720), window.transform.Find("MainWindow").GetComponent<RectTransform>().sizeDelta);
            // The window comes in from its offset, and goes out to it.
            Assert.True(window.transform.Find("animIn").GetComponent<DOTweenAnimation>().isFrom);
            Assert.False(window.transform.Find("animOut").GetComponent<DOTweenAnimation>().isFrom);

            // Parts are reached by key through Refers. The button's image, pressed sprite, label
            // and text rect come from the loaded resources.
            var button = BaseResource.GetNormalButton("ok").GetComponent<Refers>();
            Assert.Equal("sp_newgame_anniu_2_0", button.CGet<Image>("btnImg").sprite.name);
            Assert.Equal("sp_newgame_anniu_3_0", button.CGet<Button>("button").spriteState.pressedSprite.name);
            Assert.Equal("TEXT", button.CGet<TextMeshProUGUI>("textLabel").text);
            Assert.Same(button.transform, button.CGet<RectTransform>("textRect").parent);

            var toggle = BaseResource.GetToggle("switch").GetComponent<Refers>();
            // The toggle's highlight is the same Image stored under highLightImg. Its label shows
            // the text passed in, centred.
            Assert.Same(toggle.CGet<Image>("highLightImg"), toggle.CGet<AToggle>("toggle").highLight);
            Assert.Equal("switch", toggle.CGet<TextMeshProUGUI>("textLabel").text);
            Assert.Equal(TextAlignmentOptions.Center, toggle.CGet<TextMeshProUGUI>("textLabel").alignment);

            var item = BaseResource.GetShowItem("item").GetComponent<Refers>();
            Assert.Equal("charactermenu3_04_gn_shuju_0", item.CGet<Image>("itemImg").sprite.name);
            Assert.False(item.CGet<Image>("highLightedImg").gameObject.activeSelf);

            // Each of these calls builds a new object rather than returning a shared one.
            Assert.NotSame(BaseResource.GetTextObj(), BaseResource.GetTextObj());
            Assert.NotNull(BaseResource.GetScrollBar().GetComponent<Scrollbar>());
            Assert.NotSame(BaseResource.GetSliderBar(), BaseResource.GetSliderBar());
        }
    }
}
