/*
 * Holds the plugin's identity and the Harmony instance whose patches are grouped under its GUID.
 */
using HarmonyLib;

namespace UnknownReward
{
    public static class PInfo
    {
        public const string GUID = "garlatia.unknownreward";
        public const string Name = "Unknown Reward";
        public const string version = "1.0.0";
        public static readonly Harmony harmony = new Harmony(PInfo.GUID);
    }
}
