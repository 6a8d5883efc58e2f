/*
 * A modal property-grid editor that opens a QueryBuilder on a query string. The selected object
 * must implement IQueryTypeEditorClient, which supplies the builder type for each property name,
 * the query helper and the assigned tables.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA;
using GARRALIA.Util;
using GARRALIA.DataInterchange;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    class QueryTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
            // For a read-only property, the current query comes back unchanged and the builder
            // never opens.
            if (context.PropertyDescriptor.IsReadOnly) return value;

            IQueryTypeEditorClient client = ((IQueryTypeEditorClient)context.Instance);

            //changed property to pass in tablelist rather than auto-checking (can't because
            //different properties need to query with different tables)

            if (client.AssignedTables == null || client.AssignedTables.Count == 0) {
                // This is only a warning; the builder still opens with no tables.
                MessageBox.Show("Warning, this form is not assigned to any tables.  Until it is assigned to at least 1 table, the table / attributes list will be empty and query validation will not run.", FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            QueryBuilder editor = new QueryBuilder(client.QueryBuilderType(context.PropertyDescriptor.Name), (string)value, client.QueryHelper, client.AssignedTables);
            // Any result other than Cancel counts as accepted, and the builder's query replaces
            // the old value.
            if (editor.ShowDialog() != DialogResult.Cancel) {
                return editor.Query; //return final query
            }
          
            return value; // query aborted, return original query
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
