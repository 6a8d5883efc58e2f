/*
 * Lists six display layouts, numbered 0 to 5, each a screen class in portrait or landscape.
 */
namespace GalsaTor
{
    public enum DF_FORMAT_TYPE
    {
        DF_FORMAT_QVGA_PORTRAIT = 0,
        DF_FORMAT_QVGA_LANDSCAPE = 1,
        DF_FORMAT_TABLET_PORTRAIT = 2,
        DF_FORMAT_TABLET_LANDSCAPE = 3,
        DF_FORMAT_VGA_PORTRAIT = 4,
        DF_FORMAT_VGA_LANDSCAPE = 5,
        /// <summary>
        /// Count of the six layouts above, not a layout itself.
        /// </summary>
        NUMBER_OF_DF_FORMAT_TYPES = 6
    }
}
