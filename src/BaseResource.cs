/*
 * Loads UI prefabs, sprite atlases and text through ResLoader, caches them in static fields, and
 * builds buttons, toggles, list items and a pop-up window from those caches. InitResource resets
 * the caches and starts the loads; the settlement prefab and three atlas callbacks each call
 * CheckSrcReady, and the fourth call sets the ready flag that PopWindow checks. The prefabs
 * PrepareMaterial loads are not counted, yet the button, toggle and item builders clone their text
 * from optionView, so that load must have finished first. Builders register their parts in a
 * Refers component under string keys that callers read back with CGet. The rest holds tables of
 * display strings and keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;


namespace CaldaNia
{
    /// <summary>
    /// Every member is static, so caches, templates and tables are shared by all callers for as
    /// long as the class is loaded.
    /// </summary>
    public class BaseResource
    {
        //---------------------------------------------UI---------------------------------------------//

        public static GameObject settlement = null;
        /// <summary>
        /// Filled by PrepareMaterial's callback: optionView is the template source for the text,
        /// scroll bar and slider clones, and scrollView supplies the font.
        /// </summary>
        public static GameObject scrollView = null;
        public static GameObject optionView = null;
        /// <summary>
        /// Lazy template caches: each is found in optionView on first use and after that is only
        /// cloned, never handed out itself.
        /// </summary>
        static GameObject verticalScrollBar = null;
        static GameObject textObj = null;
        static GameObject sliderBar = null;

        //---------------------------------------------Load source---------------------------------------------//

        static TMP_FontAsset font_ = null;
        /// <summary>
        /// Sprites are keyed by the short names chosen in the atlas callbacks; textures are keyed
        /// by the object names of CRawImage children of the settlement prefab.
        /// </summary>
        static Dictionary<string, Sprite> loadedSprites_ = new Dictionary<string, Sprite>();
        static Dictionary<string, Texture> loadedTextures_ = new Dictionary<string, Texture>();
        static bool isSrcLoaded_ = false;
        /// <summary>
        /// Counts the finished loads that count toward readiness; it reaches 4 after the settlement
        /// prefab and the three atlases.
        /// </summary>
        static int loadedCnt_ = 0;
        static List<string> neededSprites_ = new List<string>();
        static List<string> neededTextures_ = new List<string>();

        public static void PrepareMaterial()
        {
            // Routes each prefab by object name. Unlike InitResource's callback, it never calls
            // CheckSrcReady, so these loads do not count toward the ready flag.
            void OnPrefabLoaded(GameObject obj)
            {
                if (obj.name == "UI_SettlementInformation") settlement = obj;
                else if (obj.name == "UI_ModPanel") optionView = obj;
                else scrollView = MyTools.GetChild(obj, "SelectBookScroll").gameObject;
            }
            // If this prefab's object is named neither UI_SettlementInformation nor UI_ModPanel,
            // it takes the else branch and must contain a SelectBookScroll child.
            string resPath = "RemakeResources/Prefab/Views/Reading/UI_Reading";
            ResLoader.Load<GameObject>(resPath, OnPrefabLoaded);
            resPath = "RemakeResources/Prefab/Views/UI_ModPanel";
            ResLoader.Load<GameObject>(resPath, OnPrefabLoaded);
        }

        /// <summary>
        /// Always returns true once the loads are started, so the result says nothing about
        /// completion. Readiness shows through PopWindow, which returns null until all four counted
        /// loads are in.
        /// </summary>
        public static bool InitResource()
        {
            // The counter, the ready flag and both caches are reset so a second call starts clean.
            // Without the Clear calls the callbacks would throw on the Add of a key that is already
            // present.
            loadedCnt_ = 0;
            isSrcLoaded_ = false;
            loadedSprites_.Clear();
            loadedTextures_.Clear();
            PrepareMaterial();
            string resPath = "RemakeResources/Prefab/Views/UI_SettlementInformation";
            // OnPrefabLoaded here is InitResource's own local function, declared below, which
            // caches textures and counts one load; it is not the one inside PrepareMaterial.
            ResLoader.Load<GameObject>(resPath, OnPrefabLoaded);
            //asset bundle
            //资源解包，如果包含assestbundle，可以从那里提取
            string path;
            path = "atlas_remaketmp_charactermenu_team.uab";
            // Each atlas callback maps sprite names in the packed atlas to the short keys used by
            // GetSprite, then reports one finished load. A name the atlas lacks yields a null
            // entry, which ShowResources then logs.
            ResLoader.Load<AssetBundle>(path,
                bundle =>
                {
                    var atlas = bundle.LoadAsset<SpriteAtlas>("assets/atlas/packers/remaketmp_charactermenu_team.spriteatlas");
                    loadedSprites_.Add("dataItemBG", atlas.GetSprite("charactermenu3_04_gn_shuju_0"));
                    loadedSprites_.Add("sorArray", atlas.GetSprite("charactermenu3_08_gn_fuxing_6"));
                    loadedSprites_.Add("longItemBG", atlas.GetSprite("charactermenu3_08_gn_fuxing_4"));
                    loadedSprites_.Add("longGrayBG", atlas.GetSprite("charactermenu3_04_gn_shuju_1"));
                    loadedSprites_.Add("outLine", atlas.GetSprite("charactermenu3_08_gn_fuxing_5"));
                    loadedSprites_.Add("chinaUnicom", atlas.GetSprite("charactermenu3_04_gn_xiaobujian"));
                    loadedSprites_.Add("titleInTableView", atlas.GetSprite("charactermenu3_04_gn_biaoti"));
                    loadedSprites_.Add("itemOutLine", atlas.GetSprite("charactermenu3_04_gn_shuju_3"));
                    CheckSrcReady();
                }
                );

            path = "atlas_remaketmp_charactermenu.uab";
            ResLoader.Load<AssetBundle>(path,
                bundle =>
                {
                    var atlas = bundle.LoadAsset<SpriteAtlas>("assets/atlas/packers/remaketmp_charactermenu.spriteatlas");
                    loadedSprites_.Add("btnImg", atlas.GetSprite("charactermenu3_01_gn_anniu_0_0"));
                    loadedSprites_.Add("btnHighlight", atlas.GetSprite("charactermenu3_01_gn_anniu_0_1"));
                    loadedSprites_.Add("charIcon", atlas.GetSprite("charactermenu3_01_gn_yijitubiao_0_0"));
                    loadedSprites_.Add("buildingIcon", atlas.GetSprite("charactermenu3_01_gn_yijitubiao_6_0"));
                    loadedSprites_.Add("shopIcon", atlas.GetSprite("charactermenu3_01_gn_yijitubiao_3_0"));
                    CheckSrcReady();
                }
                );
            path = "atlas_common.uab";
            ResLoader.Load<AssetBundle>(path,
                bundle =>
                {
                    var atlas = bundle.LoadAsset<SpriteAtlas>("assets/atlas/packers/common.spriteatlas");
                    loadedSprites_.Add("button", atlas.GetSprite("sp_newgame_anniu_2_0"));
                    loadedSprites_.Add("wideButton", atlas.GetSprite("sp_newgame_anniu_5_0"));
                    loadedSprites_.Add("buttonHighLighted", atlas.GetSprite("sp_newgame_anniu_2_1"));
                    loadedSprites_.Add("wideButtonHighLighted", atlas.GetSprite("sp_newgame_anniu_5_1"));
                    loadedSprites_.Add("buttonClicked", atlas.GetSprite("sp_newgame_anniu_3_0"));
                    loadedSprites_.Add("upSign", atlas.GetSprite("sp_newgame_zhuangshi_0_0"));
                    loadedSprites_.Add("downSign", atlas.GetSprite("sp_newgame_zhuangshi_0_2"));
                    loadedSprites_.Add("labelBack", atlas.GetSprite("sp_03_gn_siji_2"));
                    loadedSprites_.Add("array", atlas.GetSprite("sp_newgame_jiantou"));
                    loadedSprites_.Add("titleBox", atlas.GetSprite("sp_04_renwumingcheng"));
                    loadedSprites_.Add("taiwuSteward", atlas.GetSprite("sp_popup_window_14"));
                    loadedSprites_.Add("toggle", atlas.GetSprite("sp_anniu_14_0"));
                    loadedSprites_.Add("toggleHighLight", atlas.GetSprite("sp_anniu_14_2"));
                    loadedSprites_.Add("toggleOn", atlas.GetSprite("sp_anniu_14_4"));
                    CheckSrcReady();
                }
                );
            // Records the settlement prefab and caches each CRawImage texture under that image's
            // object name; PopWindow relies on UIMask and BackGround being among them. Image names
            // must be unique, since Dictionary.Add throws on a repeated key.
            void OnPrefabLoaded(GameObject obj)
            {
                if (obj.name == "UI_SettlementInformation")
                {
                    settlement = obj;
                }
                var imgs = obj.GetComponentsInChildren<CRawImage>();
                foreach (var img in imgs)
                {
                    loadedTextures_.Add(img.name, img.texture);
                }
                CheckSrcReady();
            };
            // Building names load on their own and are not counted by CheckSrcReady, so
            // GetBuildingName can return its range message while they are still loading.
            LoadBuildingNames();
            return true;
        }

        /// <summary>
        /// Uses == rather than &gt;=, so the flag and the log run once per InitResource. After the
        /// reset, loads one to three only count up, the fourth sets isSrcLoaded_ and calls
        /// ShowResources, and any further call passes 4 and does nothing.
        /// </summary>
        private static void CheckSrcReady()
        {
            loadedCnt_++;
            if (loadedCnt_ == 4)
            {
                isSrcLoaded_ = true;
                ShowResources();
            }
        }

        /// <summary>
        /// Logs one line per cached entry saying whether its value is null; for example, a sprite
        /// name missing from its atlas prints True.
        /// </summary>
        static void ShowResources()
        {
            foreach (var tex in loadedTextures_)
            {
                MyTools.Log(tex.Key + "is null? " + (tex.Value == null).ToString());
            }
            MyTools.Log("----------------------");
            foreach (var s in loadedSprites_)
            {
                MyTools.Log(s.Key + "is null? " + (s.Value == null).ToString());
            }
        }

        /// <summary>
        /// Returns null until the counted loads finish. Otherwise it returns a new inactive wrapper
        /// holding MainWindow and two paused tweens, which the caller has to activate and play
        /// itself.
        /// </summary>
        public static GameObject PopWindow(DOTweenAnimationType inType = DOTweenAnimationType.Move, DOTweenAnimationType outType = DOTweenAnimationType.Move)
        {
            if (!isSrcLoaded_) return null;
            //创建图片最大的底部
            GameObject wrapper = new GameObject("editMyName");
            wrapper.SetActive(false);
            RectTransform wrapperRect = wrapper.AddComponent<RectTransform>();
            // Anchors at 0 and 1 with a zero sizeDelta stretch the wrapper over its parent, and
            // with raycastTarget on, its mask image catches clicks meant for anything behind the
            // window.
            wrapperRect.anchorMin = Vector2.zero;
            wrapperRect.anchorMax = Vector2.one;
            wrapperRect.sizeDelta = Vector2.zero;
            wrapper.transform.localScale = Vector3.one;
            RawImage wrapperRawImg = wrapper.AddComponent<RawImage>();
            wrapperRawImg.texture = loadedTextures_["UIMask"];
            wrapperRawImg.raycastTarget = true;
            //创建窗口的最顶部
            GameObject mainWindow = new GameObject("MainWindow");
            RectTransform mainRect = mainWindow.AddComponent<RectTransform>();
            Vector2 center = new Vector2(0.5f, 0.5f);
            Extentions.SetPivot(mainRect, center);
            mainRect.anchorMin = center;
            mainRect.anchorMax = center;
            mainWindow.transform.SetParent(wrapper.transform);
            RawImage mainRawImg = mainWindow.AddComponent<RawImage>();
            mainRawImg.texture = loadedTextures_["BackGround"];
            // MainWindow is 1.2 times the background texture, so 800x600 gives 960x720. With both
            // anchors at the centre, that size is absolute rather than relative to the parent.
            mainRect.sizeDelta = new Vector2(mainRawImg.texture.width * 1.2f, mainRawImg.texture.height * 1.2f);
            // MainWindow itself takes no raycasts, so clicks on empty window area fall through to
            // the wrapper's mask.
            mainRawImg.raycastTarget = false;
            //创建进入动画和出去动画
            GameObject inAnimePanel = new GameObject("AnimeIn");
            GameObject outAnimeObj = new GameObject("AnimeOut");
            inAnimePanel.transform.SetParent(wrapper.transform);
            outAnimeObj.transform.SetParent(wrapper.transform);
            var inAnimation = inAnimePanel.AddComponent<DOTweenAnimation>();
            // Setting a component's name renames its GameObject, so the holders end up named
            // animIn and animOut rather than AnimeIn and AnimeOut.
            inAnimation.name = "animIn";
            var outAnimation = outAnimeObj.AddComponent<DOTweenAnimation>();
            outAnimation.name = "animOut";

            inAnimation.animationType = DOTweenAnimationType.Move;
            inAnimation.endValueV3 = new Vector3(0, 1500, 0);
            inAnimation.duration = 0.2f;
            inAnimation.easeType = Ease.Linear;

            outAnimation.animationType = DOTweenAnimationType.Move;
            outAnimation.endValueV3 = new Vector3(0, -1500, 0);
            outAnimation.duration = 0.2f;
            outAnimation.easeType = Ease.Linear;

            // Both tweens drive the inner MainWindow rect rather than their own holder objects.
            // Both are relative moves: MainWindow eases in from 1500 units above to wherever it
            // sits when the tween plays, and out from there to 1500 units below.
            outAnimation.targetIsSelf = inAnimation.targetIsSelf = false;
            outAnimation.isRelative = inAnimation.isRelative = true;
            inAnimation.isFrom = true;
            outAnimation.isFrom = false;
            outAnimation.isValid = inAnimation.isValid = true;
            outAnimation.target = inAnimation.target = mainRect;
            outAnimation.targetGO = inAnimation.targetGO = mainWindow;
            inAnimation.targetType = outAnimation.targetType = TargetType.RectTransform;
            // With autoKill off, both tweens survive completion, so the window can be shown and
            // hidden repeatedly. With autoPlay off, nothing moves until the caller plays them.
            inAnimation.autoKill = outAnimation.autoKill = false;
            inAnimation.autoPlay = outAnimation.autoPlay = false;
            return wrapper;
        }

        /// <summary>
        /// Each call returns a fresh clone of the cached template, so optionView must have loaded
        /// first.
        /// </summary>
        public static GameObject GetScrollBar()
        {
            if (verticalScrollBar == null)
            {
                verticalScrollBar = MyTools.GetChild(optionView.transform, "VerticalScrollbar").gameObject;
            }
            return GameObject.Instantiate(verticalScrollBar);
        }

        public static GameObject GetTextObj()
        {
            if (textObj == null)
            {
                // The template is found by child position 4, 3, 0, 0 in the mod panel prefab; a
                // change in the prefab's child order changes which object is cloned.
                textObj = optionView.transform.GetChild(4).GetChild(3).GetChild(0).GetChild(0).gameObject;
            }
            return GameObject.Instantiate(textObj);
        }

        public static GameObject GetSliderBar()
        {
            if (sliderBar == null)
            {
                // Found by child position 5, 3, with the same dependence on the prefab's layout as
                // GetTextObj.
                sliderBar = optionView.transform.GetChild(5).GetChild(3).gameObject;
            }
            return GameObject.Instantiate(sliderBar);
        }

        /// <summary>
        /// Builds a GetButton object and fills in its normal, highlighted and pressed sprites; if
        /// the sprite cache is not loaded, all three stay null.
        /// </summary>
        public static GameObject GetNormalButton(string name = "newButton")
        {
            GameObject wrap = GetButton(name);
            var refers = wrap.GetComponent<Refers>();
            refers.CGet<Image>("btnImg").sprite = GetSprite("button");
            // SpriteState is a struct, so this is a copy; the edits take effect only through the
            // assignment back onto the button two lines down.
            var state = refers.CGet<Button>("button").spriteState;
            state.highlightedSprite = GetSprite("buttonHighLighted");
            state.pressedSprite = GetSprite("buttonClicked");
            refers.CGet<Button>("button").spriteState = state;

            return wrap;
        }

        /// <summary>
        /// Builds a non-interactive labelled item. Its Refers keys are self, itemImg, textRect,
        /// textLabel, highLightedRect and highLightedImg.
        /// </summary>
        public static GameObject GetShowItem(string name = "newShowItem")
        {
            GameObject wrap = new GameObject(name);
            RectTransform selfRect = wrap.AddComponent<RectTransform>();
            Refers refers = wrap.AddComponent<Refers>();
            refers.AddMono(selfRect, "self");
            Image itemImg = wrap.AddComponent<Image>();
            refers.AddMono(itemImg, "itemImg");
            // Setting the Image's name renames wrap itself, so the item is called Label while its
            // text still shows the name argument.
            itemImg.name = "Label";
            itemImg.sprite = GetSprite("dataItemBG");
            itemImg.enabled = true;
            itemImg.raycastTarget = false;
            // This local hides the static template field of the same name and holds a fresh clone.
            GameObject textObj = GetTextObj();
            textObj.name = "textLabel";
            RectTransform textRect = textObj.GetComponent<RectTransform>();
            // SetParent without a second argument keeps the clone's world position, unlike
            // GetButton and GetToggle, which pass false.
            textRect.SetParent(refers.CGet<RectTransform>("self"));
            (textRect.anchorMin,
            textRect.anchorMax) =
                (new Vector2(0.5f, 0.5f),
                 new Vector2(0.5f, 0.5f));
            Extentions.SetPivot(textRect, new Vector2(0.5f, 0.5f));

            refers.AddMono(textRect, "textRect");

            TextMeshProUGUI label = textObj.GetComponent<TextMeshProUGUI>();
            label.alignment = TextAlignmentOptions.Center;
            label.text = name;
            refers.AddMono(label, "textLabel");
            AddImg(wrap, "highLighted", false, ref refers);
            return wrap;
        }

        /// <summary>
        /// Builds an AButton with a label and leaves the button sprite empty for callers such as
        /// GetNormalButton to set. Its Refers keys are self, btnImg, textRect, textLabel and
        /// button.
        /// </summary>
        public static GameObject GetButton(string name = "newButton")
        {
            GameObject wrap = new GameObject(name);
            RectTransform selfRect = wrap.AddComponent<RectTransform>();
            Refers refers = wrap.AddComponent<Refers>();
            refers.AddMono(selfRect, "self");
            Image btnImg = wrap.AddComponent<Image>();
            refers.AddMono(btnImg, "btnImg");
            GameObject textObj = GetTextObj();
            textObj.name = "textLabel";
            RectTransform textRect = textObj.GetComponent<RectTransform>();
            refers.AddMono(textRect, "textRect");

            // false keeps the clone's local position and scale, so the centred anchors below place
            // it relative to the button.
            textRect.SetParent(selfRect, false);
            (textRect.anchorMin,
            textRect.anchorMax,
            textRect.pivot) =
                (new Vector2(0.5f, 0.5f),
                 new Vector2(0.5f, 0.5f),
                 new Vector2(0.5f, 0.5f));
            //被扩展的text组件的参数不太合理，在加入到toggle后位置不对，需要修改一下。组件基本属性可以用了
            TextMeshProUGUI label = textObj.GetComponent<TextMeshProUGUI>();
            label.text = "TEXT";
            label.horizontalAlignment = HorizontalAlignmentOptions.Center;
            label.verticalAlignment = VerticalAlignmentOptions.Middle;
            refers.AddMono(label, "textLabel");

            AButton aButton = wrap.AddComponent<AButton>();
            refers.AddMono(aButton, "button");
            // SpriteSwap changes btnImg's sprite per state from the button's spriteState, which
            // stays empty until a caller fills it.
            aButton.transition = Selectable.Transition.SpriteSwap;
            aButton.targetGraphic = btnImg;
            return wrap;
        }

        /// <summary>
        /// Builds an AToggle with a background image, an inactive highlight overlay and a centred
        /// label, and sets no sprites. Its Refers keys are self, toggle, toggleImg, highLightRect,
        /// highLightImg, textRect and textLabel.
        /// </summary>
        public static GameObject GetToggle(string name = "newToggle")
        {
            GameObject wrap = new GameObject(name);
            RectTransform selfRect = wrap.AddComponent<RectTransform>();
            Refers refers = wrap.AddComponent<Refers>();
            refers.AddMono(selfRect, "self");
            // AToggle.Awake runs here because wrap is active, so highLight is only assigned
            // afterwards.
            AToggle toggle = wrap.AddComponent<AToggle>();
            refers.AddMono(toggle, "toggle");
            Image toggleBGImg = wrap.AddComponent<Image>();
            refers.AddMono(toggleBGImg, "toggleImg");
            toggleBGImg.type = Image.Type.Sliced;
            toggleBGImg.raycastTarget = true;
            AddImg(wrap, "highLight", false, ref refers);
            // AddImg stored the overlay under the name passed plus Img, so this key must match the
            // highLight name used above.
            toggle.highLight = refers.CGet<Image>("highLightImg");
            GameObject textObj = GetTextObj();
            textObj.name = "textLabel";
            RectTransform textRect = textObj.GetComponent<RectTransform>();
            refers.AddMono(textRect, "textRect");

            // toggleImg sits on wrap itself, so the label is parented to wrap's own transform.
            textRect.SetParent(refers.CGet<Image>("toggleImg").transform, false);
            (textRect.anchorMin,
            textRect.anchorMax) =
                (new Vector2(0.5f, 0.5f),
                 new Vector2(0.5f, 0.5f));
            Extentions.SetPivot(textRect, new Vector2(0.5f, 0.5f));
            //确认不能修改，被扩展的text组件的参数不太合理，在加入到toggle后位置不对，需要修改一下。组件基本属性可以用了
            TextMeshProUGUI label = textObj.GetComponent<TextMeshProUGUI>();
            label.text = name;
            label.alignment = TextAlignmentOptions.Center;
            refers.AddMono(label, "textLabel");
            refers.CGet<Image>("toggleImg").raycastTarget = true;
            MyTools.Log("toggle created");

            return wrap;
        }

        static TMP_FontAsset GetFont()
        {
            if (font_ == null)
            {
                MyTools.Log("empty font");
                // The font is taken from the first TextMeshProUGUI found under the cached scroll
                // view and kept for all later calls. scrollView must already have loaded.
                font_ = scrollView.GetComponentInChildren<TextMeshProUGUI>().font;
            }
            return font_;
        }

        /// <summary>
        /// A missing key leaves sp null. The ternary uses Unity's overloaded comparison, so a
        /// destroyed sprite is also returned as a plain null.
        /// </summary>
        public static Sprite GetSprite(string name)
        {
            loadedSprites_.TryGetValue(name, out var sp);
            return sp != null ? sp : null;
        }

        /// <summary>
        /// Same lookup and null handling as GetSprite, over the texture cache.
        /// </summary>
        public static Texture GetTexture(string name)
        {
            loadedTextures_.TryGetValue(name, out var tex);
            return tex != null ? tex : null;
        }

        /// <summary>
        /// Type.GetFields without flags returns public fields only, static ones included, hence the
        /// IsStatic check. Non-static fields whose values compare unequal are logged for the first
        /// 20 only, while logCnt keeps counting past that.
        /// </summary>
        static T CompareComp<T>(T original, T dst) where T : Component
        {
            Type type = original.GetType();

            // 获取并输出字段
            var fields = type.GetFields();
            int logCnt = 0;
            foreach (var field in fields)
            {
                if (!field.IsStatic)
                {
                    if (field.GetValue(dst) != field.GetValue(original))
                    {
                        if (logCnt < 20) MyTools.Log($"name:{field.Name}, ori is {field.GetValue(original)}, dst is {field.GetValue(dst)}");
                        logCnt++;
                    }
                }
            }

            // 获取属性
            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                if (property.CanWrite)
                {
                    if (property.Name == "name") continue;
                    var dstValue = property.GetValue(dst);
                    var oriValue = property.GetValue(original);
                }
            }
            return dst;
        }

        /// <summary>
        /// Like CompareComp, but each of the first 20 differing fields is also copied from original
        /// onto dst; any difference after the 20th is neither logged nor copied. Returns dst.
        /// </summary>
        static T CompareCompAndCopy<T>(T original, T dst) where T : Component
        {
            Type type = original.GetType();

            // 获取并输出字段
            var fields = type.GetFields();
            int logCnt = 0;
            foreach (var field in fields)
            {
                if (!field.IsStatic)
                {
                    if (field.GetValue(dst) != field.GetValue(original))
                    {
                        if (logCnt < 20)
                        {
                            MyTools.Log($"name:{field.Name}, ori is {field.GetValue(original)}, dst is {field.GetValue(dst)}");
                            field.SetValue(dst, field.GetValue(original));
                            logCnt++;
                        }
                    }
                }
            }

            // 获取属性
            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                if (property.CanWrite)
                {
                    if (property.Name == "name") continue;
                    var dstValue = property.GetValue(dst);
                    var oriValue = property.GetValue(original);
                }
            }
            return dst;
        }

        /// <summary>
        /// Adds a child image named imgName, active as the flag says, and registers it as imgName
        /// plus Rect and imgName plus Img; for example, highLight gives highLightRect and
        /// highLightImg. It takes no raycasts, so as an overlay it does not block the button or
        /// toggle under it.
        /// </summary>
        static void AddImg(GameObject obj, string imgName, bool active, ref Refers refer)
        {

            GameObject highLightImgObj = new GameObject(imgName);
            highLightImgObj.SetActive(active);

            RectTransform rect_high = highLightImgObj.AddComponent<RectTransform>();
            refer.AddMono(rect_high, imgName + "Rect");

            rect_high.SetParent(obj.transform, false);
            Image highlight = highLightImgObj.AddComponent<Image>();

            highlight.type = Image.Type.Sliced;
            highlight.raycastTarget = false;

            refer.AddMono(highlight, imgName + "Img");
        }

        /// <summary>
        /// AnimCount follows the four values before it, so its value, 4, equals their count.
        /// </summary>
        public enum AnimType
        {
            MoveIn,
            MoveOut,
            FadeIn,
            FadeOut,
            AnimCount
        }

        //text cache
        public static Dictionary<int, string> buildingNames_ = new Dictionary<int, string>();

        public static void LoadBuildingNames()
        {
            // Returns if any name is already cached; a second call made before the first callback
            // has run still starts a load.
            if(buildingNames_.Count > 0)
                return;
            var path = "language_cn.uab";
            ResLoader.Load<AssetBundle>(path,
                bundle =>
                {
                    var bytes = bundle.LoadAsset<TextAsset>("BuildingBlock_language");
                    var info = bytes.text.Split('\n');
                    int cnt = 0;
                    for (int i = 0; i < info.Length && i < 224 * 3; i += 3)
                    {
                        // Keys arrive in order from 0, so the Contains check only matters when an
                        // earlier load has already filled some of them, as with two overlapping
                        // loads.
                        if (!buildingNames_.Keys.Contains(cnt)) buildingNames_.Add(cnt, info[i]);
                        cnt++;
                    }
                }
                );
        }

        /// <summary>
        /// Errors come back as text rather than as exceptions.
        /// </summary>
        public static string GetBuildingName(int key)
        {
            if (key < 0) { return $"error key-{key} invalid: less than zero"; }
            // With 224 names, key 224 returns the message ending 0-223. Before the names load the
            // count is 0, so every key of 0 or more gets the message ending 0--1.
            if (key > buildingNames_.Count - 1) { return $"erro key-{key} invalid: larger than dic size 0-{buildingNames_.Count - 1}"; }
            if (!buildingNames_.TryGetValue(key, out var name))
            {
                return string.Empty;
            }
            return name;
        }

        /// <summary>
        /// Thirteen entries, from Hateful6 at index 0 through Unfamiliar at 6 to Favorite6 at 12;
        /// FavoStr has the same count, so any index valid here is valid there.
        /// </summary>
        public static string[] FavoKeyStr = new string[]
        {
            "FavorabilityType_Hateful6",
            "FavorabilityType_Hateful5",
            "FavorabilityType_Hateful4",
            "FavorabilityType_Hateful3",
            "FavorabilityType_Hateful2",
            "FavorabilityType_Hateful1",
            "FavorabilityType_Unfamiliar",
            "FavorabilityType_Favorite1",
            "FavorabilityType_Favorite2",
            "FavorabilityType_Favorite3",
            "FavorabilityType_Favorite4",
            "FavorabilityType_Favorite5",
            "FavorabilityType_Favorite6",
         };

        public static string[] FavoStr = new string[]
        {
            "血仇",
            "痛恨",
            "憎恨",
            "仇视",
            "敌视",
            "鄙视",
            "陌路",
            "冷淡",
            "融洽",
            "热忱",
            "喜爱",
            "亲密",
            "不渝",
         };

        /// <summary>
        /// HealthStr and HealthTypeColors each have four entries, which the HealthLevel values 0 to
        /// 3 index.
        /// </summary>
        public static string[] HealthStr = new string[]
        {
            "垂危",
            "衰弱",
            "抱恙",
            "康健"
        };

        public static string[] HealthTypeColors = new string[]
        {
            "#c04f2d",
            "#aaa772",
            "#5e7b69",
            "#aec9e3",
        };

        public class HealthLevel
        {
            public static ushort dying = 0;
            public static ushort weak = 1;
            public static ushort uncomfortable = 2;
            public static ushort health = 3;
        }

        /// <summary>
        /// Seven entries, like HappinessKeyStr, so an index from 0 to 6 is valid in both.
        /// </summary>
        public static string[] HappinessStr = new string[]
        {
            "悲极",
            "痛苦",
            "沮丧",
            "寻常",
            "开怀",
            "欢喜",
            "乐极"
        };

        public static string[] HappinessKeyStr = new string[]
        {
            "HappinessType_Saddest",
            "HappinessType_Painful",
            "HappinessType_Depressed",
            "HappinessType_Normal",
            "HappinessType_Pleased",
            "HappinessType_Delighted",
            "HappinessType_Happiest"
        };

        /// <summary>
        /// Five entries, like BehaviorKeyStr below.
        /// </summary>
        public static string[] BehaviorStr = new string[]
        {
            "刚正",
            "仁善",
            "中庸",
            "叛逆",
            "唯我"
        };

        public static string[] BehaviorKeyStr = new string[]
        {
            "BehaviorType_Just",
            "BehaviorType_Kind",
            "BehaviorType_Even",
            "BehaviorType_Rebel",
            "BehaviorType_Egoistic"
        };


        /// <summary>
        /// Static initializers run in textual order, so this list must stay below the arrays it
        /// holds or it would capture nulls. Its second entry is HealthTypeColors, the colour
        /// strings.
        /// </summary>
        public static List<string[]> Keys = new List<string[]> { FavoKeyStr, HealthTypeColors, HappinessKeyStr, BehaviorKeyStr };

        /// <summary>
        /// cnt has the value 4, the number of values before it.
        /// </summary>
        public enum ItemType
        {
            data,
            title,
            button,
            toggle,
            cnt
        }

        /// <summary>
        /// Sixteen entries with contiguous keys 0 to 15.
        /// </summary>
        public static Dictionary<int, string> lifeSkillNames_ = new Dictionary<int, string>()
        {
            { 0, "音律" },
            { 1, "弈棋" },
            { 2, "诗书" },
            { 3, "绘画" },
            { 4, "术数" },
            { 5, "品鉴" },
            { 6, "锻造" },
            { 7, "制木" },
            { 8, "医术" },
            { 9, "毒术" },
            { 10, "织锦" },
            { 11, "巧匠" },
            { 12, "道法" },
            { 13, "佛学" },
            { 14, "厨艺" },
            { 15, "杂学" }
        };

        public static string GetLifeSkillName(int key)
        {
            if (key < 0) { return $"error key-{key} invalid: less than zero"; }
            // Key 16 returns the message ending 0-15. Since the keys are contiguous, the
            // empty-string branch below is reached only if an entry in range is removed from this
            // public dictionary.
            if (key > lifeSkillNames_.Count - 1) { return $"erro key-{key} invalid: larger than dic size 0-{lifeSkillNames_.Count - 1}"; }
            if (!lifeSkillNames_.TryGetValue(key, out var name))
            {
                return string.Empty;
            }
            return name;
        }
    }
}
