/*
 * Implements a modal picker that lists the folders and files of one directory, with icons chosen
 * from attributes and extensions. The current directory is kept in m_strParentDir. Load lists it
 * through LoadFiles, opening a folder item appends that folder's name and reloads, and Up replaces
 * it with its parent. Selecting an item fills the name box. When DialogResult is OK, Closing
 * checks the name box against the mode and may cancel the close. FileName and SelectedFolder both
 * join the current directory with the name box text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls.Platform.Windows.Resources;

namespace ALRINOR.Zeno.UIControls
{
    public class FileBrowserDialog : System.Windows.Forms.Form
    {
        #region variables
		/// <summary>
		/// Mode sets the window caption and decides whether files are listed; SelectFolder lists
		/// folders only.
		/// </summary>
		public enum BrowserMode { Open, Save, SelectFolder };

		private string m_strFilter;
		private string m_strFileName;
		/// <summary>
		/// Set only by the Cancel menu so that Closing skips all validation.
		/// </summary>
		private bool m_bCancelClicked;
		/// <summary>
		/// May or may not end with a separator: Up leaves FullName without one, while opening a
		/// folder adds one, so every reader appends one before joining.
		/// </summary>
		private string m_strParentDir;
		private bool m_bShowSysFolder;
		private BrowserMode m_eBrowserMode;
		/// <summary>
		/// Up stops when the current directory equals this string exactly.
		/// </summary>
		private string m_strRootDir = @"\";
		private string m_strSelectedFolder;
		private ImageList m_imgList = new ImageList();
		private string m_strDirSep = Path.DirectorySeparatorChar.ToString();
		#endregion variables

		#region declaration
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuItemUp;
		private System.Windows.Forms.MenuItem mnuItemCancel;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.TextBox tbxFileName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox tbxParentDir;

		// Specifies file type
		private enum SystemFileType
		{
			/// <summary>
			/// The values double as indices into m_imgList, because the constructor adds images in
			/// this order and LoadFiles sets ImageIndex to (int)type.
			/// </summary>
			Directory = 0,
			StorageCard,
			UnknownFile,
			TextFile,
			XMLFile,
			CABFile,
			ExecutableFile
		};
		#endregion declaration

		#region dispose
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion dispose
		#region designer code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBrowserDialog));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuItemUp = new System.Windows.Forms.MenuItem();
            this.mnuItemCancel = new System.Windows.Forms.MenuItem();
            this.listView1 = new System.Windows.Forms.ListView();
            this.tbxFileName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbxParentDir = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuItemUp);
            this.mainMenu1.MenuItems.Add(this.mnuItemCancel);
            // 
            // mnuItemUp
            // 
            this.mnuItemUp.Text = "Up";
            this.mnuItemUp.Click += new System.EventHandler(this.mnuItemUp_Click);
            // 
            // mnuItemCancel
            // 
            this.mnuItemCancel.Text = "Cancel";
            this.mnuItemCancel.Click += new System.EventHandler(this.mnuItemCancel_Click);
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(3, 31);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(234, 207);
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.SmallIcon;
            this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // tbxFileName
            // 
            this.tbxFileName.Location = new System.Drawing.Point(60, 244);
            this.tbxFileName.Name = "tbxFileName";
            this.tbxFileName.Size = new System.Drawing.Size(177, 21);
            this.tbxFileName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(3, 247);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(51, 20);
            this.lblName.Text = "Name:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(4, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(18, 18);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // tbxParentDir
            // 
            this.tbxParentDir.Location = new System.Drawing.Point(28, 6);
            this.tbxParentDir.Name = "tbxParentDir";
            this.tbxParentDir.ReadOnly = true;
            this.tbxParentDir.Size = new System.Drawing.Size(209, 21);
            this.tbxParentDir.TabIndex = 11;
            // 
            // FileBrowserDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tbxParentDir);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbxFileName);
            this.Controls.Add(this.listView1);
            this.Menu = this.mainMenu1;
            this.Name = "FileBrowserDialog";
            this.Text = "AlrinorOpenFileDialogEx";
            this.Load += new System.EventHandler(this.AlrinorOpenFileDialogEx_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FileBrowserDialogEx_Closing);
            this.ResumeLayout(false);

		}

        #endregion designer code
		#region constructor
		public FileBrowserDialog()
		{
			// Must run first, since the steps below touch listView1 and, through Mode, the
			// caption.
			InitializeComponent();

			// Any exception during image setup is caught and ignored, so the dialog still opens,
			// possibly without icons.
			try
			{
				m_strParentDir = m_strRootDir;

				// Default to Open
				Mode = BrowserMode.Open;

				//// Add images we need
				List<Image> imgList = new List<Image>();
				// Each insert lands at the end of the list, so positions 0 to 6 match the enum
				// values.
				imgList.Insert((int)SystemFileType.Directory, Resource.Folder);
				imgList.Insert((int)SystemFileType.StorageCard, Resource.StorageCard);
				imgList.Insert((int)SystemFileType.UnknownFile, Resource.UnknownFile);
				imgList.Insert((int)SystemFileType.TextFile, Resource.TextFile);
				imgList.Insert((int)SystemFileType.XMLFile, Resource.XMLFile);
				imgList.Insert((int)SystemFileType.CABFile, Resource.CABFile);
				imgList.Insert((int)SystemFileType.ExecutableFile, Resource.ExeFile);
				
				// Every image is scaled to 32x32 for both the large and the small icon views.
				m_imgList.ImageSize = new Size(32,32);

				foreach (Image img in imgList)
				{
					m_imgList.Images.Add(img);
				}

				listView1.LargeImageList = m_imgList;
				listView1.SmallImageList = m_imgList;
			}
			catch (Exception)
			{
			}
		}
		#endregion constructor
		#region properties
		public string FileName
		{
			// The getter also rewrites m_strParentDir. For example, "\Temp" with "a.txt" in the
			// box first becomes "\Temp\" and then returns "\Temp\a.txt".
			get
			{
				if (!m_strParentDir.EndsWith(m_strDirSep))
					m_strParentDir += m_strDirSep;

				m_strFileName = m_strParentDir + tbxFileName.Text;

				return m_strFileName;
			}
			set
			{
				m_strFileName = value;
				tbxFileName.Text = m_strFileName;
			}
		}
		public string SelectedFolder
		{
			get
			{
				if (!m_strParentDir.EndsWith(m_strDirSep))
					m_strParentDir += m_strDirSep;

				// In SelectFolder mode, opening a folder clears the box, so this yields the open
				// folder with a trailing separator, or that folder plus a highlighted subfolder's
				// name.
				m_strSelectedFolder = m_strParentDir + tbxFileName.Text;

				return m_strSelectedFolder;
			}
		}
		public BrowserMode Mode
		{
			get
			{
				return m_eBrowserMode;
			}
			set
			{
				// The caption comes from resources; a value outside the three cases leaves an
				// empty caption.
				m_eBrowserMode = value;

				string strText = "";
				switch (m_eBrowserMode)
				{
					case BrowserMode.Open:
						strText = Resource.Open;
						break;
					case BrowserMode.Save:
						strText = Resource.Save;
						break;
					case BrowserMode.SelectFolder:
						strText = Resource.SelectFolder;
						break;
				}

				this.Text = strText;

			}
		}
		public bool ShowSystemFolder
		{
			get
			{
				return m_bShowSysFolder;
			}
			set
			{
				m_bShowSysFolder = value;
			}
		}
		public string InitialDirectory
		{
			get
			{
				return m_strParentDir;
			}
			set
			{
				// A path that does not exist is ignored and the previous directory is kept.
				if (Directory.Exists(value))
				{
					m_strParentDir = value;
				}
			}
		}
		public string Filter
		{
			get
			{
				return m_strFilter;
			}
			set
			{
				m_strFilter = value;
			}
		}
		#endregion Properties
		#region support functions
		/// <summary>
		/// Rebuilds the list for strPath: sorted folders first, then sorted files unless in
		/// SelectFolder mode. Any exception, such as an unreadable directory, is swallowed and
		/// leaves the list empty or partial, while finally restores the cursor.
		/// </summary>
		private void LoadFiles(string strPath)
		{
			// save off the current cursor
			Cursor holdCursor = Cursor.Current;

			try
			{
				// turn the Cursor into the hourglass
				Cursor.Current = Cursors.WaitCursor;


				listView1.Items.Clear();


				// Shown before enumeration, so the path still appears even if listing fails.
				tbxParentDir.Text = strPath;

				// Get all the directory names
				string[] strDirs = Directory.GetDirectories(strPath);

				// Sort alphabetically
				Array.Sort(strDirs);

				foreach (string strDir in strDirs)
				{

					// Get only the directory name
					string strDirOnly = Path.GetFileName(strDir);

					// Should we filter out?
					if (false == m_bShowSysFolder)
					{
						// Hide the system folder
						if (string.Compare(strDirOnly, "Windows") == 0)
						{
							// When ShowSystemFolder is false, a subfolder named exactly "Windows"
							// (case-sensitive) is skipped at any level.
							continue;
						}
					}

					// Create new item
					ListViewItem item = new ListViewItem(strDirOnly);

					// FileInfo on a directory path still reports the Directory attribute, so it is
					// classified as a folder or storage card.
					SystemFileType eFileType = GetSystemFileType(new FileInfo(strDir));
					item.Tag = eFileType;
					item.ImageIndex = (int)eFileType;

					listView1.Items.Add(item);
				}


				// Allow to browser files if not in folder mode
				if (m_eBrowserMode != BrowserMode.SelectFolder)
				{
					// filter is not specified, get all files
					string[] strFiles = null;
					// The filter is passed to Directory.GetFiles as a search pattern such as
					// "*.txt".
					if (string.IsNullOrEmpty(m_strFilter))
					{
						strFiles = Directory.GetFiles(strPath);
					}
					else
					{
						strFiles = Directory.GetFiles(strPath, m_strFilter);
					}

					// Sort alphabetically
					Array.Sort(strFiles);

					foreach (string strFile in strFiles)
					{
						// create new item
						ListViewItem item = new ListViewItem(Path.GetFileName(strFile));
						SystemFileType eFileType = GetSystemFileType(new FileInfo(strFile));
						item.Tag = eFileType;
						item.ImageIndex = (int)eFileType;
						listView1.Items.Add(item);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// restore the Cursor.
				Cursor.Current = holdCursor;
			}
		}
		// Determine system file type by file info
		private SystemFileType GetSystemFileType(FileInfo info)
		{
			SystemFileType type;

			// Checked before the plain Directory test, since a storage card has both bits set and
			// would otherwise be classed as an ordinary folder.
			if ((info.Attributes &
				(FileAttributes.Directory |
				FileAttributes.Temporary)) ==
				(FileAttributes.Directory |
				FileAttributes.Temporary))
			{
				// This is Storage Card (both directory & temporary)
				type = SystemFileType.StorageCard;
			}
			else if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
			{
				// General folder
				type = SystemFileType.Directory;
			}
			else
			{
				// Default for files; extensions compare case-insensitively, so "readme.TXT"
				// becomes TextFile.
				type = SystemFileType.UnknownFile;

				// Get file extension
				string strExt = Path.GetExtension(info.Name);

				// Do we support this file type?
				if (string.Compare(strExt, ".CAB", true) == 0)
				{
					type = SystemFileType.CABFile;
				}
				else if (string.Compare(strExt, ".EXE", true) == 0)
				{
					type = SystemFileType.ExecutableFile;
				}
				else if (string.Compare(strExt, ".TXT", true) == 0)
				{
					type = SystemFileType.TextFile;
				}
				else if (string.Compare(strExt, ".XML", true) == 0)
				{
					type = SystemFileType.XMLFile;
				}

			}

			return type;
		}
		#endregion support functions
		#region event handlers
		/// <summary>
		/// Activating a folder or storage card navigates into it, while activating a file copies
		/// its name to the name box.
		/// </summary>
		private void listView1_ItemActivate(object sender, System.EventArgs e)
		{
			try
			{
				if ((listView1.Items.Count > 0) && (listView1.SelectedIndices.Count > 0))
				{
					ListViewItem item = listView1.Items[listView1.SelectedIndices[0]];

					SystemFileType fileType = (SystemFileType)item.Tag;

					if ((fileType == SystemFileType.Directory) ||
						(fileType == SystemFileType.StorageCard))
					{
						if (!m_strParentDir.EndsWith(m_strDirSep))
							m_strParentDir += m_strDirSep;

						// For example, "\Temp" with item "Logs" becomes "\Temp\" and then
						// "\Temp\Logs\".
						m_strParentDir = m_strParentDir + item.Text + m_strDirSep;

						LoadFiles(m_strParentDir);
					}
					else
					{
						tbxFileName.Text = item.Text;
					}

					// If we are on the folder selection mode, clear dir name
					if (m_eBrowserMode == BrowserMode.SelectFolder)
					{
						// Cleared so that SelectedFolder now names the folder just opened.
						tbxFileName.Text = "";
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Just display the selected file in the file name box
				if ((listView1.Items.Count > 0) && (listView1.SelectedIndices.Count > 0))
				{
					ListViewItem item = listView1.Items[listView1.SelectedIndices[0]];

					SystemFileType fileType = (SystemFileType)item.Tag;

					// In SelectFolder mode folder names go into the box; in the other modes
					// selecting a folder clears it, so that only file names are entered.
					if ((m_eBrowserMode == BrowserMode.SelectFolder) || ((fileType != SystemFileType.Directory) &&
						(fileType != SystemFileType.StorageCard)))
					{
						tbxFileName.Text = item.Text;
					}
					else
					{
						tbxFileName.Text = "";
					}
				}
			}
			catch (Exception)
			{
			}

		}

		private void mnuItemUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// At the root, dir.Parent is null and the resulting exception is caught, so this
				// test and the catch keep Up at the root.
				if (m_strParentDir != m_strRootDir)
				{
					DirectoryInfo dir = new DirectoryInfo(m_strParentDir);
					// FullName has no trailing separator except at the root.
					m_strParentDir = dir.Parent.FullName;
					
					LoadFiles(m_strParentDir);
				}
			}
			catch (Exception)
			{
			}
		}

		private void mnuItemCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// set the boolean to true so the 
				// closing handler will know cancel 
				// was clicked.
				m_bCancelClicked = true;
				// The flag and result are set before Close, so Closing returns without checks.
				DialogResult = DialogResult.Cancel;

				// close the dialog
				Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Validates only when DialogResult is OK; any other result closes without checks.
		/// </summary>
		private void FileBrowserDialogEx_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// ignore cancel clicked
				if (m_bCancelClicked)
				{
					return;
				}

				// when OK clicked, caller should retrieve FileName or SelectedFolder
				if (DialogResult == DialogResult.OK)
				{
					if (m_eBrowserMode == BrowserMode.Open)
					{
						// need an existing file when open
						if (string.IsNullOrEmpty(FileName) || (false == File.Exists(FileName)))
						{
							e.Cancel = true;
						}
					}
					else if (m_eBrowserMode == BrowserMode.Save)
					{
						// need to have file name when save
						if (string.IsNullOrEmpty(tbxFileName.Text))
						{
							e.Cancel = true;
						}

						// Runs after the empty-name check. With an empty name, FileName is a
						// directory path, File.Exists is false, and the cancel set above remains.
						if (File.Exists(FileName))
						{
							DialogResult result = MessageBox.Show(Resource.MsgOverwrite, Resource.Save,
								MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

							// The default button is Cancel, so the existing file is overwritten
							// only if the user explicitly chooses OK.
							e.Cancel = (result == DialogResult.Cancel);
						}



					}
					else if (m_eBrowserMode == BrowserMode.SelectFolder)
					{
						// need to have folder name when select folder
						if (string.IsNullOrEmpty(SelectedFolder))
						{
							e.Cancel = true;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void AlrinorOpenFileDialogEx_Load(object sender, System.EventArgs e)
		{
			// Lists InitialDirectory if the caller set it before showing the dialog, otherwise the
			// root.
			LoadFiles(m_strParentDir);
		}
		#endregion event handlers

	}
}
