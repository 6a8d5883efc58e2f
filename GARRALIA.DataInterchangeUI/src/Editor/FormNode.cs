/*
 * Shows one form as a tree node, with one FormFormatNode child per entry in Form.FormFormats. It
 * follows the FormWrapper's events: an added format gets a new node that is then selected, and a
 * removed format loses its node. Any data change relabels the node, rebuilds all children and
 * raises UpdateFormPreview. Paste and copy go straight to the wrapped form, with no placement
 * point.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal class FormNode : CutableNodeBase, IPasteTargetNode, ICopyableNode
    {
        private readonly FormsExplorer _parentForm; 
        public readonly FormsLibraryNode FormsLibraryNode;
        public readonly FormWrapper Form;

        public FormNode(FormsExplorer parentForm, FormsLibraryNode _libNode, FormWrapper form)
        {
            _parentForm = parentForm;
            FormsLibraryNode = _libNode;
            Form = form;
            // Handlers are attached before RefreshContents builds the initial children.
            Form.ChildAdded += new ChildAddedRemovedEventHandler(Form_ChildAdded);
            Form.ChildRemoved += new ChildAddedRemovedEventHandler(Form_ChildRemoved);
            Form.DataChanged += new DataChangedEventHandler(Form_DataChanged);
            Text = Form.FormName;
            ImageIndex = 5;
            ContextMenuStrip = _parentForm._formContextMenuStrip;
            
            RefreshContents();
        }

        void Form_ChildRemoved(object child)
        {
            if (!(child is FormFormatWrapper))
            {
                return;
            }

            FormFormatNode found = null;

            // Each child is cast to FormFormatNode; this holds because this node adds no other
            // kind of child.
            foreach (FormFormatNode n in Nodes)
            {
                if (n.FormFormatWrapper == child)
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
        /// Every FormFormatNode is replaced with a fresh one on each data change, so their subtrees
        /// are rebuilt too. UpdateFormPreview is raised only when it has subscribers.
        /// </summary>
        void Form_DataChanged()
        {
            Text = Form.FormName;
            RefreshContents();

            if (UpdateFormPreview != null)
            {
                UpdateFormPreview();
            }
        }

        void Form_ChildAdded(object child)
        {
            if(!(child is FormFormatWrapper)) {
                return;
            }

            // The new format node shares this form's library node.
            FormFormatNode ffatn = new FormFormatNode(_parentForm, FormsLibraryNode, (FormFormatWrapper)child);
            Nodes.Add(ffatn);
            SelectNode(ffatn);
        }

        public override void RefreshContents()
        {
            Nodes.Clear();

            foreach (FormFormatWrapper ff in Form.FormFormats)
            {
                Nodes.Add(new FormFormatNode(_parentForm, FormsLibraryNode, ff));
            }
        }

        public override object PropertyObject
        {
            get { return Form; }
        }

        public override void Delete()
        {
            Form.Remove();
        }

        #region IPasteTargetNode Members

        public bool CanPaste(List<object> objs)
        {
            return Form.CanInsert(objs);
        }

        public bool Paste(List<object> objs, QueryFormatCallbackHandler queryFormatHandler)
        {
            // Point.Empty is passed as the insert position, whereas format and tab nodes compute a
            // point below their last control.
            return Form.Insert(objs, queryFormatHandler, System.Drawing.Point.Empty);
        }

        #endregion

        #region ICopyableNode Members

        public object CopyObject
        {
            get { return Form; }
        }

        #endregion

        /// <summary>
        /// Raised at the end of Form_DataChanged, after the children are rebuilt.
        /// </summary>
        public event Editor_UpdateFormPreview UpdateFormPreview;
    }
}
