/*
 * Shows the Summary and Log text of one ICorrectionFile on two read-only tabs. Init stores the
 * file and fills both boxes. The Update methods re-read the text from the stored file, so a caller
 * can refresh them while the file changes. Clear drops the file, so later updates show empty text.
 * Only the file reference is kept; the text itself is fetched on each update.
 */
using System;
using System.Windows.Forms;

namespace TalraFen
{
    /// <summary>
    /// Shows the summary and the log of one correction file on two tabs (frmPostProcess).
    /// </summary>
    public class ucInfo : UserControl
    {
        public enum INFO_TAB
        {
            SUMMARY_TAB
        }

        private readonly TabControl tabControl = new TabControl();
        private readonly TabPage tabPageSummary = new TabPage("Summary");
        private readonly TabPage tabPageLog = new TabPage("Log");
        private readonly TextBox textBoxSummary = NewTextBox();
        private readonly TextBox textBoxLog = NewTextBox();
        /// <summary>
        /// Null until Init and after Clear; both Update methods show empty text while it is null.
        /// </summary>
        private ICorrectionFile m_correctionfile;

        public ucInfo()
        {
            tabControl.Dock = DockStyle.Fill;
            tabPageSummary.Controls.Add(textBoxSummary);
            tabPageLog.Controls.Add(textBoxLog);
            tabControl.TabPages.Add(tabPageSummary);
            tabControl.TabPages.Add(tabPageLog);
            Controls.Add(tabControl);
        }

        private static TextBox NewTextBox()
        {
            return new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        }

        public void Init(ICorrectionFile correctionfile)
        {
            m_correctionfile = correctionfile;
            UpdateLogText();
            UpdateSummaryText();
        }

        public void Clear()
        {
            m_correctionfile = null;
            textBoxLog.Text = "";
            textBoxSummary.Text = "";
        }

        public void UpdateLogText()
        {
            textBoxLog.Text = m_correctionfile == null ? "" : m_correctionfile.Log;
        }

        public void UpdateSummaryText()
        {
            textBoxSummary.Text = m_correctionfile == null ? "" : m_correctionfile.Summary;
        }

        public void SelectTab(INFO_TAB tab)
        {
            tabControl.SelectedTab = tabPageSummary;
        }

        public void ScrollToEndOfLog()
        {
            ScrollToEnd(textBoxLog);
        }

        public void ScrollToEndOfSummary()
        {
            ScrollToEnd(textBoxSummary);
        }

        private static void ScrollToEnd(TextBox textBox)
        {
            // Putting the caret after the last character and scrolling to it brings the end into
            // view, such as the newest lines of a growing log.
            textBox.SelectionStart = textBox.TextLength;
            textBox.ScrollToCaret();
        }
    }
}
