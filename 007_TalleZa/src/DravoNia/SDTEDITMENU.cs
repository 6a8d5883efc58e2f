using LorreDex;
using System.Runtime.InteropServices;

namespace DravoNia
{
    /// <summary>
    /// The native toolbar raises this with the flag telling handlers whether to turn gesture
    /// handling on or off.
    /// </summary>
    [TypeIdentifier("9b028e4a-c948-4260-8732-b8776f03aacb", "DravoNia._IFeatureToolbarEvents_EnableGestureHandlingEventHandler")]
    public delegate void _IFeatureToolbarEvents_EnableGestureHandlingEventHandler([In] bool bEnable);
}
