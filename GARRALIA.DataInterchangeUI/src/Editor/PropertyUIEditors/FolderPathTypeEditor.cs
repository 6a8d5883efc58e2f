/*
 * Lets a property grid edit a string property as a folder path. GetEditStyle reports a modal
 * editor, so the grid offers a button that calls EditValue. EditValue opens a folder browser and
 * returns the chosen path. A null or non-string value starts out as an empty string, and
 * cancelling the browser returns that starting value.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    public class FolderPathTypeEditor : UITypeEditor
    {
        public FolderPathTypeEditor()
        {
        }
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            string strValue = value as string;
            if(strValue == null)
            {
                strValue = "";
            }
            if(strValue == null)
            {
                throw new ArgumentException("Value must be a string");
            }
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = "Select a folder";
            DialogResult dialogResult = dlg.ShowDialog();

            if(dialogResult == DialogResult.OK)
            {
                strValue = dlg.SelectedPath;
            }
            return strValue;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
