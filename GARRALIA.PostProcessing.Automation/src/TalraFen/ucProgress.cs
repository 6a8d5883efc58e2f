/*
 * Shows the progress of a run as two bars, two labels and a log box. Init has to come first,
 * because it stores the project count used in the label and resets every control. Project and
 * Details then move the bars and rewrite the labels, and AddToLog appends lines to the log.
 */
using System;
using System.Windows.Forms;

namespace TalraFen
{
    /// <summary>
    /// Progress of a post-processing run (frmPostProcess): which project of how many, the current step
    /// with its percentage and message, and the progress log.
    /// </summary>
    public class ucProgress : UserControl
    {
        private readonly Label labelProject = new Label { Dock = DockStyle.Top };
        private readonly ProgressBar progressBarProjects = new ProgressBar { Dock = DockStyle.Top };
        private readonly Label labelDetails = new Label { Dock = DockStyle.Top, Height = 36 };
        private readonly ProgressBar progressBarDetails = new ProgressBar { Dock = DockStyle.Top };
        private readonly TextBox textBoxLog = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private int m_iNumProjects;

        public ucProgress()
        {
            Controls.Add(textBoxLog);
            Controls.Add(progressBarDetails);
            Controls.Add(labelDetails);
            Controls.Add(progressBarProjects);
            Controls.Add(labelProject);
        }

        public void Init(int iNumProjects)
        {
            m_iNumProjects = iNumProjects;
            // Kept at 1 or more, so a run of zero projects still gives the bar a usable range.
            progressBarProjects.Maximum = Math.Max(iNumProjects, 1);
            progressBarProjects.Value = 0;
            progressBarDetails.Value = 0;
            labelProject.Text = "";
            labelDetails.Text = "";
            textBoxLog.Text = "";
        }

        public void Project(int iProject, string strProjectName)
        {
            // Clamped, so an index past the count fills the bar instead of going above Maximum.
            progressBarProjects.Value = Math.Min(iProject, progressBarProjects.Maximum);
            // iProject counts from zero: with 3 projects, index 0 reads "Project 1 of 3: name".
            labelProject.Text = "Project " + (iProject + 1) + " of " + m_iNumProjects + ": " + strProjectName;
        }

        public void Details(PROGRESS_STEP progress_step, int iProgressPercent, string strMessage)
        {
            // The bar keeps its default range of 0 to 100, so values are clamped to it: 120 shows
            // as 100 and -5 as 0.
            progressBarDetails.Value = Math.Max(0, Math.Min(100, iProgressPercent));
            labelDetails.Text = progress_step + ": " + strMessage;
        }

        public void AddToLog(string strMessage)
        {
            // Each message becomes one line ending in CR LF.
            textBoxLog.AppendText(strMessage + "\r\n");
        }
    }
}
