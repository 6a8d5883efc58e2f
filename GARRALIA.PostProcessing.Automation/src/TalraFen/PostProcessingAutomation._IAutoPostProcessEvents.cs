/*
 * Declares an IDispatch-only COM event interface whose single Project event passes one string.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraFen
{
    [Guid("E489CA8E-6D86-4d86-9046-A5CA0E970D2C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IAutoPostProcessEvents
    {
        void Project(String strProject);
    }
}
