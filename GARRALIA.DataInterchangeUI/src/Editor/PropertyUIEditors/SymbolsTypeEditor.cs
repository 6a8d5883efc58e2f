/*
 * Opens a modal symbology dialog from a property grid. The grid's current object must be a
 * TableRoleWrapper, which is handed to SymbologyEditor, and the property value is passed back
 * unchanged.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using GARRALIA.DataInterchange;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    internal class SymbolsTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value)
        {
            DataInterchangeUI.Editor.PropertyWrappers.TableRoleWrapper tps = (DataInterchangeUI.Editor.PropertyWrappers.TableRoleWrapper)context.Instance;
            SymbologyEditor se = new SymbologyEditor(tps);
            se.ShowDialog();
            // Whatever the dialog does, the grid receives its original value back.
            return value;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
