/*
 * Shows a modal dialog that hosts a status page inside pnlPage, starts that page's process once
 * the dialog is up, and closes with OK when the process reports success. The expected order is:
 * construct with the page, which subscribes to its completion event, then call Run, which
 * reparents the page, arms the timer and blocks in ShowDialog. Completion may arrive on another
 * thread and is marshalled to the UI thread; Cancel and closing both detach the page's status
 * events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.Wizards;

namespace ALRINOR.Zeno.Forms
{
    internal partial class ProcessStatusWizardDialog : FormEx
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private delegate void DlgOnProcessCompleted(bool bSuccess);

        /// <summary>
        /// Set by Run and cleared after the first start, so the timer launches the process at most
        /// once.
        /// </summary>
        private bool m_bStartProcess;
        private IProcessStatusWizardPage m_processStatusWizPage;
        private Timer m_timer = new Timer();
        private Pen m_BlackPen = new Pen(Color.Black);

        public ProcessStatusWizardDialog()
        {
            InitializeComponent();
            // The process therefore starts about one second after Run enables the timer, once
            // ShowDialog is pumping messages.
            m_timer.Interval = 1000;
            m_timer.Tick += new EventHandler(m_timer_Tick);
        }

        public ProcessStatusWizardDialog(IProcessStatusWizardPage processStatusWizPage)
            : this()
        {
            // The page must also implement IProcessStatusEvents, otherwise this cast throws.
            m_processStatusWizPage = processStatusWizPage;
            ((IProcessStatusEvents)m_processStatusWizPage).OnProcessCompleted += new ProcessStatusEvents.OnProcessCompletedEventHandler(m_processStatusWizPage_OnProcessCompleted);
        }

        public DialogResult Run()
        {
            AppUtilities.SetParent(m_processStatusWizPage.WindowHandle, pnlPage.Handle, m_processStatusWizPage, pnlPage);
            m_timer.Enabled = true;
            m_bStartProcess = true;
            ShowInTaskbar = false;
            // Blocks until Close; the result is OK after a successful completion and Cancel after
            // the Cancel button.
            return ShowDialog();
        }

        /// <summary>
        /// On failure the dialog stays open with Try Again enabled; if this handling itself throws,
        /// Cancel is enabled so the user can still leave.
        /// </summary>
        private void OnProcessCompleted(bool bSuccess)
        {
            Cursor previousCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (bSuccess)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    btnTryAgain.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                btnCancel.Enabled = true;
                AppUtilities.LogError(log, ex);
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartProcess && m_processStatusWizPage != null)
                {
                    // Disabling and unsubscribing the timer makes this the only automatic start;
                    // ResetStatus runs before StartProcess, as it does on Try Again.
                    m_timer.Enabled = false;
                    m_timer.Tick -= new EventHandler(m_timer_Tick);
                    m_processStatusWizPage.ResetStatus();
                    m_processStatusWizPage.StartProcess();
                    m_bStartProcess = false;
                }
            }
            catch (Exception ex)
            {
                // A failed start enables both buttons, so the user can retry or leave.
                m_timer.Enabled = false;
                btnCancel.Enabled = true;
                btnTryAgain.Enabled = true;
                AppUtilities.LogError(log, ex);
            }
        }

        private void m_processStatusWizPage_OnProcessCompleted(bool Success)
        {
            if (InvokeRequired)
            {
                DlgOnProcessCompleted dlg = new DlgOnProcessCompleted(OnProcessCompleted);
                // Invoke blocks the calling thread until the UI thread has handled the completion.
                Invoke(dlg, new object[] { Success });
                return;
            }
            OnProcessCompleted(Success);
        }

        private void btnTryAgain_Click(object sender, EventArgs e)
        {
            // Try Again stays disabled until the next failed completion enables it again.
            btnTryAgain.Enabled = false;
            btnCancel.Enabled = true;
            m_processStatusWizPage.ResetStatus();
            m_processStatusWizPage.StartProcess();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cursor previousCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                m_processStatusWizPage.DetachStatusEvents();
                m_processStatusWizPage.StopProcess();
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
            finally
            {
                Cursor.Current = previousCursor;
                // Set in finally, so the dialog closes with Cancel even if stopping the process
                // throws.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void ProcessStatusWizardDialog_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws a separator 5 pixels below the panel, inset 10 pixels from each side.
                e.Graphics.DrawLine(m_BlackPen, pnlPage.Left + 10, pnlPage.Bottom + 5, pnlPage.Right - 10, pnlPage.Bottom + 5);
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void ProcessStatusWizardDialog_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Runs on every close, so after Cancel DetachStatusEvents is called a second time
                // and must tolerate that.
                if (m_processStatusWizPage != null)
                {
                    m_processStatusWizPage.DetachStatusEvents();
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }
    }
}
