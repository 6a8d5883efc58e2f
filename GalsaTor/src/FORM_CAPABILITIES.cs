/*
 * Gives each form feature its own bit so features can be ORed together.
 */
namespace GalsaTor
{
    public enum FORM_CAPABILITIES
    {
        NO_SPATIAL_OR_OFFSET_CAPABILITIES = 0,
        SUMMARY_DATAFORM_GOTO = 1,
        SUMMARY_DATAFORM_SPATIAL_EDIT = 2,
        SPATIAL_SUMMARY_CREATE = 4,
        OFFSET_CREATE = 8,
        OFFSET_MEASUREMENT = 16,
        ADVANCED_MODE = 32,
        /// <summary>
        /// Equals ~32: every bit set except ADVANCED_MODE.
        /// </summary>
        ALL_FORM_CAPABILITIES_EXCEPT_ADVANCED_MODE = -33,
        /// <summary>
        /// All bits set, including any bit not named here.
        /// </summary>
        ALL_FORM_CAPABILITIES = -1
    }
}
