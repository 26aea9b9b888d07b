// Stand-in for the watermark plug-in.
namespace AddWatermark
{
    public static class API
    {
        public static bool Active;

        public static void ActivateWatermark() => Active = true;
    }
}
