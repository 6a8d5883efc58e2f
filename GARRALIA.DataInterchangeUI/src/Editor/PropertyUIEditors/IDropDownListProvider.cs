/*
 * For each property name, supplies drop-down entries, whether free text is allowed, and which
 * values to mark.
 */
namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    internal interface IDropDownListProvider
    {
        object[] GetList(string propertyName);

        bool AllowTextEntry(string propertyName);

        bool MarkValue(string propertyName, object value);
    }
}
