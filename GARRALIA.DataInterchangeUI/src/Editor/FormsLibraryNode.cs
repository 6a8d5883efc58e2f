/*
 * Shows a forms library as a tree node, with one FormNode child per form in the wrapper's Forms.
 * The node builds and owns a FormsLibraryWrapper around the given FormsLibrary. The wrapper's
 * events add or remove form nodes and keep the label on the library name. Paste and copy act on
 * that wrapper.
 */
using System.Windows.Forms;
using GARRALIA.DataInterchange.Base;
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal class FormsLibraryNode : NodeBase, IPasteTargetNode, ICopyableNode
    {
        /// <summary>
        /// Explorer passed down to every FormNode so the nested nodes use its context menus.
        /// </summary>
        internal readonly FormsExplorer _parentForm;
        private FormsLibraryWrapper _libraryWrapper;

        public FormsLibraryNode(FormsExplorer parentForm, FormsLibrary lib)
        {
            _parentForm = parentForm;
            
            // The wrapper is created here from the library and the explorer's _parent, not
            // supplied by the caller.
            _libraryWrapper = new FormsLibraryWrapper(lib, _parentForm._parent);
            _libraryWrapper.ChildAdded += new ChildAddedRemovedEventHandler(_libraryWrapper_ChildAdded);
            _libraryWrapper.ChildRemoved += new ChildAddedRemovedEventHandler(_libraryWrapper_ChildRemoved);
            _libraryWrapper.DataChanged += new DataChangedEventHandler(_libraryWrapper_DataChanged);
            Text = lib.Name;
            ImageIndex = 0;
            ContextMenuStrip = _parentForm._formsLibraryContextMenuStrip;

            RefreshContents();
        }

        public FormsLibraryWrapper FormsLibraryWrapper
        {
            get { return _libraryWrapper; }
        }

        void _libraryWrapper_DataChanged()
        {
            Text = _libraryWrapper.FormsLibrary.Name;
        }

        void _libraryWrapper_ChildRemoved(object child)
        {
            if (!(child is FormWrapper))
            {
                return;
            }

            TreeNode found = null;

            // Each child is cast to FormNode; this holds because this node adds no other kind of
            // child.
            foreach (FormNode n in Nodes)
            {
                if (n.Form == child)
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
        /// Adds a node for a new form. If the form has exactly one format, that format's node is
        /// selected; with zero or several formats, selection is left as it is. Non-form children
        /// are ignored.
        /// </summary>
        void _libraryWrapper_ChildAdded(object child)
        {
            if (!(child is FormWrapper))
            {
                return;
            }

            FormNode n = new FormNode(_parentForm, this, (FormWrapper)child);
            Nodes.Add(n);

            if (n.Nodes.Count == 1)
            {
                SelectNode(n.Nodes[0]);
            }
        }

        /// <summary>
        /// Rebuilds one FormNode per form, each of which builds its own format nodes in turn.
        /// </summary>
        public override void RefreshContents()
        {
            Nodes.Clear();

            foreach (FormWrapper ff in _libraryWrapper.Forms)
            {
                Nodes.Add(new FormNode(_parentForm, this, ff));
            }
        }

        public override object PropertyObject
        {
            get { return _libraryWrapper; }
        }

        #region IPasteTargetNode Members

        public bool CanPaste(List<object> objs)
        {
            return _libraryWrapper.CanInsert(objs);
        }

        public bool Paste(List<object> objs, QueryFormatCallbackHandler queryFormatHandler)
        {
            // Inserts with Point.Empty, as FormNode does; only format and tab nodes compute a
            // position.
            return _libraryWrapper.Insert(objs, queryFormatHandler, System.Drawing.Point.Empty);
        }

        #endregion

        #region ICopyableNode Members

        public object CopyObject
        {
            get { return FormsLibraryWrapper; }
        }

        #endregion
    }
}
