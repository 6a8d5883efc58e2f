#pragma warning disable 1591

namespace FenraVio
{
    /// <summary>
    ///   The input control types supported by the FenraVio.
    /// </summary>
    public enum CF_INPUT_CONTROL_TYPE
    {
        /// <summary>
        /// Values are fixed integers shared with the COM library, so members must not be renumbered
        /// or reordered; this enum sets INPUT_ICV at 13, while INPUT_CONTROL_TYPE has no ICV entry
        /// and so numbers every later control one lower.
        /// </summary>
        INPUT_CALCULATION = 0,
        INPUT_CALCULATED_AREA = 1,
        INPUT_CALCULATED_LENGTH = 2,
        INPUT_COMBOBOX = 3,
        INPUT_EDIT = 4,
        INPUT_CHECKBOX = 5,
        INPUT_COORDINATE = 6,
        INPUT_GROUPBOX = 7,
        INPUT_RADIO = 8,
        INPUT_TEXT = 9,
        INPUT_ATTACHMENT = 10,
        INPUT_NARRATIVE = 11,
        INPUT_SUMMARY = 12,
        INPUT_ICV = 13,
        INPUT_OFFSET_MEASUREMENT = 14,
        INPUT_PICTURE = 15,
        INPUT_SETVALUES = 16,
        INPUT_ASTM_F2897_DECODER = 17,
        INPUT_BOREHOLE = 18,
        INPUT_EXTERNAL_APP = 19,
        INPUT_INDEXING = 20,
        INPUT_RROFFSET = 21,
    }

    /// <summary>
    ///   Datetime formats.
    /// </summary>
    public enum CF_DATETIME_CONTROL_FORMAT
    {
        /// <summary>
        /// Selects whether a date-time control keeps local time or UTC.
        /// </summary>
        CF_DATETIME_LOCAL = 0,
        CF_DATETIME_UTC = 1,
    }

    /// <summary>
    /// Values start at 1, so a zero-initialised field holds no named unit.
    /// </summary>
    public enum FORMS_DISTANCE_UNITS
    {
        DIST_BFREET = 1,
        DIST_USFREET = 2,
        DIST_FREET = 3,
        DIST_USMETERS = 4,
        DIST_DECIMET = 5,
        DIST_CENTIMET = 6,
        DIST_MILLIMET = 7,
        DIST_LINK = 8,
        /// <summary>
        /// DIST_CM is an alias of DIST_CENTIMET and adds no new value, which is why DIST_USLINK
        /// still follows at 9.
        /// </summary>
        DIST_CM = DIST_CENTIMET,
        DIST_USLINK = 9,
        DIST_MILES = 10,
        DIST_HAND = 11,
        DIST_CHAIN = 12,
        DIST_FURLONG = 13,
        DIST_USHAND = 14,
        DIST_INCHES = 15,
        DIST_YARDS = 16,
        DIST_GERMAN_YARDS = 17,
        DIST_FRENCH_YARDS = 18,
        DIST_FRENCH_FOOTS = 19,
        DIST_KILOMET = 20,
        DIST_USFAA_NM = 21,
        DIST_INT_NM = 22,
        DIST_USKILOMET = 23,
        /// <summary>
        /// default 'n and e' measurement for offset measurement control
        /// Note: use of this target will permit entry of either N or E distance to fully define the end offset position
        /// </summary>
        DIST_N_and_E = 24,
        // Must be the last entry in the list
        DISTANCE_UNITS_COUNT = 25
    }

    /// <summary>
    /// Chooses between an exact match and a within-range match when querying input controls.
    /// </summary>
    public enum INPUT_CONTROL_QUERY_TYPE
    {
        CF_EQUAL = 0,
        CF_WITHIN = 1,
    }

    /// <summary>
    ///   True or false options.
    /// </summary>
    public enum CF_BOOLEAN
    {
        /// <summary>
        /// Use these members rather than a C# bool where the library expects its own integer true
        /// and false.
        /// </summary>
        CF_FALSE = 0,
        CF_TRUE = 1,
    }

    /// <summary>
    ///   The query types supported by the FenraVio.
    /// </summary>
    public enum CF_QUERY_TYPE
    {
        CF_NONE = 0,
        CF_DEPENDENT_FEATURE = 1,
        CF_DEPENDENT_CONTROL = 2,
        CF_DYNAMIC = 3,
    }

    /// <summary>
    ///   The source types supported by the FenraVio.
    /// </summary>
    public enum RECORD_SOURCE
    {
        SOURCE_TABLE = 0,
        SOURCE_SQL = 1,
    }

    /// <summary>
    ///   The operator types supported by the FenraVio.
    /// </summary>
    public enum CF_OPERATOR
    {
        /// <summary>
        /// CF_FIRST and CF_LAST are positional, CF_UNIQUE and CF_REQUIRED are constraints, and the
        /// rest are comparisons; all share one integer range.
        /// </summary>
        CF_FIRST = 0,
        CF_LAST = 1,
        CF_EQUALS = 2,
        CF_NOTEQUAL = 3,
        CF_LESS = 4,
        CF_LESSEQUAL = 5,
        CF_GREATER = 6,
        CF_GREATEREQUAL = 7,
        CF_UNIQUE = 8,
        CF_REQUIRED = 9,
    }

    public enum REQUIRED_FIELD
    {
        /// <summary>
        /// Zero means not required, so a zero-initialised setting leaves the field optional.
        /// </summary>
        NOT_REQUIRED = 0,
        REQUIRED = 1,
    }

    /// <summary>
    ///   The units supported by the FenraVio.
    /// </summary>
    public enum CF_MEASUREMENTUNIT
    {
        /// <summary>
        /// CF_UNIT_NONE at zero is the value a unit field has before any unit is chosen.
        /// </summary>
        CF_UNIT_NONE = 0,
        CF_UNIT_CENTIMETERS = 1,
        CF_UNIT_METERS = 2,
        CF_UNIT_FEET = 3,
        CF_UNIT_KILOMETERS = 4,
        CF_UNIT_MILLIMETERS = 5,
        CF_UNIT_INCH = 6,
        CF_UNIT_MILES = 7,
    }

    /// <summary>
    ///   The offset target text alignment types supported by the FenraVio.
    /// </summary>
    public enum CF_OFFSET_TARGET_ALIGNMENT
    {
        ON_TOP = 0,
        ON_BOTTOM = 1,
        ON_RIGHT = 2,
        ON_LEFT = 3,
    }

    /// <summary>
    ///   The visibility types supported by the FenraVio.
    /// </summary>
    public enum CF_VISIBLE_TYPE
    {
        /// <summary>
        /// These values are static states fixed in the form design, not states computed from data
        /// at run time.
        /// </summary>
        CF_STATIC_HIDDEN = 0,
        CF_STATIC_VISIBLE = 1,
        CF_STATIC_DISABLED = 2,
        CF_STATIC_ENABLED = 3,
    }

    /// <summary>
    ///   The accuracy levels supported by the FenraVio.
    /// </summary>
    public enum CF_ACCURACY_LEVEL
    {
        /// <summary>
        /// Levels rise from CF_IMPORT at 1 to CF_SURVEY at 6, so a higher number means a higher
        /// level and zero names no level.
        /// </summary>
        CF_IMPORT = 1,
        CF_LOW = 2,
        CF_MAP = 3,
        CF_MED = 4,
        CF_HIGH = 5,
        CF_SURVEY = 6,
    }

    /// <summary>
    ///   The file types supported by the FenraVio.
    /// </summary>
    public enum CF_FILE_TYPE
    {
        CF_INPUT_FILE = 0,
        CF_FORMS_FILE = 1,
    }

    /// <summary>
    ///   The radio control layouts supported by the FenraVio.
    /// </summary>
    public enum CF_RADIO_CONTROL_LAYOUT
    {
        CF_HORIZONTAL = 0,
        CF_VERTICAL = 1,
    }

    /// <summary>
    ///   The forms supported by the FenraVio.
    /// </summary>
    public enum FORMS_FORMTYPE
    {
        /// <summary>
        ///   Indicates the form is the application default which is CF_NORMAL in most cases.
        /// </summary>
        FORM_DEFAULT = 0,
        /// <summary>
        ///   Indicates the form is an input form (CF_NORMAL).
        /// </summary>
        FORM_NORMAL = 1,
        /// <summary>
        ///   CF_FORMS_STATIC_DATA_INPUT_FORM.
        /// </summary>
        FORM_AUTOCOMPLETE = 2,
        /// <summary>
        /// The value 4 is skipped, so casting 4 to this enum gives an unnamed value.
        /// </summary>
        FORM_STATIC_DATA = 3,
        /// <summary>
        ///   CF_AR_DATA_FORM.
        /// </summary>
        FORM_AR_DATA = 5,
        /// <summary>
        ///   CF_AR_PHOTO_FORM.
        /// </summary>
        FORM_AR_PHOTO = 6,
        /// <summary>
        ///   Indicates the form does not exist in the library.
        /// </summary>
        FORM_NONE = 7,
        /// <summary>
        ///   CF_AR_MAP_VIEW_FORM.
        /// </summary>
        FORM_AR_MAP_VIEW = 8,
        /// <summary>
        /// Values 9 to 17 follow on from FORM_AR_MAP_VIEW and must keep these numbers to match the
        /// library.
        /// </summary>
        FORM_NARRATIVE = 9,
        FORM_SURVEY = 10,
        FORM_ADD_POINT = 11,
        FORM_VIDEO_COLLECTION = 12,
        /// <summary>
        ///   Indicates the form is an input form.
        /// </summary>
        FORM_APP_GENERIC = 13,
        FORM_SA_SURVEY_SETUP = 14,
        FORM_FROG = 15,
        /// <summary>
        ///   CF_INFOCUS_FORM.
        /// </summary>
        FORM_INFOCUS = 16,
        /// <summary>
        ///   CF_AR_TEST_FORM.
        /// </summary>
        FORM_AR_TEST = 17,
        // The following values are used exclusively for DataInterchange 
        FORM_FEATURE_LIST = 50,
        // editable list of features
        FORM_COORDINATOR = 51,
        // input form that coordinates use of other forms, used for SmartPoints
        FORM_INSPECT = 52,
        // visualization form
        FORM_TEXT_LIST = 53,
        // used by ConnectionTable
        FORM_INTELLI_SITE_EDITOR = 54,
        /// <summary>
        /// FORM_FEATURE_LIST at 50 and everything after it starts a separate range, leaving 18 to
        /// 49 unused.
        /// </summary>
        FORM_OFFSET_MEASUREMENT = 55
    }

    /// <summary>
    ///   The forms database edit modes supported by the FenraVio.
    /// </summary>
    public enum CF_OPEN_MODE
    {
        /// <summary>
        ///   Indicates add.
        /// </summary>
        CF_OPEN_MODE_ADD = 1,
        /// <summary>
        ///   Indicates update.
        /// </summary>
        CF_OPEN_MODE_UPDATE = 2,
    }

    /// <summary>
    /// Values 6 is skipped, so CREATE_NEXT is 7 and CREATE_NEW is 8; any code that tests ranges or
    /// loops over these values must allow for that gap.
    /// </summary>
    public enum CF_FORM_OPTION
    {
        CF_FORM_OPTION_CANCEL = 0,
        CF_FORM_OPTION_PLACE = 1,
        CF_FORM_OPTION_PLACE_NEW = 2,
        CF_FORM_OPTION_PLACE_NEXT = 3,
        CF_FORM_OPTION_SNAP = 4,
        CF_FORM_OPTION_CREATE = 5,
        CF_FORM_OPTION_CREATE_NEXT = 7,
        CF_FORM_OPTION_CREATE_NEW = 8,
    }

    /// <summary>
    ///   Defines the position of a point along a cardinal direction i.e. North-South-East-West
    /// </summary>
    public enum CF_DIRECTION_ALIGNMENT
    {
        /// <summary>
        /// Has the same names and values as CF_OFFSET_TARGET_ALIGNMENT, but as a separate type it
        /// needs a cast to convert between the two.
        /// </summary>
        ON_TOP = 0,
        ON_BOTTOM = 1,
        ON_RIGHT = 2,
        ON_LEFT = 3,
    }

}
