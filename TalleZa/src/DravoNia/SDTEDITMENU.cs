/*
 * Defines a void callback type that takes one boolean flag for enabling or disabling gesture
 * handling.
 */
using LorreDex;
using System.Runtime.InteropServices;

namespace DravoNia
{
    public delegate void _IFeatureToolbarEvents_EnableGestureHandlingEventHandler([In] bool bEnable);
}
