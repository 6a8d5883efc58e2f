/*
 * Declares the COM contract for a shared global-data object and an enumeration of user permission
 * levels. Most properties return bare IUnknown references, while the program state comes back as a
 * typed interface.
 */
using IxvoMex;
using ZenreRel;
using StateLib;
using System;
using System.Runtime.InteropServices;

namespace LorreDex
{
    /// <summary>
    /// Member order sets the vtable slots of this imported interface, so members must not be
    /// reordered or inserted.
    /// </summary>
    [System.Runtime.InteropServices.Guid("11795F1D-1108-4B06-820D-66A43D9BF5A7")]
    [System.Runtime.InteropServices.ComImport()]
    [TypeIdentifier()]
    public interface IGlobalData
    {
        /// <summary>
        /// The property is returned as a plain object, so callers must cast it or query it for the
        /// interface they need.
        /// </summary>
        object FeatureToolbar { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(6)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(6)] set; }

        object ZoomToolbar { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(8)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(8)] set; }

        object Persistence { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(9)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(9)] set; }

        object Options { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(16)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(16)] set; }

        object MapClientWindow { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(24)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(24)] set; }

        ProgramState ProgramState { [return: MarshalAs(UnmanagedType.Interface)][DispId(32)] get; }

        bool GesturesEnabled { [DispId(35)] get; [param: In][DispId(35)] set; }

        bool MultitouchScreen { [DispId(36)] get; [param: In][DispId(36)] set; }
    }
}

namespace LorreDex
{
    [TypeIdentifier("0c719620-d639-44c0-bfbe-f16b2823e50c", "LorreDex.USER_MODE")]
    public enum USER_MODE
    {
        UM_STANDARD,
        UM_ADVANCED,
        UM_ADMIN,
        /// <summary>
        /// This is a count sentinel with value 3, not a usable mode.
        /// </summary>
        NUM_USER_MODES,
    }
}
