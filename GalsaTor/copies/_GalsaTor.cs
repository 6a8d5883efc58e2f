/*
 * Declares two enums under one type-library GUID: screen format types, and capability bits with
 * the same numbers as FenraVio.CDF_FORM_CAPABILITIES.
 */
namespace GalsaTor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values 0 to 5 are dense, so NUMBER_OF_DF_FORMAT_TYPES, 6, counts them and bounds a valid
    /// index.
    /// </summary>
    [TypeIdentifier("e05b4da7-877a-4559-9362-33a98b5e35f2", "GalsaTor.DF_FORMAT_TYPE")]
    public enum DF_FORMAT_TYPE
    {
        DF_FORMAT_QVGA_PORTRAIT = 0,
        DF_FORMAT_QVGA_LANDSCAPE = 1,
        DF_FORMAT_TABLET_PORTRAIT = 2,
        DF_FORMAT_TABLET_LANDSCAPE = 3,
        DF_FORMAT_VGA_PORTRAIT = 4,
        DF_FORMAT_VGA_LANDSCAPE = 5,
        NUMBER_OF_DF_FORMAT_TYPES = 6,
    }

    [TypeIdentifier("e05b4da7-877a-4559-9362-33a98b5e35f2", "GalsaTor.FORM_CAPABILITIES")]
    public enum FORM_CAPABILITIES
    {
        NO_SPATIAL_OR_OFFSET_CAPABILITIES = 0,
        SUMMARY_DATAFORM_GOTO = 1,
        SUMMARY_DATAFORM_SPATIAL_EDIT = 2,
        SPATIAL_SUMMARY_CREATE = 4,
        OFFSET_CREATE = 8,
        OFFSET_MEASUREMENT = 0x10,
        ADVANCED_MODE = 0x20,
        /// <summary>
        /// -33 is all ones with only the 0x20 bit cleared, so it keeps every capability except
        /// ADVANCED_MODE.
        /// </summary>
        ALL_FORM_CAPABILITIES_EXCEPT_ADVANCED_MODE = -33,
        ALL_FORM_CAPABILITIES = -1,
    }
}
