/*
 * Supplies a modal dialog for editing a database's connection string from the property grid. The
 * grid's instance must be a DatabasePropertyWrapper. Its database's transfer definition must
 * implement IConnectionStringInfo, or the value comes back unchanged.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    public class ConnectionStringTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            GARRALIA.DataInterchange.Base.Database db = ((DatabasePropertyWrapper)context.Instance)._db;

            if (!(db.TransferDef is IConnectionStringInfo))
                return value;

            ConnectionStringEditor cse = new ConnectionStringEditor((IConnectionStringInfo)db.TransferDef, db.Architecture.ToString(), db.Provider, ((GARRALIA.DataInterchange.Base.TransferMergeItem)db).Name, db.ConnectionString);

            // On OK the new string is pushed to the transfer definition and also returned so the
            // grid stores it; any other result keeps the old value.
            if (cse.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ((IConnectionStringInfo)db.TransferDef).UpdateConnectionString(db, cse.ConnectionString);

                return cse.ConnectionString;
            }
            else
            {
                return value;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
