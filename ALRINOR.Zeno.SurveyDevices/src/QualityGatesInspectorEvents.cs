/*
 * Delegate type reporting whether quality limits are currently exceeded.
 */
namespace ALRINOR.Zeno
{
    internal abstract class QualityGatesInspectorEvents
    {
        public delegate void OnLimitsExceededStateMessageEventHandler(bool bLimitsExceeded);
    }
}
