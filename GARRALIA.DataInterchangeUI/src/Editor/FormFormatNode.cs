/*
 * Shows one form format as a tree node whose children are its controls followed by its tabs. It
 * listens to the FormFormatWrapper's child-added, removed and reordered events and rebuilds or
 * reorders its child nodes so the tree mirrors the wrapper's Controls list, then its Tabs list.
 * Paste places new items just below the non-cut control with the largest Top. FindControl maps a
 * preview point to the control node under it, shifting the point into tab coordinates before
 * asking tab children.
 */
using System.Linq;
using System.Windows.Forms;
using FenraVio;
using System.Collections.Generic;
using System.Drawing;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal class FormFormatNode : CutableNodeBase, IAddControlNode, IPasteTargetNode, ICopyableNode, IControlContinerNode, IFindFormatNode
    {
        private readonly FormsExplorer _parentForm;
        /// <summary>
        /// Library node this format belongs to, passed on from the owning FormNode.
        /// </summary>
        public readonly FormsLibraryNode FormsLibraryNode;
        private readonly FormFormatWrapper _formFormat; 
        
        public FormFormatNode(FormsExplorer parentForm, FormsLibraryNode formsLibrary, FormFormatWrapper formFormat)
        {
            _parentForm = parentForm;
            FormsLibraryNode = formsLibrary;
            ContextMenuStrip = _parentForm._formFormatContextMenuStrip;
            _formFormat = formFormat;
            // These subscriptions keep the child nodes in step after construction; RefreshContents
            // at the end of the constructor builds the initial set.
            FormFormatWrapper.ChildAdded += Format_ChildAdded;
            FormFormatWrapper.ChildRemoved += Format_ChildRemoved;
            FormFormatWrapper.ChildrenReordered += Format_ChildrenReordered;
            FormFormatWrapper.DataChanged += Format_DataChanged;
            
            // Picks an icon by format type. Any type not listed gets the same icon as
            // FORMAT_QVGA_PORTRAIT.
            switch (_formFormat.FormatType)
            {
                case FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE:
                    ImageIndex = 2;
                    break;
                case FORMAT_TYPE.FORMAT_QVGA_PORTRAIT:
                    ImageIndex = 1;
                    break;
                case FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE:
                    ImageIndex = 26;
                    break;
                case FORMAT_TYPE.FORMAT_TABLET_PORTRAIT:
                    ImageIndex = 25;
                    break;
                case FORMAT_TYPE.FORMAT_VGA_LANDSCAPE:
                    ImageIndex = 4;
                    break;
                case FORMAT_TYPE.FORMAT_VGA_PORTRAIT:
                    ImageIndex = 3;
                    break;
                default:
                    ImageIndex = 1;
                    break;
            }

            Text = FormFormatWrapper.Name;
            
            RefreshContents();
        }

        public FormFormatWrapper FormFormatWrapper
        {
            get { return _formFormat; }
        }

        void Format_DataChanged()
        {
            
        }

        /// <summary>
        /// Reorders the existing child nodes to match the wrapper: controls first in Controls
        /// order, then tabs in Tabs order. Nodes are reused, not recreated, so their event
        /// subscriptions carry over. A node whose wrapper is in neither list is dropped. Example:
        /// old nodes [TabA, C2, C1] with Controls [C1, C2] and Tabs [TabA] become [C1, C2, TabA].
        /// </summary>
        void Format_ChildrenReordered()
        {
            // The nodes are copied out first because Nodes is cleared next.
            var oldNodes = new List<TreeNode>();

            foreach (TreeNode n in Nodes)
            {
                oldNodes.Add(n);
            }

            Nodes.Clear();

            foreach (ControlWrapper cw in FormFormatWrapper.Controls)
            {
                foreach (TreeNode cn in oldNodes)
                {
                    if (cn is ControlNode && ((ControlNode)cn).Control == cw)
                    {
                        Nodes.Add(cn);
                    }
                }
            }

            foreach (TabWrapper tw in FormFormatWrapper.Tabs)
            {
                foreach (TreeNode tn in oldNodes)
                {
                    if (tn is TabNode && ((TabNode)tn).Tab == tw)
                    {
                        Nodes.Add(tn);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first child node whose control or tab is the removed object. An object that
        /// matches no child leaves the tree unchanged.
        /// </summary>
        void Format_ChildRemoved(object child)
        {
            TreeNode found = null;
            
            foreach (TreeNode n in Nodes)
            {
                if (n is ControlNode && ((ControlNode)n).Control == child)
                {
                    found = n;
                    break;
                }
                else if(n is TabNode && ((TabNode)n).Tab == child) 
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
        /// Wraps a new ControlWrapper or TabWrapper in a node and appends it. It then reorders so
        /// the new node moves to its place in the wrapper order before it is selected. Other child
        /// types add no node.
        /// </summary>
        void Format_ChildAdded(object child)
        {
            TreeNode n = null;

            if (child is ControlWrapper) 
            {
                n = new ControlNode(_parentForm, (ControlWrapper)child);
            }
            else if (child is TabWrapper)
            {
                n = new TabNode(_parentForm, (TabWrapper)child);
            }

            if (n != null)
            {
                Nodes.Add(n);
            }

            Format_ChildrenReordered();
            SelectNode(n);
        }

        /// <summary>
        /// Rebuilds every child from scratch: one ControlNode per control, then one TabNode per
        /// tab, the same order Format_ChildrenReordered keeps.
        /// </summary>
        public override void RefreshContents()
        {
            Nodes.Clear();
            
            foreach (ControlWrapper c in FormFormatWrapper.Controls)
            {
                Nodes.Add(new ControlNode(_parentForm, c));
            }

            foreach (TabWrapper t in FormFormatWrapper.Tabs)
            {
                Nodes.Add(new TabNode(_parentForm, t));
            }
        }

        public override object PropertyObject
        {
            get { return FormFormatWrapper; }
        }

        public override void Delete()
        {
        }

        #region IAddControlNode Members
        public void AddControl(INPUT_CONTROL_TYPE type)
        {
            FormFormatWrapper.AddControl(type);
        }

        #endregion

        #region IPasteTargetNode Members
        public bool CanPaste(List<object> objs)
        {
            return FormFormatWrapper.CanInsert(objs);
        }

        /// <summary>
        /// Insert point is 5 pixels from the left edge and 5 below the bottom of the non-cut
        /// control with the largest Top, which is not necessarily the lowest bottom edge. Cut
        /// controls are skipped. Example: Top 40, Height 20 gives (5, 65). With no such control the
        /// point stays Point.Empty.
        /// </summary>
        public bool Paste(List<object> objs, QueryFormatCallbackHandler queryFormatHandler)
        {
            ControlWrapper last = Nodes.Cast<TreeNode>().Where(n => n is ControlNode && ! ((ControlNode)n).IsCut)
                .OrderByDescending(n => ((ControlNode)n).Control.Top).Select(n => ((ControlNode)n).Control).FirstOrDefault();
            Point p = Point.Empty;

            if (last != null)
            {
                p = new Point(5, last.Top + last.Height + 5);
            }

            return FormFormatWrapper.Insert(objs, queryFormatHandler, p);
        }

        #endregion

        #region ICopyableNode Members

        public object CopyObject
        {
            get { return FormFormatWrapper; }
        }

        #endregion

        #region IFindFormatNode Members

        /// <summary>
        /// Checks children in order and returns the first hit. For a tab child, the location is
        /// first shifted by TabOffset so the tab tests in its own coordinates, and it matches only
        /// when currentTab is that tab's index. Direct controls test the unshifted location.
        /// Returns null when nothing matches.
        /// </summary>
        public ControlNode FindControl(short currentTab, Point location)
        {
            foreach (TreeNode n in Nodes)
            {
                if (n is TabNode)
                {
                    Point p = new Point(location.X - FormFormatWrapper.TabOffset.X, location.Y - FormFormatWrapper.TabOffset.Y);
                    ControlNode cn = ((TabNode)n).FindControl(currentTab, p);

                    if (cn != null)
                    {
                        return cn;
                    }
                }
                else if (n is ControlNode && ((ControlNode)n).HitTest(location))
                {
                    return (ControlNode)n;
                }
            }

            return null;
        }

        #endregion
    }
}
