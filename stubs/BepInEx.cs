// Stand-in for the BepInEx plug-in loader.
namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute;
    public class BepInProcess(string ProcessName) : Attribute;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency(string DependencyGUID, BepInDependency.DependencyFlags Flags) : Attribute
    {
        public enum DependencyFlags { HardDependency, SoftDependency }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour { protected Logging.ManualLogSource Logger { get; } = new(); }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// In this stub the log source has no logging methods, unlike BepInEx's ManualLogSource.
    /// </summary>
    public class ManualLogSource { }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader { public static Dictionary<string, object> PluginInfos = new(); }
}
