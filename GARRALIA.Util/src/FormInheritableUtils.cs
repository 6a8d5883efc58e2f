/*
 * Serves as a base form for dialogs that run work with a wait cursor and show errors in a message
 * box. The box title comes from the configured event source once Configuration is initialized, and
 * otherwise from the OEM short name. SetCursor may be called from any thread and routes itself
 * onto the form's UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.Util
{
    public class FormInheritableUtils : Form
    {
        public static string MESSAGE_BOX_TITLE
        {
            get
            {
                if (Configuration.Initialized)
                {
                    return Configuration.Instance.EventSource;
                }
                return Configuration.OEM.ShortName;
            }
        }

        protected delegate void UIRunFunctionDelegate();
        /// <summary>
        /// Exceptions from the delegate are shown to the user and not rethrown, and the cursor is
        /// reset in finally even when the delegate fails.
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
            // When called off the UI thread, the method re-invokes itself through Invoke, so the
            // Cursor assignment always runs on the thread that owns the form.
            if (this.InvokeRequired)
            {
                SetCursorCallback del = new SetCursorCallback(this.SetCursor);
                this.Invoke(del, new object[] { cursor });
            }
            else
            {
                this.Cursor = cursor;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormInheritableUtils
            // 
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "FormInheritableUtils";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);        
        }

        public void ShowInformationMessage(string message)
        {
            MessageBox.Show(message, MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowErrorMessage(string message)
        {
            MessageBox.Show(message, MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }
}
