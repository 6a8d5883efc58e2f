/*
 * Hosts a chain of wizard pages in one modal dialog, where a page can open a nested wizard whose
 * pages are shown before the rest of its parent's pages. m_lstWizardInfo holds the root wizard at
 * index 0 and each nested wizard opened so far, with the page it is on and the index of the wizard
 * that opened it. m_stkPageInfo records every page shown, so Back can retrace the path. Wizard
 * must be set before Run, which shows the root's first page. After that, Next, Back and Finish
 * deactivate the current page, move its window out of pnlPage and move the chosen page's window
 * in. The Finish button reads Cancel until every wizard in the list is on its last page and the
 * current page opens no nested wizard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.Forms
{
    internal class WizardDialog : FormEx, IWizardDialog
    {

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlPage;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnBack;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardDialog));
            this.pnlPage = new System.Windows.Forms.Panel();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Name = "pnlPage";
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // WizardDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardDialog";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.WizardDialog_Paint);
            this.ResumeLayout(false);
        }

        #endregion

        #region Member

        /// <summary>
        /// Logger for errors caught in btnNext_Click; the other handlers swallow their exceptions
        /// without logging.
        /// </summary>
        static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Pen for the separator line drawn in WizardDialog_Paint.
        /// </summary>
        private Pen m_BlackPen = new Pen(Color.Black);
        /// <summary>
        /// Pages in the order they were shown, with the page now in pnlPage on top; Next pushes and
        /// Back pops, so Count is 1 on the first page.
        /// </summary>
        private Stack<PageInfo> m_stkPageInfo = new Stack<PageInfo>();
        /// <summary>
        /// Index 0 is the root wizard set through Wizard; Next appends an entry whenever the
        /// current page opens a nested wizard, and Back removes the last entry when leaving its
        /// first page.
        /// </summary>
        private List<WizardInfo> m_lstWizardInfo = new List<WizardInfo>();

        /// <summary>
        /// One shown page: the WizardInfo entry it belongs to and its index in that wizard's Pages.
        /// </summary>
        private class PageInfo
        {
            public int nInfoIndex;
            public int nPageIndex;

            public IWizardPage Page;

            public PageInfo()
            { }

            public PageInfo(int nInfo, int nPage, IWizardPage wp)
            {
                Page = wp;
                nInfoIndex = nInfo;
                nPageIndex = nPage;
            }
        }

        /// <summary>
        /// A wizard in the chain, the page it is currently on, and the index of the entry that
        /// opened it; -1 marks the root.
        /// </summary>
        private class WizardInfo
        {
            public IWizard wiz;
            public int nCurrentPageIndex;
            public int nParentInfoIndex = -1;

            private WizardInfo()
            {}

            public WizardInfo(IWizard wz)
            {
                wiz = wz;
            }

            public WizardInfo(int index, IWizard wz)
            {
                wiz = wz;
                nParentInfoIndex = index;
            }
        }

        #endregion

        /// <summary>
        /// Create an instance of WizardDialog class.
        /// </summary>
        public WizardDialog()
        {
            // Wizard must be assigned before Run, because Run reads entry 0 of m_lstWizardInfo.
            InitializeComponent();
        }

        /// <summary>
        /// Create an instance of WizardDialog class.
        /// </summary>
        public WizardDialog(IWizard wiz)
        {
            InitializeComponent();
            Wizard = wiz;
        }

        /// <summary>
        /// Shows the current wizard's title prefixed with two spaces; comparing it with the trimmed
        /// Text keeps an already shown title from being reassigned. A null or empty title leaves
        /// Text unchanged.
        /// </summary>
        private void UpdateDialogTitle()
        {
            if (m_stkPageInfo.Count == 0)
                return;

            string strTxt = Text.Trim();
            string strTitle = m_lstWizardInfo[m_stkPageInfo.Peek().nInfoIndex].wiz.Title;
            if(strTitle != null && strTitle.Length > 0 && strTxt != strTitle)
                Text = "  " + strTitle;
        }

        /// <summary>
        /// True only when every wizard in the list is on its last page, and the loop stops at the
        /// first false. Example: a root of 3 pages at index 2 and a nested wizard of 2 pages at
        /// index 0 give false, since 0 &lt; 1.
        /// </summary>
        private bool FinishButtonActive()
        {
            bool bRet = true;
            for (int i = 0; i < m_lstWizardInfo.Count && bRet != false; i++)
            {
                bRet = m_lstWizardInfo[i].nCurrentPageIndex >= m_lstWizardInfo[i].wiz.Pages.Length - 1;
            }
            return bRet;
        }

        private PageInfo GetCurrentPage()
        {
            if (m_stkPageInfo.Count == 0)
                return null;
            return m_stkPageInfo.Peek();
        }

        /// <summary>
        /// Advances the given wizard and returns its next page. When that wizard is already on its
        /// last page, the search moves up to its parent, and so on up to the root. Returns null
        /// once the root has no page left, because its parent index is -1. Example: a nested wizard
        /// on its last page whose parent 0 is on page 1 of 3 yields root page 2.
        /// </summary>
        private PageInfo GetNextPage(int nInfoIndex)
        {
            if (nInfoIndex < 0)
                return null;

            if (m_lstWizardInfo[nInfoIndex].nCurrentPageIndex < m_lstWizardInfo[nInfoIndex].wiz.Pages.Length - 1)
            {
                m_lstWizardInfo[nInfoIndex].nCurrentPageIndex++;
                IWizardPage wp = m_lstWizardInfo[nInfoIndex].wiz.Pages[m_lstWizardInfo[nInfoIndex].nCurrentPageIndex];
                return new PageInfo(nInfoIndex, m_lstWizardInfo[nInfoIndex].nCurrentPageIndex, wp);
            }
            // If no page available of this info, back up one info
            return GetNextPage(m_lstWizardInfo[nInfoIndex].nParentInfoIndex);
        }

        /// <summary>
        /// Pops the current page and steps its wizard back one page. It then resets the wizard of
        /// the new top page to that page's index, so returning out of a nested wizard puts the
        /// parent back where it was. Returns null when no earlier page remains.
        /// </summary>
        private PageInfo GetPreviousPage()
        {
            if (m_stkPageInfo.Count == 0)
                return null;

            PageInfo piRet = m_stkPageInfo.Pop();
            if (piRet != null && m_lstWizardInfo[piRet.nInfoIndex].nCurrentPageIndex > 0)
            {
                m_lstWizardInfo[piRet.nInfoIndex].nCurrentPageIndex--;
            }

            if (m_stkPageInfo.Count == 0)
                return null;

            PageInfo pi = m_stkPageInfo.Peek();
            m_lstWizardInfo[pi.nInfoIndex].nCurrentPageIndex = pi.nPageIndex;
            return pi;
        }

        #region WinForms Control events

        private void WizardDialog_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                e.Graphics.DrawLine(m_BlackPen, pnlPage.Left + 10, pnlPage.Bottom + 5, pnlPage.Right - 10, pnlPage.Bottom + 5);
            }
            catch
            {
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                PageInfo pi = GetCurrentPage();
                if (pi == null)
                    return;

                // If the current page cannot back, return.
                if (!pi.Page.Deactivate(PageNavigationType.Back))
                    return;

                // The leaving page is given IntPtr.Zero and null as its parent before the earlier
                // page is given pnlPage.
                AppUtilities.SetParent(pi.Page.WindowHandle, IntPtr.Zero, pi.Page, null);

                PageInfo pinew = GetPreviousPage();
                if (pinew == null)
                    return;

                pinew.Page.Activate();
                AppUtilities.SetParent(pinew.Page.WindowHandle, pnlPage.Handle, pinew.Page, pnlPage);

                // Stepping from the first page of the most recently added nested wizard into
                // another wizard drops that entry, so pressing Next on the opening page again adds
                // a fresh entry starting at page 0.
                if (pi.nInfoIndex != pinew.nInfoIndex &&
                    pi.nInfoIndex == m_lstWizardInfo.Count - 1 &&
                    pi.nPageIndex == 0)
                {
                    m_lstWizardInfo.RemoveAt(m_lstWizardInfo.Count - 1);
                }

                // A backward step always leaves a later page ahead, so Next is enabled again and
                // the button reverts to Cancel.
                btnNext.Enabled = true;
                btnFinish.Text = SurveyEngines.Resource.CancelButtonText;

                // Only the root's first page is left on the stack, so there is nothing further to
                // go back to.
                if (m_stkPageInfo.Count == 1)
                    btnBack.Enabled = false;

                UpdateDialogTitle();
            }
            catch (Exception)
            {
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                PageInfo pi = GetCurrentPage();
                if (pi == null)
                    return;

                // If the current page cannot pass, return.
                if (!pi.Page.Deactivate(PageNavigationType.Next))
                    return;

                AppUtilities.SetParent(pi.Page.WindowHandle, IntPtr.Zero, pi.Page, null);

                PageInfo pinew = null;
                
                // A page that opens a nested wizard hands over to that wizard's first page and
                // records the current wizard as its parent; otherwise the next page comes from
                // GetNextPage.
                if (!pi.Page.HasWizard())
                {
                    pinew = GetNextPage(pi.nInfoIndex);
                }
                else
                {
                    m_lstWizardInfo.Add(new WizardInfo(pi.nInfoIndex, pi.Page.Wizard));
                    pinew = new PageInfo(m_lstWizardInfo.Count - 1, 0, m_lstWizardInfo[m_lstWizardInfo.Count - 1].wiz.Pages[0]);
                }

                // Null means no wizard in the chain has a page left.
                if (pinew == null)
                    return;

                pinew.Page.Activate();
                m_stkPageInfo.Push(pinew);
                AppUtilities.SetParent(pinew.Page.WindowHandle, pnlPage.Handle, pinew.Page, pnlPage);
                btnBack.Enabled = true;

                // On a final page with nothing nested left to open, Next is disabled and the
                // Cancel button becomes Finish.
                if (!pinew.Page.HasWizard() && FinishButtonActive())
                {
                    btnNext.Enabled = false;
                    btnFinish.Text = SurveyEngines.Resource.FinishButtonText;
                }

                UpdateDialogTitle();
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            Cursor cmPrevious = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                PageInfo pi = GetCurrentPage();

                // Same test as in btnNext_Click: this is a finish only on the last page of every
                // wizard with no nested wizard to open; anywhere else the button cancels.
                bool bFinish = (!pi.Page.HasWizard() && FinishButtonActive());

                PageNavigationType pnavyType = (bFinish) ? 
                    PageNavigationType.Finish : PageNavigationType.Cancel;

                // The page can refuse either Finish or Cancel by returning false, which keeps the
                // dialog open.
                if (GetCurrentPage().Page.Deactivate(pnavyType) == false)
                    return;

                // OK only for Finish, so Run returns OK on completion and Cancel otherwise.
                DialogResult = (bFinish) ? DialogResult.OK : DialogResult.Cancel;
                Close();
            }
            catch
            {
            }
            finally
            {
                // Restores the cursor even when the page refuses or an exception is swallowed.
                Cursor.Current = cmPrevious;
            }
        }

        #endregion

        #region IWizardDialog members

        /// <summary>
        /// Get or set the wizard that assoicated with current dialog.
        /// </summary>
        public IWizard Wizard
        {
            // Returns the root wizard; reading it before a wizard is set throws, because the list
            // is empty.
            get
            {
                return m_lstWizardInfo[0].wiz;
            }
            set
            {
                // Setting replaces the whole chain and discards any nested wizards.
                m_lstWizardInfo.Clear();
                m_lstWizardInfo.Add(new WizardInfo(value));
            }
        }

        /// <summary>
        /// Run the wizard.
        /// </summary>
        /// <returns>
        /// The return value is OK if the user click on the Finish button;
        /// Cancel if the user close the wizard without finishing.
        /// </returns>
        public DialogResult Run()
        {
            // Sets the first page to be the active page
            IWizardPage page = m_lstWizardInfo[0].wiz.Pages[0];

            // Initial dialog buttons enable status.
            btnBack.Enabled = false;
            // Next is disabled and the button reads Finish only when the root has at most one page
            // and that page opens no nested wizard.
            if (m_lstWizardInfo == null || 
                (m_lstWizardInfo[0].wiz.Pages.Length <= 1 &&
                !page.HasWizard()))
            {
                btnNext.Enabled = false;
                btnFinish.Text = SurveyEngines.Resource.FinishButtonText;
            }
            else
            {
                btnNext.Enabled = true;
                btnFinish.Text = SurveyEngines.Resource.CancelButtonText;
            }

            page.Activate();
            // The first entry refers to WizardInfo 0, page 0, which matches the root's initial
            // nCurrentPageIndex.
            m_stkPageInfo.Push(new PageInfo(0, 0, page));
            AppUtilities.SetParent(page.WindowHandle, pnlPage.Handle, page, pnlPage);
            UpdateDialogTitle();
            // Blocks until the dialog closes, either through btnFinish_Click or by closing the
            // window.
            return ShowDialog();
        }

        #endregion
    }
}
