/*
 * Declares a second IDispatch-only COM event interface, with its own Guid, whose Project event
 * passes one string.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraFen
{
    [Guid("F00D95E6-17E0-4b23-B3B3-D920890F0EAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IMidaLiaPPAutomationEvents
    {
        void Project(String strProject);
    }
}
