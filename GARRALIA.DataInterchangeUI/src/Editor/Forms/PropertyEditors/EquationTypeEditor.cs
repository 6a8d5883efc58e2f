/*
 * Opens EquationEditor modally for the grid's object, cast to IEquationTypeEditorItem. It returns
 * the edited text on OK and the object's unchanged equation otherwise; a grid object of another
 * type makes the cast throw.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    class EquationTypeEditor : UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IEquationTypeEditorItem eqi = (IEquationTypeEditorItem)context.Instance;

            EquationEditor f = new EquationEditor(eqi);
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return f.Equation;
            }

            return eqi.Equation;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
