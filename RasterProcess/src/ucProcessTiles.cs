/*
 * A WinForms user control that chops every .jpg and .tif image in an input folder into map tiles
 * on a worker thread, and registers them. The run starts from the Process button or from
 * StartProcessing, and uses the MAPSET_PROPERTIES value last given to UpdateProperties. Each image
 * is appended to a .set file under Root\Imagery\DataDirectory\, which is reformatted once all
 * images are done. A .txt file and an .xml record under Root\Mapsets then point to that output.
 * The worker mostly updates controls through setters that marshal to the UI thread, and keeps the
 * current stage in m_strTrace so the catch block can name it.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using GARRALIA.Maplib.Raster;
using GARRALIA.Raster;

namespace RasterProcess
{
	/// <summary>
	/// Settings for one run, copied into the control by UpdateProperties and read by the worker
	/// thread.
	/// </summary>
	public struct MAPSET_PROPERTIES
	{
		/// <summary>
		/// Base name shared by the .set, .txt and .xml files, e.g. "M" gives M.set, M.txt and
		/// M.xml.
		/// </summary>
		public string	m_strMapsetName;
		public string	m_strInputDirectory;
		/// <summary>
		/// Subfolder under Root\Imagery\ that receives the tiles and the .set file.
		/// </summary>
		public string	m_strDataDirectory;
		public string	m_strRootOutputDirectory;
		public int		m_iTileSize;
		public int		m_iSourceDatum;
		public int		m_iZone;
		/// <summary>
		/// Inverted before use: ChopRasterTile passes 100 minus this value as the compression
		/// quality.
		/// </summary>
		public int		m_iQuality;
		public int		m_iRasterDownScale;
		/// <summary>
		/// Cast to uint with the upper threshold and stored in the auto-mapset XML record.
		/// </summary>
		public int		m_iLowerThreshold;
		public int		m_iUpperThreshold;
		public bool		m_bAutoProcess;
	}

	/// <summary>
	/// Receives the number of image files processed, not a count of tiles cut.
	/// </summary>
	public delegate void ucProcessTiles_Complete(int iTiles);

	/// <summary>
	/// User Control which processes the Tiles.
	/// </summary>
	public class ucProcessTiles : UserControl
	{
		/// <summary>
		/// Raised on the UI thread only after a run has processed at least one file and written its
		/// XML record.
		/// </summary>
		public event ucProcessTiles_Complete Complete;
		private MAPSET_PROPERTIES	m_mapset_properties;
		/// <summary>
		/// Built by ProcessTilesThread before ProcessTiles runs, and always ends with a separator,
		/// e.g. "D:\Out\Imagery\Topo\".
		/// </summary>
		private string				m_strDataOutputPath = "";
		/// <summary>
		/// Stage text set before each risky step, so an exception message can say where it
		/// happened.
		/// </summary>
		private string				m_strTrace = "";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelImageFile;
		private System.Windows.Forms.ProgressBar progressBarImageFile;
		private System.Windows.Forms.ProgressBar progressBarTile;
		private System.Windows.Forms.Label labelTile;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonProcess;
		private System.Windows.Forms.Timer timer1;

		public ucProcessTiles()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The struct is copied by value, so later changes to the caller's variable have no effect
		/// until this is called again.
		/// </summary>
		public void UpdateProperties(MAPSET_PROPERTIES mapset_properties)
		{
			m_mapset_properties = mapset_properties;
		}

		/// <summary>
		/// Shows the progress widgets and disables Process before starting. Update() repaints them
		/// first, because the worker thread takes over afterwards.
		/// </summary>
		private void buttonProcess_Click(object sender, System.EventArgs e)
		{
			labelImageFile.Visible = true;
			labelTile.Visible = true;
			progressBarImageFile.Visible = true;
			progressBarTile.Visible = true;
			buttonProcess.Enabled = false;
			Update();

			// IsBackground is left at its default, so this foreground thread keeps the process
			// alive until processing ends.
			Thread tid = new Thread(new ThreadStart(this.ProcessTilesThread));
			tid.SetApartmentState(ApartmentState.MTA);
			tid.Start();
		}

		/// <summary>
		/// Worker entry point: builds the data path, chops and registers the images, then writes
		/// the XML record and raises Complete.
		/// </summary>
		private void ProcessTilesThread()
		{
			m_strTrace = "Starting Process Tiles Thread";
			
			try
			{
				m_strTrace = "Creating Output Directory";
				// Example: root "D:\Out" and data directory "Topo" give "D:\Out\Imagery\Topo\".
				m_strDataOutputPath = m_mapset_properties.m_strRootOutputDirectory;
				AppendEndingBackslash(ref m_strDataOutputPath);
				m_strDataOutputPath += "Imagery";
				AppendEndingBackslash(ref m_strDataOutputPath);
				m_strDataOutputPath += m_mapset_properties.m_strDataDirectory;
				AppendEndingBackslash(ref m_strDataOutputPath);

				m_strTrace = "Processing Tiles";
				int iImageFilesProcessed = ProcessTiles();

				// Zero means no images were found or the user declined mixed types. The run ends
				// with no XML record, no Complete event, and Process still disabled.
				if(iImageFilesProcessed < 1)
					return;

				m_strTrace = "Creating AutoMapset Files";
				SetLabelImageFileVisible(true);
				SetLabelImageFileText("Processing AutoMapset Info");
				DoUpdate();

				AutoMapsetsClass auto_mapsets = new AutoMapsetsClass();
				// Example: "D:\Out\Mapsets\M.xml". The registration name passed alongside it is
				// only the bare file name "M.set".
				string			 strAutoMapetsFile = m_mapset_properties.m_strRootOutputDirectory;
				AppendEndingBackslash(ref strAutoMapetsFile);
				strAutoMapetsFile += "Mapsets";
				AppendEndingBackslash(ref strAutoMapetsFile);
				strAutoMapetsFile += m_mapset_properties.m_strMapsetName;
				strAutoMapetsFile += ".xml";
				string strMapsetRegistrationFile = m_mapset_properties.m_strMapsetName;
				strMapsetRegistrationFile += ".set";
				// The XML file is created only when missing, so records from earlier runs are kept
				// and this run's record is added to them.
				if(!File.Exists(strAutoMapetsFile))
					auto_mapsets.CreateEmptyAutoMapsetFile(strMapsetRegistrationFile, strAutoMapetsFile);

				auto_mapsets.AddAutoMapsetFileRecord(strAutoMapetsFile, m_strDataOutputPath, strMapsetRegistrationFile, (uint)m_mapset_properties.m_iLowerThreshold, (uint)m_mapset_properties.m_iUpperThreshold);

				// Leaves only the summary label showing; both progress bars and the tile label are
				// hidden.
				SetLabelImageFileVisible(true);
				SetLabelTileVisible(false);
				SetProgressFileVisible(false);
				SetProgressTileVisible(false);
				SetLabelImageFileText("Processing Complete, " + iImageFilesProcessed.ToString()  + " Tiles.");
				DoUpdate();

				ProcessingComplete(iImageFilesProcessed);
			}
			catch(Exception ex)
			{
				// Produces, for example, "Error while Chopping Raster Tile." followed by a blank
				// line and the exception text. The message box is shown from the worker thread.
				string strMessage = "Error while "; 
				strMessage += m_strTrace;
				strMessage += ".\n\n";
				strMessage += ex.Message;
				MessageBox.Show(strMessage);
			}
		}

		/// <summary>
		/// Returns the number of image files handed to ChopRasterTile, or 0 when there are no
		/// images or the user stops at the mixed-type prompt.
		/// </summary>
		private int ProcessTiles()
		{
			int iFilesProcessed = 0;

			m_strTrace = "Creating Root Output Directory";
			if(!Directory.Exists(m_mapset_properties.m_strRootOutputDirectory))
				Directory.CreateDirectory(m_mapset_properties.m_strRootOutputDirectory);


			string strMapsetRegistrationPath = m_mapset_properties.m_strRootOutputDirectory;
			if(!Directory.Exists(strMapsetRegistrationPath))
				Directory.CreateDirectory(strMapsetRegistrationPath);

			AppendEndingBackslash(ref strMapsetRegistrationPath);
			strMapsetRegistrationPath += "Mapsets";
			if(!Directory.Exists(strMapsetRegistrationPath))
				Directory.CreateDirectory(strMapsetRegistrationPath);

			AppendEndingBackslash(ref strMapsetRegistrationPath);
			// Example: "D:\Out\Mapsets\M.txt". It holds the path of the .set file, not the tile
			// data.
			string strMapsetTextRegistrationFile = strMapsetRegistrationPath + m_mapset_properties.m_strMapsetName + ".txt";

			m_strTrace = "Creating Data Output Directory";
			// Depends on ProcessTilesThread having set m_strDataOutputPath first.
			if(!Directory.Exists(m_strDataOutputPath))
				Directory.CreateDirectory(m_strDataOutputPath);

			m_strTrace = "Creating Mapset Registration File";
			// Resolves to m_strDataOutputPath followed by the mapset name and ".set".
			string strMapsetRegistrationFile = m_mapset_properties.m_strRootOutputDirectory;
			AppendEndingBackslash(ref strMapsetRegistrationFile);
			strMapsetRegistrationFile += "Imagery";
			AppendEndingBackslash(ref strMapsetRegistrationFile);
			strMapsetRegistrationFile += m_mapset_properties.m_strDataDirectory;
			AppendEndingBackslash(ref strMapsetRegistrationFile);
			strMapsetRegistrationFile += m_mapset_properties.m_strMapsetName;
			strMapsetRegistrationFile += ".set";

			// Write mapset registration file containing to path
			string strSetFilePath = strMapsetRegistrationFile;
			// Trims the .set path to start at the first \GARRALIAData\ or \GARRALIAImagery\ folder, so
			// "D:\X\GARRALIAData\Imagery\Topo\M.set" is written as "\GARRALIAData\Imagery\Topo\M.set". The
			// match is case-sensitive, and with neither folder present the full path is written.
			if(strSetFilePath.Contains("\\GARRALIAData\\"))
				strSetFilePath = strSetFilePath.Substring(strSetFilePath.IndexOf("\\GARRALIAData\\"));
			else if(strSetFilePath.Contains("\\GARRALIAImagery\\"))
				strSetFilePath = strSetFilePath.Substring(strSetFilePath.IndexOf("\\GARRALIAImagery\\"));

			// The StreamWriter replaces any existing .txt content.
			using(StreamWriter file_save = new StreamWriter(strMapsetTextRegistrationFile))
			{
				file_save.Write(strSetFilePath);
			}

			// If the folder is missing, ImageFileCount shows its own message and returns 0, so the
			// "No images" box appears after it.
			int		iNumImageFiles = ImageFileCount(m_mapset_properties.m_strInputDirectory);
			if(iNumImageFiles < 1)
			{
				string strMessage = "No images to process in directory \"" + m_mapset_properties.m_strInputDirectory + "\"";
				MessageBox.Show(strMessage, "Processing Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return 0;
			}

			// The value is set to each file's zero-based index before it is chopped, so with 5
			// images the bar shows 4 while the last file is in progress.
			SetProgresFilesMaximum(iNumImageFiles);

			string[] astrFiles = Directory.GetFiles(m_mapset_properties.m_strInputDirectory);

			SetProgressFileStep(1);
			SetProgressFileEnable(true);

			// Make sure output file doesn't already exist
			if(File.Exists(strMapsetRegistrationFile))
				File.Delete(strMapsetRegistrationFile);

			m_strTrace = "Processing Files";

			// Holds the extension of the first image, e.g. ".tif". Answering Yes to the first
			// mismatch sets bIgnoreFormat and suppresses any further prompts. Answering No returns
			// 0, leaving earlier tiles and the partial .set file unreformatted.
			string	strRasterFormat = "";
			bool	bIgnoreFormat = false;

			foreach(string strFile in astrFiles)
			{
	            if (IsRasterImage(strFile))
	            {
					if(strRasterFormat.Length == 0)
						strRasterFormat = strFile.Substring(strFile.LastIndexOf('.'));
					else if(!bIgnoreFormat && !strFile.EndsWith(strRasterFormat))
					{
						string strMessage = "The source directory contains multiple image file types.\n\n"
							+ "Do you wish to continue?";

						DialogResult rv = MessageBox.Show(strMessage, "Multiple File Types", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
						if(rv == DialogResult.Yes)
							bIgnoreFormat = true;
						else
							return 0;
					}
					SetLabelImageFileText("Image File: " + Path.GetFileName(strFile));
					// Post-increment: the first file shows 0, and the counter ends equal to the
					// number of images chopped.
					SetProgressFileValue(iFilesProcessed++);
					DoUpdate();

                    m_strTrace = "Chopping Raster Tile";
					ChopRasterTile(strFile, strMapsetRegistrationFile);
				}
			}

            // Runs once on the finished .set file, after every image has been appended to it.
            m_strTrace = "Sorting Mapset";
            MapSet map_set = new MapSet();
            map_set.ReformatMapset(strMapsetRegistrationFile);

			return iFilesProcessed;
		}

		/// <summary>
		/// Counts the files IsRasterImage accepts, without looking in subfolders. Shows a message
		/// and returns 0 when the directory does not exist.
		/// </summary>
		private int ImageFileCount(string strDirectory)
		{
			int iImageFiles = 0;

			if(!Directory.Exists(strDirectory))
			{
				string strMessage = "Could not find input directory: \"" + strDirectory + "\"";
				MessageBox.Show(strMessage, "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return 0;
			}

			string[] astrFiles = Directory.GetFiles(strDirectory);
			foreach(string strFile in astrFiles)
			{
				if (IsRasterImage(strFile))
					iImageFiles++;
			}
			return iImageFiles;
		}

        /// <summary>
        /// The suffix match is exact and case-sensitive, so names ending in ".JPG", ".jpeg" or
        /// ".tiff" are not counted or processed.
        /// </summary>
        private bool IsRasterImage(string strPath)
        {
            if (strPath.EndsWith(".jpg"))
                return true;
			if (strPath.EndsWith(".tif"))
                return true;

            return false;
        }

		/// <summary>
		/// Uses a new Raster for each input file, with its progress reports routed to
		/// raster_Progress. Tile width and height both come from m_iTileSize, and latitude and
		/// longitude are passed as 0.
		/// </summary>
		private void ChopRasterTile(string strInputFile, string strSetFilePath)
		{
			Raster raster = new Raster();
			raster.Progress +=new Raster_ProgressDelegate(raster_Progress);

			double dLatitude  = 0;
			double dLongitude = 0;
			// Example: quality 80 is passed as compression quality 20.
			int iCompressionQuality = 100 - m_mapset_properties.m_iQuality;

			raster.ChopAndAppendImageToMapSet(
				strInputFile,
				m_strDataOutputPath,
				strSetFilePath,
				(int)GARRALIA.GeoDb.GeoDbProjection.UPF_Lcc,
				m_mapset_properties.m_iSourceDatum,
				23,
				m_mapset_properties.m_iZone,
				dLongitude,
				dLatitude, 
				(uint)iCompressionQuality,
				m_mapset_properties.m_iTileSize,
				m_mapset_properties.m_iTileSize,
				m_mapset_properties.m_iRasterDownScale,
				false);
		}

		/// <summary>
		/// A folder separator is added only when missing, so "D:\Out" and "D:\Out\" both become "D:\Out\".
		/// </summary>
		private void AppendEndingBackslash(ref string strDirectory)
		{
			// An empty string becomes just the separator.
			if(strDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
				return;

			strDirectory += Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Maps Raster progress onto the tile bar. (0,0) resets a non-zero bar, (0,40) starts a new
		/// range of 40 steps, and (12,40) moves the bar to 12. A step with a count of 0 only
		/// updates the label.
		/// </summary>
		private void raster_Progress(string strStep, int iStep, int iNumSteps)
		{
			SetLabelTileText(strStep);
			if(iStep == 0 && iNumSteps == 0 && progressBarTile.Value > 0)
			{
				SetProgressTileValue(0);
				return;
			}

			if(iStep == 0 && iNumSteps > 0)
			{
				SetProgressTileMaximum(iNumSteps);
				SetProgressTileMinimum(0);
				SetProgressTileValue(0);
				return;
			}

			if(iNumSteps > 0)
				SetProgressTileValue(iStep);
		}

		// Updates to controls that must be thread safe
		private delegate void SetProgressFileMaximumCallback(int iMaximum);
		/// <summary>
		/// When called off the UI thread, this re-invokes itself through Invoke, which blocks the
		/// worker until the UI thread has set the value. The other setters below follow the same
		/// pattern.
		/// </summary>
		private void SetProgresFilesMaximum(int iMaximum)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetProgressFileMaximumCallback d = new SetProgressFileMaximumCallback(SetProgresFilesMaximum);
				this.Invoke(d, new object[] { iMaximum}); 
			}
			else
				this.progressBarImageFile.Maximum = iMaximum;
		}

		private delegate void SetProgressFileStepCallback(int iStep);
		private void SetProgressFileStep(int iStep)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetProgressFileStepCallback d = new SetProgressFileStepCallback(SetProgressFileStep);
				this.Invoke(d, new object[] { iStep}); 
			}
			else
				this.progressBarImageFile.Step = iStep;
		}

		private delegate void SetProgressFileEnableCallback(bool bEnable);
		private void SetProgressFileEnable(Boolean bEnable)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetProgressFileEnableCallback d = new SetProgressFileEnableCallback(SetProgressFileEnable);
				this.Invoke(d, new object[] { bEnable}); 
			}
			else
				this.progressBarImageFile.Enabled = bEnable;
		}

		private delegate void SetProgressFileValueCallback(int iValue);
		private void SetProgressFileValue(Int32 iValue)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetProgressFileValueCallback d = new SetProgressFileValueCallback(SetProgressFileValue);
				this.Invoke(d, new object[] { iValue}); 
			}
			else
				this.progressBarImageFile.Value = iValue;
		}

		private delegate void SetProgressFileVisibleCallback(bool bVisible);
		private void SetProgressFileVisible(Boolean bVisible)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetProgressFileVisibleCallback d = new SetProgressFileVisibleCallback(SetProgressFileVisible);
				this.Invoke(d, new object[] { bVisible}); 
			}
			else
				this.progressBarImageFile.Visible = bVisible;
		}

		// Updates to controls that must be thread safe
		private delegate void SetProgressTileMaximumCallback(int iMaximum);
		private void SetProgressTileMaximum(int iMaximum)
		{
			if (this.progressBarTile.InvokeRequired)
			{
				SetProgressTileMaximumCallback d = new SetProgressTileMaximumCallback(SetProgressTileMaximum);
				this.Invoke(d, new object[] { iMaximum}); 
			}
			else
				this.progressBarTile.Maximum = iMaximum;
		}

		private delegate void SetProgressTileMinimumCallback(int iMinimum);
		private void SetProgressTileMinimum(int iMinimum)
		{
			if (this.progressBarTile.InvokeRequired)
			{
				SetProgressTileMinimumCallback d = new SetProgressTileMinimumCallback(SetProgressTileMinimum);
				this.Invoke(d, new object[] { iMinimum}); 
			}
			else
				this.progressBarTile.Minimum = iMinimum;
		}

		private delegate void SetProgressTileValueCallback(int iValue);
		private void SetProgressTileValue(Int32 iValue)
		{
			if (this.progressBarTile.InvokeRequired)
			{
				SetProgressTileValueCallback d = new SetProgressTileValueCallback(SetProgressTileValue);
				this.Invoke(d, new object[] { iValue}); 
			}
			else
				this.progressBarTile.Value = iValue;
		}

		private delegate void SetProgressTileVisibleCallback(bool bVisible);
		private void SetProgressTileVisible(Boolean bVisible)
		{
			if (this.progressBarTile.InvokeRequired)
			{
				SetProgressTileVisibleCallback d = new SetProgressTileVisibleCallback(SetProgressTileVisible);
				this.Invoke(d, new object[] { bVisible}); 
			}
			else
				this.progressBarTile.Visible = bVisible;
		}

		// Updates to controls that must be thread safe
		private delegate void SetLabelImageFileTextCallback(string strText);
		private void SetLabelImageFileText(string strText)
		{
			// Tests the image-file bar's InvokeRequired instead of the label's. Both were created
			// on the same thread in InitializeComponent, so the answer is the same.
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetLabelImageFileTextCallback d = new SetLabelImageFileTextCallback(SetLabelImageFileText);
				this.Invoke(d, new object[] { strText}); 
			}
			else
				this.labelImageFile.Text = strText;
		}

		private delegate void SetLabelImageFileVisibleCallback(bool bVisible);
		private void SetLabelImageFileVisible(bool bVisible)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetLabelImageFileVisibleCallback d = new SetLabelImageFileVisibleCallback(SetLabelImageFileVisible);
				this.Invoke(d, new object[] { bVisible}); 
			}
			else 
				this.labelImageFile.Visible = bVisible;
		}

		// Updates to controls that must be thread safe
		private delegate void SetLabelTileTextCallback(string strText);
		private void SetLabelTileText(string strText)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetLabelTileTextCallback d = new SetLabelTileTextCallback(SetLabelTileText);
				this.Invoke(d, new object[] { strText}); 
			}
			else
			{
				this.labelTile.Text = strText;
				// Forces an immediate repaint, because tile progress messages can arrive faster
				// than normal painting.
				this.labelTile.Update();
			}
		}

		private delegate void SetLabelTileVisibleCallback(bool bVisible);
		private void SetLabelTileVisible(bool bVisible)
		{
			if (this.progressBarImageFile.InvokeRequired)
			{
				SetLabelTileVisibleCallback d = new SetLabelTileVisibleCallback(SetLabelTileVisible);
				this.Invoke(d, new object[] { bVisible});
			}
			else 
				this.labelTile.Visible = bVisible;
		}

		private delegate void DoUpdateCallback();
		/// <summary>
		/// Repaints the control synchronously on the UI thread, so the label changes made just
		/// before are shown before long work continues.
		/// </summary>
		private void DoUpdate()
		{
			if (this.InvokeRequired)
			{
				DoUpdateCallback d = new DoUpdateCallback(Update);
				this.Invoke(d, new object[] { }); 
			}
			else 
				Update();
		}

		private delegate void ProcessingCompleteCallback(int iTiles);
		/// <summary>
		/// Marshals to the UI thread, so Complete handlers run there and may touch controls
		/// directly.
		/// </summary>
		private void ProcessingComplete(int iTiles)
		{
			if (this.InvokeRequired)
			{
				ProcessingCompleteCallback d = new ProcessingCompleteCallback(ProcessingComplete);
				this.Invoke(d, new object[] { iTiles }); 
			}
			else 
				Complete(iTiles);
		}

		/// <summary>
		/// Starts a run the same way the Process button does, for callers that drive the control
		/// from code. It should be called on the UI thread, because the click handler sets control
		/// properties directly.
		/// </summary>
		public void StartProcessing()
		{
			EventArgs events = new EventArgs();
			buttonProcess_Click(this, events);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components held in the container are released here, and only when
			// disposing is true.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: both labels and both progress bars start hidden until a run begins.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelImageFile = new System.Windows.Forms.Label();
			this.progressBarImageFile = new System.Windows.Forms.ProgressBar();
			this.progressBarTile = new System.Windows.Forms.ProgressBar();
			this.labelTile = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonProcess = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelImageFile
			// 
			this.labelImageFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelImageFile.AutoSize = true;
			this.labelImageFile.Location = new System.Drawing.Point(4, 4);
			this.labelImageFile.Name = "labelImageFile";
			this.labelImageFile.Size = new System.Drawing.Size(58, 13);
			this.labelImageFile.TabIndex = 0;
			this.labelImageFile.Text = "Image File:";
			this.labelImageFile.Visible = false;
			// 
			// progressBarImageFile
			// 
			this.progressBarImageFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBarImageFile.Location = new System.Drawing.Point(4, 21);
			this.progressBarImageFile.Name = "progressBarImageFile";
			this.progressBarImageFile.Size = new System.Drawing.Size(276, 23);
			this.progressBarImageFile.TabIndex = 1;
			this.progressBarImageFile.Visible = false;
			// 
			// progressBarTile
			// 
			this.progressBarTile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBarTile.Location = new System.Drawing.Point(3, 72);
			this.progressBarTile.Name = "progressBarTile";
			this.progressBarTile.Size = new System.Drawing.Size(276, 23);
			this.progressBarTile.Step = 59;
			this.progressBarTile.TabIndex = 3;
			this.progressBarTile.Visible = false;
			// 
			// labelTile
			// 
			this.labelTile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTile.AutoSize = true;
			this.labelTile.Location = new System.Drawing.Point(3, 55);
			this.labelTile.Name = "labelTile";
			this.labelTile.Size = new System.Drawing.Size(27, 13);
			this.labelTile.TabIndex = 2;
			this.labelTile.Text = "Tile:";
			this.labelTile.Visible = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Enabled = false;
			this.buttonCancel.Location = new System.Drawing.Point(203, 102);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonProcess
			// 
			this.buttonProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonProcess.Location = new System.Drawing.Point(122, 101);
			this.buttonProcess.Name = "buttonProcess";
			this.buttonProcess.Size = new System.Drawing.Size(75, 23);
			this.buttonProcess.TabIndex = 5;
			this.buttonProcess.Text = "Process";
			this.buttonProcess.UseVisualStyleBackColor = true;
			this.buttonProcess.Click += new System.EventHandler(this.buttonProcess_Click);
			// 
			// ucProcessTiles
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonProcess);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.progressBarTile);
			this.Controls.Add(this.labelTile);
			this.Controls.Add(this.progressBarImageFile);
			this.Controls.Add(this.labelImageFile);
			this.Name = "ucProcessTiles";
			this.Size = new System.Drawing.Size(283, 137);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
