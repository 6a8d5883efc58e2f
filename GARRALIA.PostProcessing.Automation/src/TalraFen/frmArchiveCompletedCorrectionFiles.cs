/*
 * Lets the user archive correction files whose status is FINAL_COMPLETE. The caller assigns
 * m_correction_files before showing the form. The Load handler lists each completed file, already
 * checked. Clicking Archive moves the data file and merge file of every item still checked through
 * MoveFileAndTimeStamp, and the button's OK dialog result then closes the form.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TalraFen
{
    /// <summary>
    /// Offers the correction files that reached FINAL_COMPLETE for archiving (MidaLiaPPAutomation, uploads
    /// search); OK moves each checked file and its merge file into the Archive folder beside it.
    /// </summary>
    public class frmArchiveCompletedCorrectionFiles : Form
    {
        /// <summary>
        /// Must be assigned before the form loads, since the Load handler reads it without a null
        /// check.
        /// </summary>
        public CorrectionFiles m_correction_files;
        private readonly CheckedListBox checkedListBoxFiles = new CheckedListBox { Dock = DockStyle.Fill };

        public frmArchiveCompletedCorrectionFiles()
        {
            Text = "Archive Completed Correction Files";
            Button buttonOK = new Button { Text = "Archive", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Button buttonCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            Controls.Add(checkedListBoxFiles);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            // The list is filled at Load, so it reflects the collection assigned after
            // construction.
            Load += delegate
            {
                for (int i = 0; i < m_correction_files.Count; i++)
                {
                    CorrectionFile cf = m_correction_files.CorrectionFile(i);
                    if (cf.Status == POST_PROCESSING_STATUS.FINAL_COMPLETE)
                    {
                        // Passing true lists every completed file as checked, so the user unchecks
                        // the files to keep.
                        checkedListBoxFiles.Items.Add(new FileItem(cf), true);
                    }
                }
            };
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (FileItem item in checkedListBoxFiles.CheckedItems)
            {
                MoveFileAndTimeStamp(item.File.Path, item.File.Directory, item.File.StopTime);
                // Both moves use the data file's directory and stop time, so the pair lands in one
                // Archive folder with the same date suffix. A missing merge file is skipped.
                MoveFileAndTimeStamp(item.File.MergePath, item.File.Directory, item.File.StopTime);
            }
        }

        /// <summary>
        /// Moves strFile into strDirectory's Archive folder, named "&lt;name&gt;-yyyy-MM-dd&lt;ext&gt;" after
        /// the time stamp (the date form CorrectionFile.FileNameDate reads back). A missing file is left alone.
        /// </summary>
        public static void MoveFileAndTimeStamp(string strFile, string strDirectory, DateTime timeStamp)
        {
            if (!File.Exists(strFile)) { return; }
            string strArchive = Path.Combine(strDirectory, "Archive");
            // CreateDirectory does nothing when Archive already exists.
            Directory.CreateDirectory(strArchive);
            string strName = Path.GetFileNameWithoutExtension(strFile) + "-" + timeStamp.ToString("yyyy-MM-dd") + Path.GetExtension(strFile);
            // File.Move throws IOException if that archived name already exists, for example two
            // files with one name stopped on the same day.
            File.Move(strFile, Path.Combine(strArchive, strName));
        }

        private class FileItem
        {
            public readonly CorrectionFile File;
            public FileItem(CorrectionFile file) { File = file; }
            /// <summary>
            /// The checked list box shows this text for each entry.
            /// </summary>
            public override string ToString() { return File.Device + " / " + File.Project + " (" + File.FileName + ")"; }
        }
    }
}
