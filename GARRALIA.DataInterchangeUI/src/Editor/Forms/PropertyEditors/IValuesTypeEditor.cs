/*
 * A modal property-grid editor that opens a StaticDropDownValueEditor on the IValues held by the
 * grid's selected object, passing that object's NullValue as well. The selected object must be an
 * IValuesTypeEditorPropertyWrapper.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;


namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    class IValuesTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
            FenraVio.IValues values = ((IValuesTypeEditorPropertyWrapper)context.Instance).Values;

            StaticDropDownValueEditor editor = new StaticDropDownValueEditor(values, ((IValuesTypeEditorPropertyWrapper)context.Instance).NullValue);
            editor.StartPosition = FormStartPosition.CenterParent;
            editor.ShowDialog();
            // Returns the same instance however the dialog closes, so an edit shows only if it was
            // made on that instance.
            return values;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
