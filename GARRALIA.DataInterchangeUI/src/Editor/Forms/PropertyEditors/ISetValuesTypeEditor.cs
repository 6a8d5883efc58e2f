/*
 * Opens SetValuesEditor modally on a wrapper that implements ISetValuesTypeEditorPropertyWrapper;
 * any other grid object, or none, raises an ApplicationException. The editor works on the wrapper
 * itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    class ISetValuesTypeEditor : UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance == null || !(context.Instance is ISetValuesTypeEditorPropertyWrapper))
            {
                throw new ApplicationException("Unexpected error.  SetValuesEditor used on control that doesn't implement ISetValuesTypeEditorPropertyWrapper.");
            }

            // Show the editor
            new SetValuesEditor((ISetValuesTypeEditorPropertyWrapper)context.Instance) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();

            // Always null, whatever the dialog does; the grid gets no new property value back from
            // this call.
            return null;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
