/*
 * Declares a COM-visible interface with one read-only boolean property, DellComputer, on dispatch
 * ID 1.
 */
using System;

namespace MidaLia.UniversalDataForms
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("F110790D-14AC-4ADE-95E0-37C845AB3EA4")]
    public interface ISystemInfo
    {
        [System.Runtime.InteropServices.DispId(1)]
        bool DellComputer { get; }
    }
}
