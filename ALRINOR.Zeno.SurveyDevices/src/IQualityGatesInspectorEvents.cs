/*
 * Exposes the event for changes in the limits-exceeded state.
 */
namespace ALRINOR.Zeno
{
    internal interface IQualityGatesInspectorEvents
    {
        event QualityGatesInspectorEvents.OnLimitsExceededStateMessageEventHandler OnLimitsExceededStateChanged;
    }
}
