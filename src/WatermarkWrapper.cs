/*
 * The optional watermark call stays in a non-inlined method, so its assembly is needed only when
 * that method is called.
 */
using AddWatermark;

namespace UnknownReward
{
    class WatermarkWrapper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ActivateWatermark() => API.ActivateWatermark();
    }
}
