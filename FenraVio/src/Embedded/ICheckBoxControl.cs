/*
 * Declares the COM check-box control interface, which adds multiline, required-field, tristate and
 * auto-reset settings to IInputControl, each addressed by a fixed dispatch ID.
 */
using System;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using FenraVio;

namespace FenraVio
{
    [Guid("8293C288-9AE9-4935-9E6F-3A4ADD009FFC")]
    [ComImport]
    public interface ICheckBoxControl : IInputControl
    {
        [DispId(3)]
        bool Multiline { get; set; }
        [DispId(4)]
        REQUIRED_FIELD RequiredField { get; set; }
        [DispId(5)]
        bool Tristate { get; set; }
        [DispId(6)]
        bool AutoReset { get; set; }
    }
}
