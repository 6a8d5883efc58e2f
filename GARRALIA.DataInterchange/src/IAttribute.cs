using System;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// A column of a transfer table: its source type, the optional conversion applied on transfer,
    /// and how it takes part in the merge SQL.
    /// </summary>
    public interface IAttribute : ITransferMergeItem, GARRALIA.Util.Validation.IValidate
    {
        int Index { get; }
        string Alias { get; set; }
        ITable Table { get; }
        bool Equals(IAttribute Attribute);
        int Bytes { get; }

        System.Type DataType { get; set; }
        /// <summary>
        /// The column type as the source database names it (e.g. "nvarchar"), where known.
        /// </summary>
        string NativeType { get; }
        /// <summary>
        /// Must be one of ValidTypeConversions; None leaves values in their native type.
        /// </summary>
        AttributeTypeConversion TypeConversion { get; set; }
        GeoDbAttributeType MidaLiaDataType { get; }
        SpatialAttributeType SpatialAttributeType { get; }
        bool AllowDBNull { get; set; }
        bool IsUnique { get; set; }
        bool IsReadOnly { get; set; }
        GeoDbKeyType KeyType { get; set; }
        string KeyTypeString { get; set; }
        bool IsAutoIncrement { get; set; }
        bool CanSetLength { get; }
        int Length { get; set; }
        bool CanSetDecimalLength { get; }
        int DecimalLength { get; set; }
        string DefaultValue { get; set; }
        /// <summary>
        /// Length and decimal length as stored on the MidaLia side, which can differ from the
        /// source Length and DecimalLength.
        /// </summary>
        int MidaLiaLength { get; }
        int MidaLiaDecimalLength { get; }
        bool CanSetDefaultValue { get; }
        string WhereVal { get; set; }

        /// <summary>
        /// Merge SQL as shown to the user, with field placeholders rather than named parameters;
        /// execute MergeSqlWithParameters instead.
        /// </summary>
        string MergeSql { get; set; }

        /// <summary>
        /// Provides the name of the parameter (without "@") that would presumably be used in a merge sql that names its parameters.
        /// Specifically, returns the attribute's CPName, but substitutes any "." with "_".
        /// NOTE:  The parameter name may also need to be properly quoted, so be sure to use the MergeSqlParameterPlaceholder and MergeSqlWithParameters properties
        /// to properly inject your parameters into your merge sql.
        /// </summary>
        string ParameterName { get; }
        /// <summary>
        /// Provides a "formatted" version of the ParameterName property where if there is a space in the ParameterName, then the whole thing is wrapped in brackets, otherwise
        /// the ParameterName is just prepended with "@".  For example, if ParameterName were: "AttributeName", this property would be "@AttributeName".  If the ParameterName were:
        /// "Attribute Name", then this property would be: "[@Attribute Name]" (or whatever the database specific format with the proper escaping would be).  This formatting
        /// is necessary to avoid potentially illegal parameter names, as well as to allow the user to easily replace parameter names using the merge sql editor.
        /// </summary>
        string MergeSqlParameterPlaceholder { get; }
        /// <summary>
        /// Provides the full merge sql statement where the names of the parameters needed in the merge sql are in-place.  The names and location of the parameters
        /// are processed via the MergeSqlParameterPlaceholder property described above.  When performing a merge, this property should ALWAYS be used to ensure
        /// a valid merge sql statement.  When displaying the merge sql for the user (in most cases in UIs), the internal merge sql, where parameters are not named
        /// but just field placeholders, should be used.  This sql is found in the MergeSql property.
        /// NOTE #1:  When displaying the merge sql for editing to the user, the editor provided in GARRALIAUtilities.dll should be used as it will properly hook the merge sql
        /// editing as well as properly map the friendly names from the MergeSql property to their real ("built-in") counterparts.
        /// NOTE #2:  If the table's MergeWhere property (which is found on the ITable object that this attribute belongs to) is set, then that, too, must be appended to the end 
        /// of the merge sql, but with the "WHERE " and proper CPNames replacing any friendly names in the "where" string. In such cases, the full merge sql with the 
        /// named parameters would only be retrieved for executing the merge, not for displaying it (both to UIs and properly formatted in logs).  If the where string needs to
        /// be displayed to the user, and the table's MergeWhere property is set, then the MixedMergeSql would be appropriate, which returns a merge sql with "@params" and a "where"
        /// string appended.
        /// </summary>
        string MergeSqlWithParameters { get; }

        /// <summary>
        /// ConvertToMidaLiaXmlString and ConvertFromMidaLiaXmlString are expected to round-trip a
        /// value through its XML text form.
        /// </summary>
        string ConvertToMidaLiaXmlString(object value);
        object ConvertFromMidaLiaXmlString(string value);
        object ConvertToNativeType(object value);
        object ConvertToMidaLiaType(object value);

        /// <summary>
        /// Set on an attribute that extends an attachment; IsExtensionAttribute reports whether
        /// this attribute plays that role.
        /// </summary>
        IAttribute AttachmentExtensionAttribute { get; set; }
        bool IsExtensionAttribute { get; }
        MetadataAttribute MetadataAttributeMapping { get; set; }
        List<RelationshipInfo> RelationshipInfo { get; }

        List<AttributeTypeConversion> ValidTypeConversions { get; }
        bool IsValidValueForType(string value);

        /// <summary>
        /// The default true and false strings are written when converting to text; the
        /// possible-value lists are matched when reading text back as a boolean.
        /// </summary>
        string BooleanTypeConversionDefaultTrueValue { get; set; }
        string BooleanTypeConversionDefaultFalseValue { get; set; }
        List<string> BooleanTypeConversionPossibleTrueValues { get; set; }
        List<string> BooleanTypeConversionPossibleFalseValues { get; set; }
    }
}
