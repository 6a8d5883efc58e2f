using System;
using System.Windows.Forms;
using GARRALIA.Util;
using WeifenLuo.WinFormsUI.Docking;

namespace GARRALIA
{
    /// <summary>
    /// Base of the docked panels: the same helpers as FormInheritableUtils, on a DockContent.
    /// In namespace GARRALIA because its subclasses in 008 and 025 reach it without importing
    /// GARRALIA.Util.
    /// </summary>
    public class DockContentInheritableUtils : DockContent
    {
        public static string MESSAGE_BOX_TITLE
        {
            get { return FormInheritableUtils.MESSAGE_BOX_TITLE; }
        }

        /// <summary>Re-reads what the panel shows; the panels of 025 override it.</summary>
        public virtual void RefreshContents() { }

        protected delegate void UIRunFunctionDelegate();

        /// <summary>
        /// Shows a wait cursor while the function runs; an exception is shown in an error box
        /// instead of being passed on.
        /// </summary>
        protected void UIRunFunction(UIRunFunctionDelegate function)
        {
            try
            {
                SetCursor(Cursors.WaitCursor);
                function();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ExceptionFormatter.Format(ex), MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                SetCursor(Cursors.Default);
            }
        }

        private delegate void SetCursorCallback(Cursor cursor);

        protected void SetCursor(Cursor cursor)
        {
            if (InvokeRequired)
                Invoke(new SetCursorCallback(SetCursor), new object[] { cursor });
            else
                Cursor = cursor;
        }
    }
}
