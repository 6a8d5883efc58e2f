/*
 * Declares imported COM interfaces for reading and changing application options, split into system
 * settings and editing locks, plus the enumerations those settings use. IOptions is the entry
 * point and returns the two option groups.
 */
using LorreDex;
using IxvoMex;
using Windows7.Multitouch;
using System;
using System.Runtime.InteropServices;

namespace ZenreRel
{
    /// <summary>
    /// In these ComImport interfaces, declaration order defines the vtable slots and the DispIds
    /// fix the dispatch ids, so neither may change without the COM server changing too.
    /// </summary>
    [Guid("759cecee-6d61-4c28-93d8-bacb5b5e0eae")]
    [ComImport()]
    public interface IOptions
    {
        EditingOptions EditingOptions { [DispId(4)][return: MarshalAs(UnmanagedType.Interface)] get; }

        SystemOptions SystemOptions { [DispId(6)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    public enum GPS_TYPE
    {
        GPS_NMEA,
        GPS_CUSTOM,
        /// <summary>
        /// Enum values cross COM as integers in declaration order; this last member has value 2 and
        /// is a count, not a GPS kind.
        /// </summary>
        NUMBER_OF_GPS_TYPES
    }

    [Guid("f6751a20-60fc-4f52-b3ce-21c0a32b587d")]
    [ComImport()]
    public interface ISystemOptions
    {
        /// <summary>
        /// The value is marshaled as a BSTR, so the string crosses COM as a length-prefixed wide
        /// string.
        /// </summary>
        string GPSName { [DispId(1)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)][param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        GPS_TYPE GPSType { [DispId(2)] get; [DispId(2)][param: In] set; }

        [DispId(3)]
        void ReadRegistry();

        [DispId(20)]
        void ReadConfiguration();

        ON_SCREEN_INPUT OnScreenInput { [DispId(41)] get; [DispId(41)] [param: In] set; }

        MULTITOUCH_CONTROL MultitouchControl { [DispId(42)] get; [DispId(42)][param: In] set; }
    }

    [Guid("72576291-56ac-4013-b7c2-93f0e0f4e8da")]
    [ComImport()]
    public interface IEditingOptions
    {
        bool LockEditingOptions { [DispId(9)] get; [param: In][DispId(9)] set; }

        bool PWProtectAllLockOptions { [DispId(10)] get; [param: In][DispId(10)] set; }

        [DispId(16)]
        bool DoModalPassword([In] int oh_hwndParent);

        bool LockAdminMode { [DispId(18)] get; [param: In][DispId(18)] set; }

        [DispId(19)]
        bool DoModalAdminPassword([In] int oh_hwndParent);
    }

    public enum PREFERRED_LANGUAGE
    {
        PL_DEFAULT,
        PL_ENGLISH,
        PL_GERMAN,
        NUMBER_OF_PREFERRED_LANGUAGES,
    }

    public enum ON_SCREEN_INPUT
    {
        OSI_NONE,
        OSI_INPUT_PADS,
        OSI_INPUT_PADS_AND_KEYBOARD,
        NUM_ON_SCREEN_INPUTS,
    }

    public enum MULTITOUCH_CONTROL
    {
        MC_OFF,
        MC_AUTO,
        MC_MANUAL,
        /// <summary>
        /// This is a count sentinel with value 3, like the other NUM_ and NUMBER_OF_ members here.
        /// </summary>
        NUM_MULTITOUCH_CONTROLS
    }
}
