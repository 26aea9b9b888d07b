/*
 * Loads as the BepInEx plugin. Startup stores the logger, keeps the object alive and hidden across
 * scene loads, registers this assembly's entities with the sideloader, applies all its Harmony
 * patches and turns on the watermark if that optional plugin is present. Destruction removes the
 * patches.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using LBoL.Core;
using LBoLEntitySideloader;
using LBoLEntitySideloader.Resource;
using UnityEngine;

namespace UnknownReward
{
    [BepInPlugin(PInfo.GUID, PInfo.Name, PInfo.version)]
    [BepInDependency("neo.lbol.frameworks.entitySideloader", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("neo.lbol.tools.watermark", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInProcess("LBoL.exe")]
    public class BepinexPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// This is the same instance as PInfo.harmony, so UnpatchSelf removes only the patches made
        /// under this GUID.
        /// </summary>
        private static readonly Harmony harmony = PInfo.harmony;
        internal static ManualLogSource log;
        internal static TemplateSequenceTable sequenceTable = new TemplateSequenceTable(0);
        internal static IResourceSource embeddedSource = new EmbeddedSource(System.Reflection.Assembly.GetExecutingAssembly());
        internal static DirectorySource directorySource = new DirectorySource(PInfo.GUID, "");

        private void Awake()
        {
            BepinexPlugin.log = base.Logger;
            DontDestroyOnLoad(this.gameObject);
            this.gameObject.hideFlags = HideFlags.HideAndDontSave;

            EntityManager.RegisterSelf();
            harmony.PatchAll();

            // The watermark is a soft dependency and may be missing, so the wrapper is called only
            // after its GUID is found.
            if (BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("neo.lbol.tools.watermark")) WatermarkWrapper.ActivateWatermark();
        }

        private void OnDestroy()
        {
            if (harmony != null) harmony.UnpatchSelf();
        }
    }
}
