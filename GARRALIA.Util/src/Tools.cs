/*
 * Provides helpers that turn a string sequence into one comma-delimited string and back, and a
 * UserControl base class that runs UI actions under a wait cursor and reports failures in message
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GARRALIA.Util {
    public static class Tools {
        /// <summary>
        /// Each item is trimmed and stripped of commas, and the result starts and ends with a
        /// comma: ["a", " b,c "] gives ",a,bc,", and an empty sequence gives ",".
        /// </summary>
        public static string StringArrayToCSL(IEnumerable<string> array) {
            string ret = ",";
            foreach (string item in array) {
                ret += item.Trim().Replace(",", "") + ",";
            }
            return ret;
        }

        /// <summary>
        /// Empty pieces are dropped, so the outer commas vanish and ",a,bc," gives ["a", "bc"];
        /// empty input items written by StringArrayToCSL are lost on the way back, and pieces are
        /// not trimmed here.
        /// </summary>
        public static string[] StringArrayFromCSL(string csl) {
            string[] items = csl.Split(',');
            List<string> accu = new List<string>();
            foreach (string item in items) {
                if (!String.IsNullOrEmpty(item)) {
                    accu.Add(item);
                }
            }
            return accu.ToArray();
        }

        /// <summary>
        /// Order matters and comparison is after trimming: ["a"] equals [" a "], but ["a", "b"]
        /// does not equal ["b", "a"].
        /// </summary>
        public static bool StringCSLsAreEqual(IEnumerable<string> array1, IEnumerable<string> array2) {
            return StringArrayToCSL(array1) == StringArrayToCSL(array2);
        }
    }

    public class UCInheritableUtils : UserControl {
        public string MESSAGE_BOX_TITLE {
            get {
                return FormInheritableUtils.MESSAGE_BOX_TITLE;
            }
        }
        protected delegate void UIRunFunctionDelegate();
        /// <summary>
        /// Any exception from the action is shown in a message box owned by this control, and the
        /// default cursor is restored in finally even then.
        /// </summary>
        protected void UIRunFunction(UIRunFunctionDelegate function) {
            try {
                SetCursor(Cursors.WaitCursor);
                function();
            } catch (Exception ex) {
                MessageBox.Show(this, ExceptionFormatter.Format(ex), MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                SetCursor(Cursors.Default);
            }
        }

        private delegate void SetCursorCallback(Cursor cursor);
        protected void SetCursor(Cursor cursor) {
            // Invoke marshals the call onto the control's UI thread and waits for it, so the
            // cursor is changed before this returns.
            if (InvokeRequired) {
                SetCursorCallback d = new SetCursorCallback(SetCursor);
                Invoke(d, new object[] { cursor });
            } else {
                this.Cursor = cursor;
            }
        }

        public void ShowInformationMessage(string message) {
            MessageBox.Show(message, MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowErrorMessage(string message) {
            MessageBox.Show(message, MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
