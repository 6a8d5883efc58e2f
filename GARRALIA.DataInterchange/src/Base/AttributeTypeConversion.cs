/*
 * Names the value conversions an attribute can apply between its source column type and the
 * MidaLia side. Each member has a fixed explicit number, so a value stored as an integer reads
 * back as the same member. None (0) means no conversion.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum AttributeTypeConversion
    {
        None = 0,
        LowerCaseStringToGuid = 1,
        LowerCaseStringWithCurliesToGuid = 2,
        UpperCaseStringToGuid = 3,
        UpperCaseStringWithCurliesToGuid = 4,
        NumericToInt8 = 5,
        NumericToInt16 = 6,
        NumericToInt32 = 7,
        NumericToInt64 = 8,
        NumericToSingle = 9,
        NumericToDouble = 10,
        DoubleToNumeric = 11,
        DoubleToInt64 = 12,
        SingleToDouble = 13,
        StringToSingle = 14,
        StringToDouble = 15,
        StringToInteger8 = 16,
        StringToInteger16 = 17,
        StringToInteger32 = 18,
        StringToInteger64 = 19,
        NumericToString = 20,
        IntegerToString = 21,
        DoubleToString = 22,
        ToBoolean = 23,
        DoubleToSingle = 24,
        Int32ToInt8 = 25,
        Int16ToInt8 = 26,
        GuidToUpperCaseGuid = 27,
        GuidToLowerCaseGuid = 28
    }
}
