/*
 * Shows one tab of a form format as a tree node, with one ControlNode child per control in
 * Tab.Controls. The tab wrapper's events add, remove and reorder those children. Data changes
 * relabel the node and refresh the preview. Paste places items below the non-cut control with the
 * largest Top, shifted by the format's TabOffset. FindControl matches only when the requested tab
 * index is this tab's own.
 */
using System.Linq;
using System.Windows.Forms;
using FenraVio;
using System.Collections.Generic;
using System.Drawing;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal class TabNode : CutableNodeBase, IAddControlNode, IPasteTargetNode, ICopyableNode, IControlContinerNode, IFindFormatNode
    {
        private readonly FormsExplorer _parentForm;

        public readonly TabWrapper Tab;

        public TabNode(FormsExplorer parentForm, TabWrapper tab)
        {
            _parentForm = parentForm;
            Tab = tab;
            Tab.ChildAdded += Tab_ChildAdded;
            Tab.ChildRemoved += Tab_ChildRemoved;
            Tab.ChildrenReordered += Tab_ChildrenReordered;
            Tab.DataChanged += Tab_DataChanged;
            // Every tab node shares the explorer's single tab context menu.
            ContextMenuStrip = _parentForm._tabContextMenuStrip;
            ImageIndex = 6;

            Text = tab.Label;

            RefreshContents();
        }

        void Tab_DataChanged()
        {
            Text = Tab.Label;
            // Relabels from Tab.Label, then refreshes the form preview, the same way ControlNode
            // does.
            _parentForm._parent.RefreshFormPreview();
        }

        /// <summary>
        /// Reorders the existing control nodes into Tab.Controls order, reusing the same node
        /// objects. Nodes whose control is no longer listed are dropped. Example: [C2, C1] with
        /// Controls [C1, C2] becomes [C1, C2].
        /// </summary>
        void Tab_ChildrenReordered()
        {
            var oldNodes = new List<TreeNode>();

            foreach (TreeNode n in Nodes)
            {
                oldNodes.Add(n);
            }

            Nodes.Clear();

            foreach (ControlWrapper cw in Tab.Controls)
            {
                foreach (TreeNode cn in oldNodes)
                {
                    if (cn is ControlNode && ((ControlNode)cn).Control == cw)
                    {
                        Nodes.Add(cn);
                    }
                }
            }
        }

        void Tab_ChildRemoved(object child)
        {
            TreeNode found = null;

            // Each child is cast to ControlNode; this holds because this node adds only
            // ControlNodes.
            foreach (ControlNode n in Nodes)
            {
                if (n.Control == child)
                {
                    found = n;
                    break;
                }
            }

            if (found != null)
            {
                Nodes.Remove(found);
            }
        }

        /// <summary>
        /// Non-control children are ignored. The new node is appended, moved into wrapper order,
        /// then selected.
        /// </summary>
        void Tab_ChildAdded(object child)
        {
            if (!(child is ControlWrapper)) {
                return;
            }

            TreeNode n = new ControlNode(_parentForm, (ControlWrapper)child);
            Nodes.Add(n);
            Tab_ChildrenReordered();
            SelectNode(n);
        }

        public override void RefreshContents()
        {
            Nodes.Clear();
            
            foreach (ControlWrapper c in Tab.Controls)
            {
                Nodes.Add(new ControlNode(_parentForm, c));
            }
        }

        public override object PropertyObject
        {
            get { return Tab; }
        }

        /// <summary>
        /// Delegates to the tab with a point built from x and y. Unlike FindControl, it returns the
        /// wrapper rather than a tree node.
        /// </summary>
        public ControlWrapper HitTest(int currentTabIndex, int x, int y)
        {
            return Tab.HitTest(currentTabIndex, new Point(x, y));
        }

        public override void Delete()
        {
            Tab.Remove();
        }

        #region IAddControlNode Members
        public void AddControl(INPUT_CONTROL_TYPE type)
        {
            Tab.AddControl(type);
        }

        #endregion

        #region IPasteTargetNode Members

        public bool CanPaste(List<object> objs)
        {
            return Tab.CanInsert(objs);
        }

        /// <summary>
        /// Like FormFormatNode.Paste, but the format's TabOffset is added. Example: TabOffset (10,
        /// 30) and a last control with Top 40 and Height 20 give (15, 95). With no non-cut control,
        /// Point.Empty is used without the offset.
        /// </summary>
        public bool Paste(List<object> objs, QueryFormatCallbackHandler queryFormatHandler)
        {
            ControlWrapper last = Nodes.Cast<TreeNode>().Where(n => n is ControlNode && !((ControlNode)n).IsCut)
                .OrderByDescending(n => ((ControlNode)n).Control.Top).Select(n => ((ControlNode)n).Control).FirstOrDefault();
            Point p = Point.Empty;

            if (last != null)
            {
                p = new Point(5 + FormFormatWrapper.TabOffset.X, last.Top + last.Height + 5 + FormFormatWrapper.TabOffset.Y);
            }

            return Tab.Insert(objs, queryFormatHandler, p);
        }

        #endregion

        #region ICopyableNode Members

        public object CopyObject
        {
            get { return Tab; }
        }

        #endregion

        #region IFindFormatNode Members

        /// <summary>
        /// Returns null at once when currentTab differs from Tab.Index. Otherwise it returns the
        /// first child control hit. The location is expected in tab coordinates, as
        /// FormFormatNode.FindControl supplies it after subtracting TabOffset.
        /// </summary>
        public ControlNode FindControl(short currentTab, Point location)
        {
            if (currentTab != Tab.Index)
            {
                return null;
            }

            foreach (ControlNode n in Nodes)
            {
                if (n.HitTest(location))
                {
                    return n;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolved through the tab; TabNode.Paste uses it for TabOffset.
        /// </summary>
        public FormFormatWrapper FormFormatWrapper
        {
            get { return Tab.FormFormat; }
        }

        #endregion
    }
}
