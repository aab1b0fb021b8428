/*
 * Registers a game mod plugin that patches two game methods through Harmony on load and removes
 * the patches on unload. A postfix on the first UIManager method whose name contains "IsInStack"
 * returns true for UI elements with Id -1. A postfix on UI_ResourceBar's Awake adds a "Steward"
 * button, cloned from the VillagerDetail button, that shows the UI from TestUI.GetTestUI.
 * Initialize also loads resources and settings, and Dispose saves settings before unpatching.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using TaiwuModdingLib.Core.Plugin;
using CaldaNia;
using System;
using UnityEngine.UI;
using GameData.Domains.World;


namespace CaldaNia
{
    [PluginConfig("TestSteward", "Welrerel", "0.1")]
    public class TestSteward : TaiwuRemakeHarmonyPlugin
    {
        public override void Dispose()
        {
            //在mod卸载时触发
            MyTools.Log("plugin quit");
            //在mod卸载前保存所有设置
            TestUI.SaveConfig();
            // UnpatchSelf removes the patches made through this plugin's Harmony instance;
            // settings are saved just before.
            this.HarmonyInstance.UnpatchSelf();
        }

        //初始化mod
        public override void Initialize()
        {
            
            //Mod UI patch
            var UICleaner = AccessTools.FirstMethod(typeof(UIManager), it => it.Name.Contains("IsInStack"));
            // Type.GetMethod with only a name finds public methods only, so the postfix must stay
            // a public method named patchUIManager.
            var postfix_UICleaner = typeof(Patch).GetMethod("patchUIManager");
            base.HarmonyInstance.Patch(UICleaner, postfix:new HarmonyMethod(postfix_UICleaner));
            MyTools.Log("UIManger patched");

            //资源加载
            Loader.LoadRes();

            //Mod Settings patch
            TestUI.modIdStr = base.ModIdStr;
            TestUI.SetConfig();

            // FirstMethod takes the first method whose name merely contains "Awake". Loader.Patch
            // becomes its postfix and runs after each call.
            var loaderMethod = AccessTools.FirstMethod(typeof(UI_ResourceBar), it => it.Name.Contains("Awake")); 
            var postfixMethod = typeof(Loader).GetMethod("Patch");
            base.HarmonyInstance.Patch(loaderMethod, postfix: new HarmonyMethod(postfixMethod));

            // Assigned after patching; Loader.Patch does not read it.
            Loader.modRootFolder = ModManager.GetModRootFolder();
            MyTools.Log("Loader patched");

        }

        public override void OnModSettingUpdate()
        {

        }

        //加载存档时的回调函数
        public override void OnLoadedArchiveData()
        {
            base.OnLoadedArchiveData();
            MyTools.Log("OnLoadedArchiveData");
        }

    }

    public class Patch
    {
        /// <summary>
        /// Harmony hands the patched method's return value in as __result, and assigning it here
        /// changes what callers get. Only elements with Id -1 are set to true; all others keep the
        /// original value, which is logged before and after.
        /// </summary>
        public static void patchUIManager(UIElement element, ref bool __result)
        {
            MyTools.Log("start cleaning UI, result = " + __result.ToString());
            if (element.Id == -1)
            {
                MyTools.Log("found custom UI");

                __result = true;
            }
            MyTools.Log("start cleaning UI, result = " + __result.ToString());
            MyTools.Log("-------------------");

        }
    }
}

namespace CaldaNia
{
    //资源加载模块
    public class Loader
    {
        public static string modRootFolder = "";

        //每个方法只进行单次patch，第一次正常加载，当UI_ResourceBar活跃时修改

        private static GameObject layerPart = null;
        public static GameObject thisLoader = null;
        private bool isStarted_ = false;
        private bool srcLoaded_ = false;
        //读取资源目录，并且存入信息
        public static void LoadRes()
        {
            MyTools.Log("load resource");
            BaseResource.InitResource();
            
            MyTools.Log("src loaded");
        }
        /// <summary>
        /// Walks a fixed child path, child 1 then its child 0, to the button row and narrows its
        /// spacing. If a Steward button already exists, only its tooltip and click handler are set
        /// again; otherwise one is cloned, so repeated Awake calls add no duplicate.
        /// </summary>
        public static void Patch(UI_ResourceBar __instance)
        {
            
            MyTools.Log("-----------------------");
            
            RectTransform curRect = __instance.GetComponent<RectTransform>();
            RectTransform layerGroupRect = curRect.GetChild(1).GetChild(0).GetComponent<RectTransform>();

            // 调整间距以适配新按钮
            var group = layerGroupRect.GetComponent<HorizontalLayoutGroup>();
            group.spacing = 10f;
            var buttonGroup = layerGroupRect.GetChild(layerGroupRect.Find("Steward") != null ? 3 : 2);
            // The third child of the group, not counting a Steward button already added first, is
            // hidden, which frees room for the new button together with the smaller spacing.
            if (buttonGroup != null && buttonGroup.gameObject.activeSelf)
            {
                MyTools.Log("Object status:" + buttonGroup.name);
                buttonGroup.gameObject.SetActive(false);
            }
        
            //利用太吾本来的UI组件进行改建
            GameObject clonePart = layerGroupRect.Find("VillagerDetail").gameObject;

            var stewardButton = layerGroupRect.transform.Find("Steward");//防止重复生成
            if(stewardButton != null)
            {
                var stwdBtn = stewardButton.GetComponent<CButton>();
                var stwdTip = stewardButton.GetComponent<MouseTipDisplayer>();
                // Both branches set the same two tooltip strings and the same click handler, so a
                // reused button ends up like a new one.
                stwdTip.PresetParam = new string[2];
                stwdTip.PresetParam[0] = "太吾管家";
                stwdTip.PresetParam[1] = "终于有点用了";
                if (stwdBtn != null)
                {
                    // 设置button的点击事件
                    stwdBtn.ClearAndAddListener(() =>
                    {

                        UIManager.Instance.ShowUI(TestUI.GetTestUI());// 显示一个UI，传入的参数是通过Mod获取到的
                    });
                }
            }
            else
            {
                MyTools.Log("garbage destroyed");
                // The clone goes first in the row and is named "Steward", the name the Find checks
                // use on later calls. That first position is also why the hidden button's index
                // moves from 2 to 3.
                var newObject = GameObject.Instantiate(clonePart, layerGroupRect);
                newObject.transform.SetSiblingIndex(0);
                newObject.name = "Steward";
                var newStwdBtn = newObject.GetComponent<CButton>();
                var newStwdTip = newObject.GetComponent<MouseTipDisplayer>();
                newStwdTip.PresetParam = new string[2];
                newStwdTip.PresetParam[0] = "太吾管家";
                newStwdTip.PresetParam[1] = "终于有点用了";
                if (newStwdBtn != null)
                {
                    // 设置button的点击事件
                    newStwdBtn.ClearAndAddListener(() =>
                    {

                        UIManager.Instance.ShowUI(TestUI.GetTestUI());// 显示一个UI，传入的参数是通过Mod获取到的
                    });
                }
            }
            MyTools.Log("-----------------------");
        }
    }
}
