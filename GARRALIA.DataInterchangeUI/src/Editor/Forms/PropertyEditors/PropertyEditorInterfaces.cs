/*
 * Declares what the property type editors need from the object being edited. That covers an
 * editable equation with the attribute names it may use, and a query builder with its tables and
 * query helper. It also covers validation attributes with a source of table attributes, and
 * set-values or values controls.
 */
using System.Collections.Generic;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    public interface IEquationTypeEditorItem
    {
        string Equation { get; set; }

        IEnumerable<string> CurrentAttributes { get; }
    }

    internal interface IQueryTypeEditorClient
    {
        /// <summary>
        /// QueryBuilderType is keyed by property name, so one client can supply a different query
        /// for each of its properties.
        /// </summary>
        GARRALIA.DataInterchange.QueryClass QueryBuilderType(string propertyName);

        List<GARRALIA.DataInterchange.ITable> AssignedTables { get; }

        GARRALIA.DataInterchange.QueryHelper QueryHelper { get; }
    }

    internal interface IRequiredFields
    {
        FenraVio.ValidationAttributes ValidationAttributes { get; }

        GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors.IDropDownListProvider TableAttributesProvider { get; }
    }

    internal interface ISetValuesTypeEditorPropertyWrapper
    {
        FenraVio.ISetValuesControl SetValuesControl { get; }

        string[] AvailableAttributes { get; }

        GARRALIA.DataInterchange.QueryHelper QueryHelper { get; }

        List<GARRALIA.DataInterchange.ITable> AssignedTables { get; }
    }

    internal interface IValuesTypeEditorPropertyWrapper
    {
        FenraVio.IValues Values { get; }

        string NullValue { get; }
    }
}
