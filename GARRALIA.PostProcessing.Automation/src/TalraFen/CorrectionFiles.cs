/*
 * Keeps an ordered, growable list of CorrectionFile objects together with the folder for base
 * data. Each add enlarges the array by one slot and places the new entry last, so indexes match
 * insertion order. Callers read entries by index, and DeleteAll returns the list to empty.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GARRALIA.Project;
using DralaRix;

namespace TalraFen
{
	#region CorrectionFiles

	/// <summary>
	/// The fixed Guid gives the class a stable COM identity.
	/// </summary>
	[Guid("E2301EAA-AFBA-4dfe-9CB7-F49A4AB6D776")]
    public class CorrectionFiles : ICorrectionFiles
	{
		#region CorrectionFiles() Constructor

		public CorrectionFiles()
		{
            // Overrides the empty field default with the engine's local base data folder.
            m_strBaseDataDirectory = SSFPostProcessing.PFOBaseDataLocalFolder;
		}
		#endregion

        #region IGenericFiles Members

        public int Count
        {
            get
            {
                // A null array means no files have been added yet, or DeleteAll has run.
                if (m_acorrectionfile == null)
                    return 0;
                else
                    return m_acorrectionfile.Length;
            }
        }

        public string BaseDataDirectory
        {
            get
            {
                return m_strBaseDataDirectory;
            }
            set
            {
                m_strBaseDataDirectory = value;
            }
        }
        
        /// <summary>
        /// Returns true even when the list is already empty; afterwards Count is 0.
        /// </summary>
        public bool DeleteAll()
        {
            try
            {
                if (m_acorrectionfile == null)
                    return true;

                for (int i = 0; i < m_acorrectionfile.Length; i++)
                {
                    m_acorrectionfile[i] = null;
                }
                m_acorrectionfile = null;
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region AddNewCorrectionFile

        /// <summary>
        /// Appends a newly created CorrectionFile and hands it back through the ref argument. On
        /// failure it returns false and the ref argument is left null.
        /// </summary>
        public bool AddNewCorrectionFile(ref CorrectionFile correctionfile)
        {
            try
            {
                correctionfile = null;

                if (m_acorrectionfile == null)
                {
                    m_acorrectionfile = new CorrectionFile[1];
                }
                else
                {
                    // Array.Resize copies the existing entries into a new array one slot larger.
                    Array.Resize<CorrectionFile>(ref m_acorrectionfile, m_acorrectionfile.Length + 1);
                }
                m_acorrectionfile[m_acorrectionfile.Length - 1] = new CorrectionFile();
                correctionfile = m_acorrectionfile[m_acorrectionfile.Length - 1];
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Stores the caller's own instance, so changes made through either reference are seen in
        /// both places.
        /// </summary>
        public bool AddCorrectionFileReference(CorrectionFile correctionfile)
        {
            try
            {
                if (m_acorrectionfile == null)
                {
                    m_acorrectionfile = new CorrectionFile[1];
                }
                else
                {
                    Array.Resize<CorrectionFile>(ref m_acorrectionfile, m_acorrectionfile.Length + 1);
                }
                m_acorrectionfile[m_acorrectionfile.Length - 1] = correctionfile;
                correctionfile = m_acorrectionfile[m_acorrectionfile.Length - 1];
                return true;
            }
            catch
            {
                return false;
            }
        }
        #region CorrectionFile(int iIndex)
        /// <summary>
        /// A negative index, or one at or past the end, gives null instead of throwing.
        /// </summary>
        public CorrectionFile CorrectionFile(int iIndex)
        {
            if (iIndex < 0)
                return null;
            if (iIndex >= m_acorrectionfile.Length)
                return null;
            return m_acorrectionfile[iIndex];
        }
        #endregion

        /// <summary>
        /// Null until the first add, and again after DeleteAll.
        /// </summary>
        private CorrectionFile[] m_acorrectionfile;
		private string m_strBaseDataDirectory = "";
    }
    #endregion

}
