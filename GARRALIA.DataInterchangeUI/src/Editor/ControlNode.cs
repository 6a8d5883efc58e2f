/*
 * Shows one form control as a node in the explorer tree. The node text follows the wrapped
 * ControlWrapper's label, and the node's icon is chosen from the control type. When the control
 * reports a data change, the node relabels itself and asks the explorer's parent to refresh the
 * form preview. Add and delete commands go to the control or its container. Paste checks are
 * handed up to the parent node whenever that parent accepts pastes.
 */
using FenraVio;
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.Forms;
using System.Windows.Forms;
using System.Drawing;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal class ControlNode : CutableNodeBase, IAddControlNode, ICopyableNode, IFindFormatNode, IPasteTargetNode
    {
        /// <summary>
        /// Explorer that supplies the shared control context menu and, through its _parent, the
        /// form preview refresh.
        /// </summary>
        private readonly FormsExplorer _parentForm;
        /// <summary>
        /// Wrapped control; it serves as both the property-grid object and the object copied by
        /// copy commands.
        /// </summary>
        public readonly ControlWrapper Control;

        public ControlNode(FormsExplorer parentForm, ControlWrapper control)
        {
            _parentForm = parentForm;
            Control = control;
            // Subscribed here so that later edits to the control's label also update the node text
            // and the preview.
            Control.DataChanged += Control_DataChanged;
            Control.HitTestTrue += Control_HitTestTrue;
            // All control nodes share the explorer's single control context menu.
            ContextMenuStrip = _parentForm._controlContextMenuStrip;
            Text = control.Label;
            // Picks a tree icon from the control type. INPUT_EDIT and INPUT_ASTM_F2897_DECODER
            // share an icon. Group boxes, radios and any type not listed leave ImageIndex
            // unchanged.
            switch (Control.Type)
            {
                case INPUT_CONTROL_TYPE.INPUT_CALCULATION:
                    ImageIndex = 15;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_CALCULATED_AREA:
                    ImageIndex = 14;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_CALCULATED_LENGTH:
                    ImageIndex = 13;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_COMBOBOX:
                    ImageIndex = 8;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_EDIT:
                    ImageIndex = 7;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_ASTM_F2897_DECODER:
                    ImageIndex = 7;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_CHECKBOX:
                    ImageIndex = 10;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_BOREHOLE:
                    ImageIndex = 27;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_COORDINATE:
                    ImageIndex = 16;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_TEXT:
                    ImageIndex = 11;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_ATTACHMENT:
                    ImageIndex = 9;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_NARRATIVE:
                    ImageIndex = 18;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_SUMMARY:
                    ImageIndex = 12;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_OFFSET_MEASUREMENT:
                    ImageIndex = 17;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_PICTURE:
                    ImageIndex = 19;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_SETVALUES:
                    ImageIndex = 23;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_EXTERNAL_APP:
                    ImageIndex = 28;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_INDEXING:
                    ImageIndex = 29;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_RROFFSET:
                    ImageIndex = 30;
                    break;
                case INPUT_CONTROL_TYPE.INPUT_GROUPBOX:
                case INPUT_CONTROL_TYPE.INPUT_RADIO:
                    break;

            }
        }

        /// <summary>
        /// Runs when the wrapped control reports a change: it re-reads Control.Label, then
        /// refreshes the preview so the drawn form matches the tree.
        /// </summary>
        void Control_DataChanged()
        {
            Text = Control.Label;
            _parentForm._parent.RefreshFormPreview();
        }

        public override void RefreshContents()
        {
        }

        public override object PropertyObject
        {
            get { return Control; }
        }

        /// <summary>
        /// Treats two nodes as the same when the base comparison passes and both controls have the
        /// same type and index. Labels and positions are not compared.
        /// </summary>
        public override bool IsSame(TreeNode node)
        {
            if (base.IsSame(node))
            {
                ControlNode cn = (ControlNode)node;
                return cn.Control.Type == Control.Type && cn.Control.Index == Control.Index;
            }

            return false;
        }

        /// <summary>
        /// Asks the wrapped control whether location falls on it. FormFormatNode.FindControl and
        /// TabNode.FindControl call this to map a preview point to a tree node.
        /// </summary>
        public bool HitTest(Point location)
        {
            return Control.HitTest(location);
        }

        void Control_HitTestTrue()
        {
        }

        /// <summary>
        /// Removes the control from its model only. The tree node itself disappears when the
        /// container raises ChildRemoved to its FormFormatNode or TabNode.
        /// </summary>
        public override void Delete()
        {
            Control.Remove();
        }

        #region IAddControlNode Members
        /// <summary>
        /// Adding while a control is selected adds the new control to that control's container, as
        /// a sibling rather than a child.
        /// </summary>
        public void AddControl(INPUT_CONTROL_TYPE type)
        {
            Control.Container.AddControl(type);
        }

        #endregion

        #region ICopyableNode Members

        public object CopyObject
        {
            get { return Control; }
        }

        #endregion

        #region IFindFormatNode Members

        /// <summary>
        /// Resolved through the control's container rather than stored on the node.
        /// </summary>
        public FormFormatWrapper FormFormatWrapper
        {
            get { return Control.Container.FormFormat; }
        }

        #endregion

        #region IPasteTargetNode Members

        /// <summary>
        /// A control never takes pastes itself; the decision goes to the parent node. Returns false
        /// when there is no parent or the parent is not an IPasteTargetNode.
        /// </summary>
        public bool CanPaste(List<object> objs)
        {
            if(Parent == null || !(Parent is IPasteTargetNode)) {
                return false;
            }

            return ((IPasteTargetNode)Parent).CanPaste(objs);
        }

        /// <summary>
        /// CanPaste runs first, so the cast of Parent below is reached only when Parent is an
        /// IPasteTargetNode. Pasted objects land in the parent, not inside this control.
        /// </summary>
        public bool Paste(List<object> objs, QueryFormatCallbackHandler queryFormatHandler)
        {
            if (!CanPaste(objs))
            {
                return false;
            }

            return ((IPasteTargetNode)Parent).Paste(objs, queryFormatHandler);
        }

        #endregion
    }
}
