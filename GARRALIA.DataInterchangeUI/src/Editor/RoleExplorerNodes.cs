/*
 * Tree nodes for the role explorer in three levels: a RoleNode for each role, a RoleTableNode for
 * each table in a role, and a RoleFormNode for each form name. Each constructor calls
 * RefreshContents, which rebuilds that node's children, so creating a RoleNode builds its whole
 * subtree. Each node takes its context menu from the owning RoleExplorer, and PropertyObject
 * supplies the object shown in the properties window.
 */
using System;
using System.Windows.Forms;
using CodersLab.Windows.Controls;
using System.ComponentModel;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using System.Drawing;

namespace GARRALIA.DataInterchangeUI.Editor
{
    //---------------------------------------------------------------------------
    // TreeView nodes

    internal class RoleNode : NodeBase
    {
        private readonly RoleExplorer _parentForm;

        public readonly Role Role;

        public RoleNode(RoleExplorer parentForm, Role role)
        {
            _parentForm = parentForm;
            Role = role;

            Text = role.Name;
            // Index 3 is profile.png in the explorer's image list.
            ImageIndex = 3;

            ContextMenuStrip = _parentForm._roleContextMenuStrip;
            RefreshContents();
        }

        public override void RefreshContents()
        {
            // Children are rebuilt from the model each time, so a refresh after edits drops stale
            // nodes.
            Nodes.Clear();

            // Add tables in zorder, only those that are contained in this role
            foreach (ITable table in Role.TransferDef.ZOrder)
            {
                // The first pass walks the transfer definition's z-order, so the contained tables
                // appear in that order.
                if (Role.Contains(table))
                    Nodes.Add(new RoleTableNode(_parentForm, Role[table]));
            }

            // Add tables not in zorder but specified as included
            foreach (DatabaseRole dRole in Role)
            {
                foreach (TableRole tableRole in dRole)
                {
                    // The second pass walks every table role and appends those whose table type is
                    // Normal after the z-ordered ones.
                    if (tableRole.Table.Type == GeoDbTableType.Normal)
                        Nodes.Add(new RoleTableNode(_parentForm, tableRole));
                }
            }
        }

        public override object PropertyObject
        {
            get { return Role; }
        }
    }

    internal class RoleTableNode : NodeBase
    {
        private readonly RoleExplorer _parentForm;

        public readonly TableRole Role;

        public RoleTableNode(RoleExplorer parentForm, TableRole role)
        {
            _parentForm = parentForm;
            Role = role;

            Text = PrintableName;
            ImageIndex = TableTypeToImageIndex(role.Table.Type);

            ContextMenuStrip = _parentForm._roleTableContextMenuStrip;
            RefreshContents();
        }

        /// <summary>
        /// The type bits are tested in order: 256 or 512 gives 10, then 1024 gives 11, then 2048
        /// gives 12. For example, 1024 maps to 11, and a value with both 256 and 1024 set maps to
        /// 10. Normal and any unmatched value give 5.
        /// </summary>
        public static int TableTypeToImageIndex(GeoDbTableType type)
        {
            if (type ==  GeoDbTableType.Normal)
                return 5;
            else if (((int) type & 256) == 256 ||
                     ((int) type & 512) == 512) // annotation
                return 10;
            else if (((int) type & 1024) == 1024) // point
                return 11;
            else if (((int) type & 2048) == 2048) // line
                return 12;
            else
                return 5;
        }

        public string PrintableName
        {
            // A leading "$" marks a hidden table, for example "$Parcels" displays as "$Parcels
            // (hidden)".
            get { return Role.FriendlyName + (Role.FriendlyName.StartsWith("$") ? " (hidden)" : ""); }
        }

        public override void RefreshContents()
        {
            Nodes.Clear();

            // One child per form name in the table's form collection.
            foreach (string form in Role.Forms)
                Nodes.Add(new RoleFormNode(_parentForm, Role, form));
        }

        public override object PropertyObject
        {
            get { return Role; }
        }
    }

    internal class RoleFormNode : NodeBase
    {
        private readonly RoleExplorer _parentForm;

        public readonly string Form;
        public readonly TableRole TableRole;

        public RoleFormNode(RoleExplorer parentForm, TableRole role, string form)
        {
            _parentForm = parentForm;
            TableRole = role;
            Form = form;

            Text = form + "    "; // pad right
            ImageIndex = 7;

            ContextMenuStrip = _parentForm._roleFormContextMenuStrip;

            // The table's default form is drawn in bold, with extra padding added to the text.
            if (role.Forms.DefaultForm == Form)
            {
                NodeFont = new Font(parentForm._treeView.Font, FontStyle.Bold);
                Text += "          "; // pad to show font style
            }

            RefreshContents();
        }

        public override void RefreshContents()
        {
        }

        public override object PropertyObject
        {
            // Form nodes have nothing to show, so selecting them sends null to the properties
            // window.
            get { return null; }
        }
    }
}
