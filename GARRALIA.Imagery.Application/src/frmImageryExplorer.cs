/*
 * Builds a tree of every ready drive, its GARRALIAImagery and GARRALIAData folders, and the
 * mapsets and mapset groups read from each folder's Mapsets subfolder. It then routes selection,
 * right-click menus and menu commands to the wrapper objects kept in each node's Tag: DriveNode,
 * ImageryNode, MapsetGroupWrapper or MapsetConfigWrapper. Selection raises ShowMapsetConfig or
 * ShowMapsetGroup for the host to display. Analysis and property edits raise UpdateMapsetAnalysis
 * or UpdateMapsetGroupAnalysis. Group creation runs through a MapsetCreation object whose
 * callbacks are marshalled to the UI thread with Invoke and passed on to the progress and status
 * forms. Most handlers read treeViewImagery.SelectedNode and cast its Tag, so they depend on their
 * menu having been opened for a node of the matching Tag type.
 */
namespace GARRALIA.Imagery.Application
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using OSGeo.GDAL;

	/// <summary>
	/// Signatures of the events this form raises to its host. Each carries the wrapper taken from
	/// the node's Tag, or the flag passed to the progress display.
	/// </summary>
	public delegate void frmImageryExplorer_ShowMapsetConfig(MapsetConfigWrapper mapsetconfigwrapper);
	public delegate void frmImageryExplorer_ShowMapsetGroup(MapsetGroupWrapper mapsetgroupwrapper);
	public delegate void frmImageryExplorer_UpdateMapsetAnalysis(MapsetConfigWrapper mapsetconfigwrapper);
	public delegate void frmImageryExplorer_UpdateMapsetGroupAnalysis(MapsetGroupWrapper mapsetgroupwrapper);
	public delegate void frmImageryExplorer_ShowProgress(bool bShow);

	public partial class frmImageryExplorer : DockContentInheritableUtils
	{
		/// <summary>
		/// Raised from AfterSelect only, and only for nodes whose Tag is a MapsetConfigWrapper.
		/// </summary>
		public event frmImageryExplorer_ShowMapsetConfig ShowMapsetConfig;
		public event frmImageryExplorer_ShowMapsetGroup ShowMapsetGroup;
		/// <summary>
		/// Raised after a single-mapset analysis, after its dialog is accepted, and when an
		/// ungrouped mapset's property display reports a change.
		/// </summary>
		public event frmImageryExplorer_UpdateMapsetAnalysis UpdateMapsetAnalysis;
		public event frmImageryExplorer_UpdateMapsetGroupAnalysis UpdateMapsetGroupAnalysis;
		/// <summary>
		/// Raised with true when group creation starts. Nothing in this form raises it with false.
		/// </summary>
		public event frmImageryExplorer_ShowProgress ShowProgress;

		/// <summary>
		/// Drive names from DriveInfo end in a backslash, so a drive of "D:\" gives
		/// "D:\GARRALIAImagery" with no separator added.
		/// </summary>
		public const string GARRALIA_IMAGERY_FOLDER = "GARRALIAImagery";
		/// <summary>
		/// Name of the subfolder that holds the mapset .txt and .xml files under an imagery or data
		/// root.
		/// </summary>
		public const string MAPSETS_FOLDER = "Mapsets";
		public const string GARRALIA_DATA_FOLDER = "GARRALIAData";
		/// <summary>
		/// Indices into imageListTreeViewImagery. The designer names its images in the same 0 to 4
		/// order, so reordering the image list means changing these values as well.
		/// </summary>
		private const int DRIVE_ICO = 0;
		private const int CLOSED_FOLDER_ICO = 1;
		private const int OPEN_FOLDER_ICO = 2;
		private const int GROUP_MAPSET_ICO = 3;
		private const int MAPSET_ICO = 4;

		/// <summary>
		/// Delegate types used to re-enter the UI thread through Control.Invoke. Each one matches
		/// the signature of one On... method below.
		/// </summary>
		private delegate void OnCanceledDelegate();
		private delegate void OnMapsetCreationCompleteDelegate(MapsetGroupWrapper mgw);
		private delegate void OnMapsetCreationErrorDelegate(string strMessage);
		private delegate void OnMapsetCreationLayerProgressDelegate(int iLayer, uint uiNumLayers, uint uiSamplingRatio);
		private delegate void OnMapsetCreation_FileProgressDelegate(string strImageFile, int iFile, int iFileCount);
		private delegate void OnMapsetCreation_ProgressInfoDelegate(string strInfo);
		private delegate void OnMapsetCreation_ProgressSegmentDelegate(string strSegmentName, int iSegment, int iSegmentCount);
		private delegate void OnMapsetCreation_ProgressTileDelegate(string strTile, int iTile, int iTileCount);
		private delegate CPLErr OnMapsetCreation_ReprojectImageDelegate(Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput);
		private delegate void OnMapsetCreation_TilingCompleteDelegate(string strGroup, string strMapset, bool bSuccess);

		/// <summary>
		/// Suggested source directory for the next group created from an imagery folder node.
		/// SetGroupWizardPath sets it, and it is cleared once the wizard is accepted.
		/// </summary>
		private string m_strGroupWizardPath = "";

		/// <summary>
		/// Progress and status forms are supplied by the constructor. Every creation callback and
		/// error report is routed to them.
		/// </summary>
		private frmProgress m_frmprogress;
		private frmStatus m_frmstatus;
		/// <summary>
		/// Replaced on each GroupMapsetCreate call, so OnCanceled always cancels the most recently
		/// started creation.
		/// </summary>
		private MapsetCreation m_mapsetcreation;
		/// <summary>
		/// Set only while AddMapsetsAndGroups pushes group values down to member mapsets. The group
		/// update handlers use it when SelectedNode is null.
		/// </summary>
		private TreeNode m_tnCurrent;

		/// <summary>
		/// The progress and status forms are not created here. This form only keeps the references
		/// and reports to them.
		/// </summary>
		public frmImageryExplorer(frmProgress frmprogress, frmStatus frmStatus)
		{
			this.InitializeComponent();
			m_frmprogress = frmprogress;
			m_frmstatus = frmStatus;
		}

		private void frmImageryExplorer_Load(object sender, EventArgs e)
		{
			// The tree is built once the form loads and rebuilt later by UpdateTreeView calls
			// after creation, cancel and folder creation.
			this.UpdateTreeView();
		}

		/// <summary>
		/// Rebuilds the whole tree from disk. Every mapset file is read again into new wrapper
		/// objects, so edits held only in the old wrappers stop showing in the tree.
		/// </summary>
		public void UpdateTreeView()
		{
			this.treeViewImagery.Nodes.Clear();

			try
			{
				// The wait cursor is restored in the finally block, whether the scan finishes or
				// throws.
				this.SetCursor(Cursors.WaitCursor);
				DriveInfo[] drives = DriveInfo.GetDrives();
				TreeNode tnDrive = null;
				TreeNode tnImageryFolder = null;
				TreeNode tnDataFolder = null;
				foreach (DriveInfo drive in drives)
				{
					// Drives that report not ready are left out of the tree entirely.
					if (drive.IsReady)
					{
						// Tagging the drive node with a DriveNode is what makes a right-click open
						// the drive menu.
						tnDrive = this.treeViewImagery.Nodes.Add(drive.Name);
						tnDrive.ImageIndex = DRIVE_ICO;
						DriveNode driveNode = new DriveNode();
						driveNode.Path = drive.Name;
						tnDrive.Tag = driveNode;

						// Add GARRALIAImagery subnode if available
						string strPathImagery = drive.Name + GARRALIA_IMAGERY_FOLDER;
						// The imagery folder's ImageryNode path is the folder itself, and
						// AddMapsetsAndGroups looks for mapsets under its Mapsets subfolder.
						if (Directory.Exists(strPathImagery))
						{
							tnImageryFolder = tnDrive.Nodes.Add(GARRALIA_IMAGERY_FOLDER);
							tnImageryFolder.ImageIndex = CLOSED_FOLDER_ICO;
							ImageryNode imageryNode = new ImageryNode();
							imageryNode.Path = strPathImagery;
							tnImageryFolder.Tag = imageryNode;
							AddMapsetsAndGroups(tnImageryFolder, strPathImagery);
						}

						// Add GARRALIAData subnode if available
						string strPathData = drive.Name + GARRALIA_DATA_FOLDER;
						if (Directory.Exists(strPathData))
						{
							// Create root GARRALIAData node
							tnDataFolder = tnDrive.Nodes.Add(GARRALIA_DATA_FOLDER);
							// The data folder shows a closed-folder icon even when it has no
							// Mapsets subfolder and so stays without a Tag.
							tnDataFolder.ImageIndex = CLOSED_FOLDER_ICO;

							// Add Imagery subnode if available
							string strPathImageryData = strPathData + Path.DirectorySeparatorChar + "Mapsets";
							if (Directory.Exists(strPathImageryData))
							{
								// The Tag is set only when a Mapsets subfolder exists. Without it
								// the GARRALIAData node carries no Tag and gets no context menu.
								ImageryNode imageryNode = new ImageryNode();
								// As with the imagery folder, the root path is stored rather than
								// the Mapsets path, because AddMapsetsAndGroups appends "Mapsets"
								// itself.
								imageryNode.Path = strPathData;
								tnDataFolder.Tag = imageryNode;

								AddMapsetsAndGroups(tnDataFolder, strPathData);
							}
						}

						// Each drive's subtree is shown fully expanded after every rebuild.
						tnDrive.ExpandAll();
					}
				}
			}
			catch (Exception ex)
			{
				// The exception goes on to the caller once the finally block has reset the cursor.
				throw ex;
			}
			finally
			{
				this.SetCursor(Cursors.Default);
			}
		}

		/// <summary>
		/// Works in two passes over one folder node. The first turns each .txt file into a mapset
		/// node, placed either directly under the folder or under a group node found or created by
		/// group name. The second computes each group's combined thresholds and extent and writes
		/// them back to the group and its mapsets.
		/// </summary>
		private void AddMapsetsAndGroups(TreeNode tnImageryFolder, string strPath)
		{
			TreeNode tnMapset = null;
			string strSearchPath = strPath + Path.DirectorySeparatorChar + "Mapsets";
			if (Directory.Exists(strSearchPath))
			{
				// Add mapsets that are not part of a group
				string[] astrFiles = Directory.GetFiles(strSearchPath);
				// Directory.GetFiles does not promise any order. The first file seen for a group
				// therefore decides both the group wrapper's copied settings and which mapset
				// seeds the second pass.
				foreach (string strFile in astrFiles)
				{
					// A ".txt" file marks a mapset, and its settings are read from the ".xml" file
					// with the same stem. For example, "D:\GARRALIAImagery\Mapsets\Alpha.txt"
					// reads "D:\GARRALIAImagery\Mapsets\Alpha.xml".
					if (strFile.EndsWith(".txt"))
					{
						// The cut is at the last dot, so only the extension is replaced, as in
						// "Alpha.v2.txt" becoming "Alpha.v2.xml".
						string strMapsetConfigFile = strFile.Substring(0, strFile.LastIndexOf("."));
						strMapsetConfigFile += ".xml";
						MapsetConfigWrapper mapsetconfigwrapper = new MapsetConfigWrapper();
						mapsetconfigwrapper.MapsetConfig().BaseDirectory = strPath;
						mapsetconfigwrapper.MapsetConfig().Read(strMapsetConfigFile);
						// A non-empty Group name puts the mapset under a group node; an empty one
						// puts it directly under the folder.
						if (mapsetconfigwrapper.Group.Length > 0)
						{
							// Find the group node
							TreeNode tn = tnImageryFolder.FirstNode;
							TreeNode tnGroup = null;
							MapsetGroupWrapper mgw = null;
							while (tn != null)
							{
								mgw = (MapsetGroupWrapper)tn.Tag;
								if (mgw != null)
								{
									// Group names are compared with ==, which is case-sensitive,
									// so "North" and "north" produce two group nodes.
									if (mgw.MapsetConfig().Group == mapsetconfigwrapper.Group)
									{
										tnGroup = tn;
										break;
									}
									// Resetting mgw after a mismatch means that mgw is null after
									// the loop exactly when no group node matched.
									mgw = null;
								}
								tn = tn.NextNode;
							}

							// Create the group if it was not found
							if (mgw == null)
							{
								// The group node takes its text from the first mapset seen with
								// that group name.
								tnGroup = tnImageryFolder.Nodes.Add(mapsetconfigwrapper.Group);
								tnGroup.ImageIndex = GROUP_MAPSET_ICO;
								mgw = new MapsetGroupWrapper();
								mgw.MapsetConfig().BaseDirectory = strPath;
								// These handlers let later threshold and segmentation changes made
								// through the group wrapper reach each member mapset node.
								mgw.UpdatePropertyDisplay += new MapsetGroupWrapper_UpdatePropertieDisplay(this.mgw_UpdatePropertyDisplay);
								mgw.UpdateUpperGroupThreshold += new MapsetGroupWrapper_UpdateUpperGroupThreshold(this.mgw_UpdateUpperGroupThreshold);
								mgw.UpdateLowerGroupThreshold += new MapsetGroupWrapper_UpdateLowerGroupThreshold(this.mgw_UpdateLowerGroupThreshold);
								mgw.UpdateGroupSegmentation += new MapsetGroupWrapper_UpdateGroupSegmentation(this.mgw_UpdateGroupSegmentation);
								// The group wrapper is seeded from this first mapset; later
								// mapsets of the same group are not copied into it.
								mgw.CopyFrom(mapsetconfigwrapper);
								tnGroup.Tag = mgw;
							}

							// The display name runs from the last folder separator to the first dot. For
							// example, "...\Mapsets\Alpha.v2.txt" shows as "Alpha".
							string strMapset = strFile.Substring(strFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
							// The first dot is used here, while the .xml path above used the last
							// one, so a name containing dots is shortened further in the tree than
							// in the file path.
							strMapset = strMapset.Substring(0, strMapset.IndexOf("."));
							tnMapset = tnGroup.Nodes.Add(strMapset);
							tnMapset.ImageIndex = MAPSET_ICO;
							tnMapset.Tag = mapsetconfigwrapper;
						}
						else
						{
							// Only ungrouped mapsets subscribe to mcw_UpdatePropertyDisplay;
							// grouped mapsets get no handler here.
							mapsetconfigwrapper.UpdatePropertyDisplay += new MapsetGroupWrapper_UpdatePropertieDisplay(this.mcw_UpdatePropertyDisplay);
							string strMapset = strFile.Substring(strFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
							strMapset = strMapset.Substring(0, strMapset.IndexOf("."));
							tnMapset = tnImageryFolder.Nodes.Add(strMapset);
							tnMapset.ImageIndex = MAPSET_ICO;
							tnMapset.Tag = mapsetconfigwrapper;
						}
					}
				}
			}

			// Now we run through the groups and for each group we build up the required
			// parameters froms its individual mapsets
			TreeNode tnGrp = tnImageryFolder.FirstNode;
			while (tnGrp != null)
			{
				if (tnGrp.Tag is MapsetConfigWrapper)
				{
					// This is an individual mapset not part of a group
					tnGrp = tnGrp.NextNode;
					continue;
				}

				// Take group parameters from first mapset in group
				tnMapset = tnGrp.FirstNode;
				MapsetConfigWrapper mcw = (MapsetConfigWrapper)tnMapset.Tag;
				// Upper starts from the first mapset's WM value only, but the loop below also
				// visits the first mapset, so its PC value is considered too.
				uint uiUpper = mcw.UpperWM;
				uint uiLower = mcw.LowerWM;
				MapsetGroupSegmentation segmentation = mcw.Segmentation;
				Extent extent = mcw.MapsetConfig().Extent;

				// Look for the maximum threshold values in the group
				while (tnMapset != null)
				{
					mcw = (MapsetConfigWrapper)tnMapset.Tag;

					// Upper thresholds
					if (mcw.UpperWM > uiUpper)
					{
						uiUpper = mcw.UpperWM;
					}
					if (mcw.UpperPC > uiUpper)
					{
						uiUpper = mcw.UpperPC;
					}

					// Lower thresholds
					if (mcw.LowerWM < uiLower)
					{
						uiLower = mcw.LowerWM;
					}
					if (mcw.LowerPC < uiLower)
					{
						uiLower = mcw.LowerPC;
					}

					// Update extent
					MapsetConfig mc = mcw.MapsetConfig();
					if (extent.dblLeft > mc.Extent.dblLeft)
					{
						extent.dblLeft = mc.Extent.dblLeft;
					}
					if (extent.dblTop < mc.Extent.dblTop)
					{
						extent.dblTop = mc.Extent.dblTop;
					}
					if (extent.dblRight < mc.Extent.dblRight)
					{
						extent.dblRight = mc.Extent.dblRight;
					}
					if (extent.dblBottom > mc.Extent.dblBottom)
					{
						extent.dblBottom = mc.Extent.dblBottom;
					}

					tnMapset = tnMapset.NextNode;
				}

				MapsetGroupWrapper mgw = (MapsetGroupWrapper)tnGrp.Tag;
				// While m_tnCurrent points at this group, the group update handlers and
				// UpdateGroupExtent can reach its mapsets when SelectedNode is null.
				this.m_tnCurrent = tnGrp;
				mgw.UpperGroupThreshold = uiUpper;
				mgw.LowerGroupThreshold = uiLower;
				// Segmentation comes from the first mapset only; it is not compared across the
				// group.
				mgw.MapsetConfig().GroupSegmentation = segmentation;
				mgw.GroupExtent.SetExtent(extent);
				// Writes the combined extent into each member mapset, not only into the group
				// wrapper.
				this.UpdateGroupExtent(extent);
				// Cleared so that later handler calls with no selection return early instead of
				// acting on this group.
				this.m_tnCurrent = null;
				tnGrp = tnGrp.NextNode;
			}
		}

		/// <summary>
		/// Drive, folder and untagged nodes raise no event when selected.
		/// </summary>
		private void treeViewImagery_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node.Tag is MapsetConfigWrapper)
			{
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)e.Node.Tag;
				this.ShowMapsetConfig(mapsetconfigwrapper);
			}
			else if (e.Node.Tag is MapsetGroupWrapper)
			{
				MapsetGroupWrapper mapsetgroupwrapper = (MapsetGroupWrapper)e.Node.Tag;
				this.ShowMapsetGroup(mapsetgroupwrapper);
			}
		}

		/// <summary>
		/// Before showing a menu, its items are enabled or disabled from the state of the selected
		/// node's wrapper. A right-click on an untagged node, such as a data folder with no Mapsets
		/// subfolder, shows nothing.
		/// </summary>
		private void treeViewImagery_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Get selected node which will be the node where the right click occurred
				if (this.treeViewImagery.SelectedNode != null && this.treeViewImagery.SelectedNode.Tag != null)
				{
					if (this.treeViewImagery.SelectedNode.Tag is DriveNode)
					{
						DriveNode drivenode = (DriveNode)this.treeViewImagery.SelectedNode.Tag;
						this.contextMenuStripDrive.Show(this.treeViewImagery.PointToScreen(e.Location));
						return;
					}
					else if (this.treeViewImagery.SelectedNode.Tag is ImageryNode)
					{
						ImageryNode imagerynode = (ImageryNode)this.treeViewImagery.SelectedNode.Tag;
						this.contextMenuStripImageryNode.Show(this.treeViewImagery.PointToScreen(e.Location));
						return;
					}
					else if (this.treeViewImagery.SelectedNode.Tag is MapsetConfigWrapper)
					{
						MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)this.treeViewImagery.SelectedNode.Tag;
						bool bGroup = false;
						// A mapset node is always a child of either a folder node or a group node,
						// so Parent is never null here.
						if (this.treeViewImagery.SelectedNode.Parent.Tag is MapsetGroupWrapper)
						{
							bGroup = true;
						}

						// Save is offered only when the wrapper reports unsaved changes.
						if (mapsetconfigwrapper.Dirty)
						{
							this.toolStripMenuItemSave.Enabled = true;
						}
						else
						{
							this.toolStripMenuItemSave.Enabled = false;
						}

						// Analyze needs a source directory and a mapset or group name. A grouped
						// mapset also needs a positive group upper threshold, so a grouped mapset
						// whose UpperGroupThreshold is 0 gets both Analyze and Mapset disabled.
						if (mapsetconfigwrapper.SourceDirectory.Length > 0 &&
							(mapsetconfigwrapper.Mapset.Length > 0 || mapsetconfigwrapper.Group.Length > 0) &&
							(!bGroup || mapsetconfigwrapper.UpperGroupThreshold > 0))
						{
							this.analyzeToolStripMenuItem.Enabled = true;
							// Mapset creation additionally needs a non-zero zone and a known
							// datum. The designer hides this item, so its enabled state only shows
							// if it is made visible.
							if (mapsetconfigwrapper.Zone != 0 && mapsetconfigwrapper.Datum != SourceDatum.Unknown)
							{
								this.mapsetToolStripMenuItem.Enabled = true;
							}
							else
							{
								this.mapsetToolStripMenuItem.Enabled = false;
							}
						}
						else
						{
							this.analyzeToolStripMenuItem.Enabled = false;
							this.mapsetToolStripMenuItem.Enabled = false;
						}

						// A CompletionDateTime equal to default(DateTime) is taken to mean the
						// mapset has never been completed, so the bounds shapefile is unavailable.
						if (mapsetconfigwrapper.CompletionDateTime == new DateTime())
						{
							this.boundsShapefileToolStripMenuItem.Enabled = false;
						}
						else
						{
							this.boundsShapefileToolStripMenuItem.Enabled = true;
						}

						this.contextMenuStripMapset.Show(this.treeViewImagery.PointToScreen(e.Location));
						return;
					}
					else if (this.treeViewImagery.SelectedNode.Tag is MapsetGroupWrapper)
					{
						MapsetGroupWrapper mapsetgroupwrapper = (MapsetGroupWrapper)this.treeViewImagery.SelectedNode.Tag;
						// GroupDirty scans the selected node's children, which are this group's
						// mapsets.
						if (this.GroupDirty)
						{
							this.saveGroupToolStripMenuItem.Enabled = true;
						}
						else
						{
							this.saveGroupToolStripMenuItem.Enabled = false;
						}

						// Group analysis needs a source directory, a group name and a positive
						// upper threshold.
						if (mapsetgroupwrapper.SourceDirectory.Length > 0 &&
							mapsetgroupwrapper.MapsetConfig().Group.Length > 0 &&
							mapsetgroupwrapper.UpperGroupThreshold > 0)
						{
							this.analyzeToolStripMenuItemGroup.Enabled = true;
							// Creating the group mapset also needs a completed analysis, a
							// non-zero zone and a known datum.
							if (mapsetgroupwrapper.MapsetAnalysis.Analyzed &&
								mapsetgroupwrapper.Zone != 0 &&
								mapsetgroupwrapper.Datum != SourceDatum.Unknown)
							{
								this.createGroupMapsetToolStripMenuItem.Enabled = true;
							}
							else
							{
								this.createGroupMapsetToolStripMenuItem.Enabled = false;
							}
						}
						else
						{
							this.analyzeToolStripMenuItemGroup.Enabled = false;
							this.createGroupMapsetToolStripMenuItem.Enabled = false;
						}

						this.contextMenuStripGroup.Show(this.treeViewImagery.PointToScreen(e.Location));
						return;
					}
				}
			}
		}

		private void toolStripMenuItemSave_Click(object sender, EventArgs e)
		{
			// The menu is shown only for MapsetConfigWrapper nodes, so this cast matches the node
			// that was right-clicked.
			MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)this.treeViewImagery.SelectedNode.Tag;
			MapsetConfig mapsetconfig = mapsetconfigwrapper.MapsetConfig();
			// Writes to the mapset's own stored name and XML path; the tree itself is not
			// refreshed.
			mapsetconfig.Write(mapsetconfig.MapsetName, mapsetconfig.MapsetXMLFilePath);
		}

		private void analyzeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)this.treeViewImagery.SelectedNode.Tag;
			MapsetConfig mapsetconfig = mapsetconfigwrapper.MapsetConfig();
			MapsetAnalysis mapsetanalysis = mapsetconfig.MapsetAnalysis;

			// Specify the desired upper threshold
			if (mapsetconfig.UpperThresholdPC >= mapsetconfig.UpperThresholdWM)
			{
				mapsetanalysis.DesiredUpperThreshold = mapsetconfig.UpperThresholdPC;
			}
			else
			{
				mapsetanalysis.DesiredUpperThreshold = mapsetconfig.UpperThresholdWM;
			}

			this.SetCursor(Cursors.WaitCursor);
			try
			{
				mapsetanalysis.Analyse();
			}
			catch (Exception ex)
			{
				// The cursor is reset before the message box, because the finally block runs only
				// after the box has been closed.
				this.SetCursor(Cursors.Default);
				m_frmstatus.AddError(ex.Message,
									 mapsetconfigwrapper.Group,
									 mapsetconfigwrapper.Name);
				MessageBox.Show("An error has occured:\n" + ex.ToString(),
								"MidaLia Imagery Studio",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				// On failure the host is not told about any analysis update.
				return;
			}
			finally
			{
				this.SetCursor(Cursors.Default);
			}

			// The host sees the fresh analysis results even when the check below then rejects
			// them.
			this.UpdateMapsetAnalysis(mapsetconfigwrapper);

			// Check to see if we need to switch to group creation
			if (mapsetanalysis.GroupSegmentation != MapsetGroupSegmentation.Single ||
				mapsetanalysis.GroupLayers > 1)
			{
				string strMessage = "It is recommended that this image data set be subdivided into multiple mapsets as a group.\n\n" +
									"Please create a group mapset for this image data set.";
				MessageBox.Show(strMessage,
					"Image Analysis",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				return;
			}

			// Load the analysis into the analysis dialog
			frmAnalysis DlgAnalysis = new frmAnalysis();
			// The dialog works on the same analysis object that Analyse filled in.
			DlgAnalysis.m_mapsetanalysis = mapsetconfigwrapper.MapsetConfig().MapsetAnalysis;
			if (DlgAnalysis.ShowDialog() == DialogResult.OK)
			{
				// Accepting the dialog copies the tile size and segmentation into the mapset and
				// resets its segment and sampling.
				mapsetconfigwrapper.Height = mapsetanalysis.TileHeight;
				mapsetconfigwrapper.Width = mapsetanalysis.TileWidth;
				mapsetconfigwrapper.Segmentation = mapsetanalysis.GroupSegmentation;
				mapsetconfigwrapper.Segment = MapsetConfig.GroupSegment.C;
				mapsetconfigwrapper.Sampling = 1;
				// Clearing the completion time disables Bounds Shapefile for this mapset until it
				// is completed again.
				mapsetconfig.ClearCompletionDateTime();
				this.UpdateMapsetAnalysis(mapsetconfigwrapper);
			}
		}

		// Respond to mapset group wrapper property dialog changing value
		public void mgw_UpdatePropertyDisplay()
		{
			try
			{
				MapsetGroupWrapper mapsetgroupwrapper = (MapsetGroupWrapper)this.treeViewImagery.SelectedNode.Tag;
				this.UpdateMapsetGroupAnalysis(mapsetgroupwrapper);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		// Respond to mapset config wrapper property dialog changing value
		public void mcw_UpdatePropertyDisplay()
		{
			try
			{
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)this.treeViewImagery.SelectedNode.Tag;
				this.UpdateMapsetAnalysis(mapsetconfigwrapper);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Only folder icons change; drive, group and mapset nodes keep their own icons when
		/// expanded.
		/// </summary>
		private void treeViewImagery_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			TreeNode tn = e.Node;
			if (tn.ImageIndex == CLOSED_FOLDER_ICO || tn.ImageIndex == OPEN_FOLDER_ICO)
			{
				tn.ImageIndex = OPEN_FOLDER_ICO;
			}
		}

		private void treeViewImagery_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			TreeNode tn = e.Node;
			if (tn.ImageIndex == CLOSED_FOLDER_ICO || tn.ImageIndex == OPEN_FOLDER_ICO)
			{
				tn.ImageIndex = CLOSED_FOLDER_ICO;
			}
		}

		/// <summary>
		/// The group made here exists only in the tree. No file names it, so the next
		/// UpdateTreeView drops it unless some mapset .xml carries this group name.
		/// </summary>
		private void createGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			frmName dlg = new frmName();
			dlg.Text = "New Group Name";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				TreeNode tnImageryFolder = this.treeViewImagery.SelectedNode;
				TreeNode tnGroup = tnImageryFolder.Nodes.Add(dlg.m_strName);
				tnGroup.ImageIndex = GROUP_MAPSET_ICO;
				MapsetGroupWrapper mapsetgroupwrapper = new MapsetGroupWrapper();
				mapsetgroupwrapper.MapsetConfig().Group = dlg.m_strName;
				// This menu is shown only for ImageryNode tags, so the new group inherits the
				// folder's root path.
				mapsetgroupwrapper.MapsetConfig().BaseDirectory = ((ImageryNode)tnImageryFolder.Tag).Path;
				tnGroup.Tag = mapsetgroupwrapper;
			}
		}

		/// <summary>
		/// Copies the group's settings into its analysis object and checks them first. All missing
		/// parameters are reported in one message; for example, an empty source directory and zone
		/// 0 list both lines.
		/// </summary>
		private void analyzeToolStripMenuItemGroup_Click(object sender, EventArgs e)
		{
			MapsetGroupWrapper mapsetgroupwrapper = (MapsetGroupWrapper)this.treeViewImagery.SelectedNode.Tag;
			MapsetConfig mapsetconfig = mapsetgroupwrapper.MapsetConfig();
			MapsetAnalysis mapsetanalysis = mapsetconfig.MapsetAnalysis;

			// Create a message in case one or analysis parameters are undefined
			bool bIncompleteAnalysis = false;
			string strMessage = "Please set the following parameters before analysing the image " +
								"data:\n\n";

			// Set the needed analysis parameters
			mapsetanalysis.ImagerySourceDirectory = mapsetconfig.SourceDirectory;
			if (mapsetanalysis.ImagerySourceDirectory.Length == 0)
			{
				strMessage += "  Image Source Directory\n";
				bIncompleteAnalysis = true;
			}

			mapsetanalysis.DesiredUpperThreshold = mapsetconfig.UpperGroupThreshold;
			if (mapsetanalysis.DesiredUpperThreshold == 0)
			{
				strMessage += "  Desired Upper Threshold\n";
				bIncompleteAnalysis = true;
			}

			// The image type is copied but not checked.
			mapsetanalysis.ImageType = mapsetconfig.SourceImageType;

			mapsetanalysis.CacheSize = mapsetconfig.MinCacheSize;
			if (mapsetanalysis.CacheSize == 0)
			{
				strMessage += "  Minimum Cache Size\n";
				bIncompleteAnalysis = true;
			}

			mapsetanalysis.Zone = mapsetconfig.Zone;
			if (mapsetanalysis.Zone == 0)
			{
				strMessage += "  Zone\n";
				bIncompleteAnalysis = true;
			}

			mapsetanalysis.Datum = mapsetconfig.Datum;
			if (mapsetanalysis.Datum == SourceDatum.Unknown)
			{
				strMessage += "  Datum\n";
				bIncompleteAnalysis = true;
			}

			if (bIncompleteAnalysis)
			{
				MessageBox.Show(strMessage,
					"Invalid Mapset Parameter",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				return;
			}

			// Try analysing the data
			this.SetCursor(Cursors.WaitCursor);
			try
			{
				mapsetanalysis.Analyse();
			}
			catch (Exception ex)
			{
				this.SetCursor(Cursors.Default);
				// Unlike the single-mapset path, the error is logged without group or mapset
				// names.
				m_frmstatus.AddError(ex.Message);
				MessageBox.Show("An error has occured:\n" + ex.ToString(),
								"MidaLia Imagery Studio",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}
			finally
			{
				this.SetCursor(Cursors.Default);
			}

			// Force an update of the property and change display
			this.UpdateMapsetGroupAnalysis(mapsetgroupwrapper);

			// Load mapset analysis into analysis dialog
			frmAnalysis DlgAnalysis = new frmAnalysis();
			DlgAnalysis.m_mapsetanalysis = mapsetgroupwrapper.MapsetConfig().MapsetAnalysis;
			if (DlgAnalysis.ShowDialog() == DialogResult.OK)
			{
				// Accepting the dialog copies tile size and segmentation into the group wrapper.
				// The segment and sampling are left unchanged here.
				mapsetgroupwrapper.Height = mapsetgroupwrapper.MapsetConfig().MapsetAnalysis.TileHeight;
				mapsetgroupwrapper.Width = mapsetgroupwrapper.MapsetConfig().MapsetAnalysis.TileWidth;
				mapsetgroupwrapper.Segmentation = mapsetgroupwrapper.MapsetConfig().MapsetAnalysis.GroupSegmentation;
				mapsetconfig.ClearCompletionDateTime();
				this.UpdateMapsetGroupAnalysis(mapsetgroupwrapper);
			}
		}

		private void createGroupMapsetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.GroupMapsetCreate();
		}

		/// <summary>
		/// Starts creation for the selected group. The group is read from SelectedNode.Tag, so that
		/// node must hold a MapsetGroupWrapper when this is called.
		/// </summary>
		private void GroupMapsetCreate()
		{
			MapsetGroupWrapper mgw = (MapsetGroupWrapper)this.treeViewImagery.SelectedNode.Tag;

			// Link to progress dialog
			m_frmprogress.Canceled += new frmprogress_Canceled(this.m_frmprogress_Canceled);

			// Show the progress bar
			this.ShowProgress(true);

			// A new creation object is made each time, and every callback is wired before Start so
			// that none raised during startup are missed.
			m_mapsetcreation = new MapsetCreation();
			m_mapsetcreation.Complete += new MapsetCreaton_Complete(this.m_mapsetcreation_Complete);
			m_mapsetcreation.Error += new MapsetCreation_Error(this.m_mapsetcreation_Error);
			m_mapsetcreation.LayerProgress += new MapsetCreation_LayerProgress(this.m_mapsetcreation_LayerProgress);
			m_mapsetcreation.ReprojectImageEvent += new MapsetCreation_ReprojectImage(this.m_mapsetcreation_ReprojectImage);
			m_mapsetcreation.FileProgress += new MapsetCreation_FileProgress(this.m_mapsetcreation_FileProgress);
			m_mapsetcreation.ProgressInfo += new MapsetCreation_ProgressInfo(this.m_mapsetcreation_ProgressInfo);
			m_mapsetcreation.ProgressTile += new MapsetCreation_ProgressTile(this.m_mapsetcreation_ProgressTile);
			m_mapsetcreation.ProgressSegment += new MapsetCreation_ProgressSegment(this.m_mapsetcreation_ProgressSegment);
			m_mapsetcreation.TilingComplete += new MapsetCreation_TilingComplete(this.m_mapsetcreation_TilingComplete);

			// The status entry uses the node's display text as the group label.
			m_frmstatus.AddInfomation("Mapset Group Creation Started", this.treeViewImagery.SelectedNode.Text);
			m_mapsetcreation.Start(mgw);
		}

		/// <summary>
		/// Renames the group in the group wrapper, the node text and each child mapset's config.
		/// Nothing is written here; Save Group later writes the mapsets that report Dirty.
		/// </summary>
		private void renameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Get the current group name
			MapsetGroupWrapper mapsetgroupwrapper = (MapsetGroupWrapper)this.treeViewImagery.SelectedNode.Tag;

			// Open dialog to enter a new group name
			frmName dlg = new frmName();
			dlg.m_strName = mapsetgroupwrapper.MapsetConfig().Group;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Accepting the dialog with the same name changes nothing.
				if (dlg.m_strName != mapsetgroupwrapper.MapsetConfig().Group)
				{
					// We have a new group name, so change the name in 
					// each mapset in the group
					string strGroup = dlg.m_strName;
					mapsetgroupwrapper.MapsetConfig().Group = strGroup;

					// Update displayed group name
					TreeNode tn = this.treeViewImagery.SelectedNode;
					tn.Text = strGroup;

					// Update group name in each mapset of this group
					TreeNode tnChild = tn.FirstNode;
					while (tnChild != null)
					{
						MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnChild.Tag;
						mapsetconfigwrapper.MapsetConfig().Group = strGroup;
						tnChild = tnChild.NextNode;
					}
				}
			}
		}

		/// <summary>
		/// Only member mapsets are written. Each must be dirty and have both a name and an XML
		/// path; others are skipped without any message.
		/// </summary>
		private void saveGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Find the selected node
			TreeNode tnGroup = this.treeViewImagery.SelectedNode;

			// Find all mapsets within the selected group
			TreeNode tnMapset = tnGroup.FirstNode;
			while (tnMapset != null)
			{
				// Get each mapset configuration and save if it is dirty
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnMapset.Tag;
				MapsetConfig mapsetconfig = mapsetconfigwrapper.MapsetConfig();
				if (mapsetconfig.Dirty &&
					mapsetconfig.MapsetName.Length > 0 && 
					mapsetconfig.MapsetXMLFilePath.Length > 0)
				{
					mapsetconfig.Write(mapsetconfig.MapsetName, mapsetconfig.MapsetXMLFilePath);
				}
				tnMapset = tnMapset.NextNode;
			}
		}

		/// <summary>
		/// True as soon as any child mapset of the selected node reports Dirty. It is read only
		/// while the group menu is being prepared.
		/// </summary>
		private bool GroupDirty
		{
			get
			{ 
				TreeNode tnGroup = this.treeViewImagery.SelectedNode;
				TreeNode tnMapset = tnGroup.FirstNode;
				while (tnMapset != null)
				{
					MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnMapset.Tag;
					if (mapsetconfigwrapper.MapsetConfig().Dirty)
					{
						return true;
					}
					tnMapset = tnMapset.NextNode;
				}
				return false;
			}
		}

		// Respond to a change in the upper group threshold in the mapset group wrapper dialog
		private void mgw_UpdateUpperGroupThreshold(uint uiUpperGroupThreshold)
		{
			TreeNode tnGroup = this.treeViewImagery.SelectedNode;
			if (tnGroup == null)
			{
				if (this.m_tnCurrent == null)
				{
					return;
				}
				else
				{
					tnGroup = this.m_tnCurrent;
				}
			}
			TreeNode tnMapset = tnGroup.FirstNode;
			while (tnMapset != null)
			{
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnMapset.Tag;
				mapsetconfigwrapper.UpperGroupThreshold = uiUpperGroupThreshold;
				tnMapset = tnMapset.NextNode;
			}
		}

		// Respond to a change in the lower group threshold in the mapset group wrapper dialog
		private void mgw_UpdateLowerGroupThreshold(uint uiLowerGroupThreshold)
		{
			TreeNode tnGroup = this.treeViewImagery.SelectedNode;
			if (tnGroup == null)
			{
				if (this.m_tnCurrent == null)
				{
					return;
				}
				else
				{
					tnGroup = this.m_tnCurrent;
				}
			}
			TreeNode tnMapset = tnGroup.FirstNode;
			while (tnMapset != null)
			{
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnMapset.Tag;
				mapsetconfigwrapper.LowerGroupThreshold = uiLowerGroupThreshold;
				tnMapset = tnMapset.NextNode;
			}
		}

		/// <summary>
		/// Same pattern again, writing the new segmentation into each member mapset's config.
		/// </summary>
		private void mgw_UpdateGroupSegmentation(MapsetGroupSegmentation mapsetgroupsegmentation)
		{
			TreeNode tnGroup = this.treeViewImagery.SelectedNode;
			if (tnGroup == null)
			{
				if (this.m_tnCurrent == null)
				{
					return;
				}
				else
				{
					tnGroup = this.m_tnCurrent;
				}
			}
			TreeNode tnMapset = tnGroup.FirstNode;
			while (tnMapset != null)
			{
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnMapset.Tag;
				mapsetconfigwrapper.MapsetConfig().GroupSegmentation = mapsetgroupsegmentation;
				tnMapset = tnMapset.NextNode;
			}
		}

		/// <summary>
		/// Called directly by AddMapsetsAndGroups and uses the same selected-node-or-m_tnCurrent
		/// lookup as the handlers above.
		/// </summary>
		private void UpdateGroupExtent(Extent extent)
		{
			TreeNode tnGroup = this.treeViewImagery.SelectedNode;
			if (tnGroup == null)
			{
				if (this.m_tnCurrent == null)
				{
					return;
				}
				else
				{
					tnGroup = this.m_tnCurrent;
				}
			}
			TreeNode tnMapset = tnGroup.FirstNode;
			while (tnMapset != null)
			{
				MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)tnMapset.Tag;
				mapsetconfigwrapper.Extent.SetExtent(extent);
				tnMapset = tnMapset.NextNode;
			}
		}

		/// <summary>
		/// Creates a single mapset synchronously on the UI thread. An empty mapset name falls back
		/// to the group name, and an empty Extent is passed in.
		/// </summary>
		private void mapsetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)this.treeViewImagery.SelectedNode.Tag;
			Mapset mapset = new Mapset();
			MapsetConfig mapsetconfig = mapsetconfigwrapper.MapsetConfig();
			if (mapsetconfig.MapsetName.Length == 0)
			{
				mapsetconfig.MapsetName = mapsetconfig.Group;
			}
			mapset.CreateSet(mapsetconfig, new Extent(), mapsetconfig.Sampling, mapsetconfig.NumLayers, false);
		}

		/// <summary>
		/// Writes a bounds shapefile for a completed mapset. The pixel size is scaled by sampling,
		/// so PixelSizeX 0.5 with sampling 4 passes 2.
		/// </summary>
		private void boundsShapefileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MapsetConfigWrapper mapsetconfigwrapper = (MapsetConfigWrapper)this.treeViewImagery.SelectedNode.Tag;
			GARRALIA.Maplib.Raster.MapSet midaliamapset = new GARRALIA.Maplib.Raster.MapSet();

			string strBaseDirectory = mapsetconfigwrapper.MapsetConfig().BaseDirectory;
			// The text from the first folder separator on is compared, so "D:\GARRALIAData" matches but a
			// deeper path does not.
			if (strBaseDirectory.Substring(strBaseDirectory.IndexOf(Path.DirectorySeparatorChar)) == Path.DirectorySeparatorChar + "GARRALIAData")
			{
				// For the "\GARRALIAData" folder the data is stored one level deeper
				strBaseDirectory += Path.DirectorySeparatorChar + "Imagery";
			}

			midaliamapset.CreateMapsetBoundsShapefile(mapsetconfigwrapper.Group,
				mapsetconfigwrapper.Segment.ToString(),
				mapsetconfigwrapper.Mapset,
				mapsetconfigwrapper.CompletionDateTime,
				mapsetconfigwrapper.Zone,
				mapsetconfigwrapper.PixelSizeX * mapsetconfigwrapper.Sampling,
				mapsetconfigwrapper.PixelSizeY * mapsetconfigwrapper.Sampling,
				strBaseDirectory,
				false);
		}

		/// <summary>
		/// The cancel notice may come from a thread other than the UI thread, so it is marshalled
		/// before any UI work.
		/// </summary>
		private void m_frmprogress_Canceled()
		{
			if (this.InvokeRequired)
			{
				OnCanceledDelegate handler = new OnCanceledDelegate(this.OnCanceled);
				this.Invoke(handler);
			}
			else
			{
				this.OnCanceled();
			}
		}

		/// <summary>
		/// Cancels the running creation, if any, logs a warning and rebuilds the tree from disk.
		/// </summary>
		private void OnCanceled()
		{
			if (m_mapsetcreation != null)
			{
				m_mapsetcreation.Cancel();
			}

			m_frmstatus.AddWarning("Mapset creation canceled");

			// Refresh the treeView so updated unsaved changes are clearly indicated
			this.UpdateTreeView();
		}

		/// <summary>
		/// Control.Invoke blocks the calling thread until the UI-thread handler returns. This
		/// pattern repeats for each creation callback below.
		/// </summary>
		private void m_mapsetcreation_Complete(MapsetGroupWrapper mgw)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreationCompleteDelegate handler = new OnMapsetCreationCompleteDelegate(this.OnMapsetCreationComplete);
				this.Invoke(handler, new object[] { mgw });
			}
			else
			{
				this.OnMapsetCreationComplete(mgw);
			}
		}

		/// <summary>
		/// The tree is rebuilt after completion, so every node and wrapper is recreated from the
		/// files on disk.
		/// </summary>
		private void OnMapsetCreationComplete(MapsetGroupWrapper mgw)
		{
			this.UpdateMapsetGroupAnalysis(mgw);
			m_frmstatus.AddInfomation("Group complete.", mgw.Name);
			m_frmprogress.Idle();
			this.UpdateTreeView();
		}

		private void m_mapsetcreation_Error(string strMessage)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreationErrorDelegate handler = new OnMapsetCreationErrorDelegate(this.OnMapsetCreationError);
				this.Invoke(handler, new object[] { strMessage });
			}
			else
			{
				this.OnMapsetCreationError(strMessage);
			}
		}

		/// <summary>
		/// Errors are shown but do not reset the progress form or refresh the tree.
		/// </summary>
		private void OnMapsetCreationError(string strMessage)
		{
			MessageBox.Show(strMessage,
					"Mapset Creation Failed",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
		}

		private void m_mapsetcreation_LayerProgress(int iLayer, uint uiNumLayers, uint uiSamplingRatio)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreationLayerProgressDelegate handler = new OnMapsetCreationLayerProgressDelegate(this.OnMapsetCreationLayerProgress);
				this.Invoke(handler, new object[] {iLayer, uiNumLayers, uiSamplingRatio});
			}
			else
			{
				this.OnMapsetCreationLayerProgress(iLayer, uiNumLayers, uiSamplingRatio);
			}
		}

		private void OnMapsetCreationLayerProgress(int iLayer, uint uiNumLayers, uint uiSamplingRatio)
		{
			m_frmprogress.LayerProgress(iLayer, uiNumLayers, uiSamplingRatio);
		}

		/// <summary>
		/// Reprojection is run on the UI thread. Because Invoke is synchronous, the worker waits
		/// and receives the CPLErr result.
		/// </summary>
		private CPLErr m_mapsetcreation_ReprojectImage(Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreation_ReprojectImageDelegate handler = new OnMapsetCreation_ReprojectImageDelegate(this.OnMapsetCreationReprojectImage);
				return (CPLErr)this.Invoke(handler, new object[] { datasetSource, datasetOutput, strWktSource, strWktOutput });
			}
			else
			{
				return this.OnMapsetCreationReprojectImage(datasetSource, datasetOutput, strWktSource, strWktOutput);
			}
		}

		/// <summary>
		/// On an exception the error is shown and CE_Failure is returned, so the worker does not
		/// carry on as if the reprojection had succeeded.
		/// </summary>
		private CPLErr OnMapsetCreationReprojectImage(Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput)
		{
			this.SetCursor(Cursors.WaitCursor);
			CPLErr cplerr = CPLErr.CE_None;
			// Forces a repaint so the wait cursor and current state show before the long
			// reprojection call.
			this.Refresh();
			try
			{
				cplerr = m_mapsetcreation.ReprojectImage(datasetSource, datasetOutput, strWktSource, strWktOutput);
			}
			catch (Exception ex)
			{
				cplerr = CPLErr.CE_Failure;
				this.SetCursor(Cursors.Default);
				MessageBox.Show(ex.Message,
								"Reprojection Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
			}
			finally
			{
				this.SetCursor(Cursors.Default);
			}
			return cplerr;
		}

		private void m_mapsetcreation_FileProgress(string strImageFile, int iFile, int iFileCount)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreation_FileProgressDelegate handler = new OnMapsetCreation_FileProgressDelegate(this.OnMapsetCreationFileProgress);
				this.Invoke(handler, new object[] { strImageFile, iFile, iFileCount });
			}
			else
			{
				this.OnMapsetCreationFileProgress(strImageFile, iFile, iFileCount);
			}
		}

		private void OnMapsetCreationFileProgress(string strImageFile, int iFile, int iFileCount)
		{
			m_frmprogress.FileProgress(strImageFile, iFile, iFileCount);
		}

		private void m_mapsetcreation_ProgressInfo(string strInfo)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreation_ProgressInfoDelegate handler = new OnMapsetCreation_ProgressInfoDelegate(this.OnMapsetCreationProgressInfo);
				this.Invoke(handler, new object[] { strInfo });
			}
			else
			{
				this.OnMapsetCreationProgressInfo(strInfo);
			}
		}

		private void OnMapsetCreationProgressInfo(string strInfo)
		{
			m_frmprogress.ProgressInfo(strInfo);
		}

		private void m_mapsetcreation_ProgressTile(string strTile, int iTile, int iTileCount)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreation_ProgressTileDelegate handler = new OnMapsetCreation_ProgressTileDelegate(this.OnMapsetCreationProgressTile);
				this.Invoke(handler, new object[] { strTile, iTile, iTileCount });
			}
			else
			{
				this.OnMapsetCreationProgressTile(strTile, iTile, iTileCount);
			}
		}

		private void OnMapsetCreationProgressTile(string strTile, int iTile, int iTileCount)
		{
			m_frmprogress.TilingProgress(strTile, iTile, iTileCount);
		}
		
		private void m_mapsetcreation_ProgressSegment(string strSegmentName, int iSegment, int iSegmentCount)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreation_ProgressSegmentDelegate handler = new OnMapsetCreation_ProgressSegmentDelegate(this.OnMapsetCreationProgressSegment);
				this.Invoke(handler, new object[] { strSegmentName, iSegment, iSegmentCount });
			}
			else
			{
				this.OnMapsetCreationProgressSegment(strSegmentName, iSegment, iSegmentCount);
			}
		}

		private void OnMapsetCreationProgressSegment(string strSegmentName, int iSegment, int iSegmentCount)
		{
			m_frmprogress.SegmentProgress(strSegmentName, iSegment, iSegmentCount);
		}

		private void m_mapsetcreation_TilingComplete(string strGroup, string strMapset, bool bSuccess)
		{
			if (this.InvokeRequired)
			{
				OnMapsetCreation_TilingCompleteDelegate handler = new OnMapsetCreation_TilingCompleteDelegate(this.OnTilingComplete);
				this.Invoke(handler, new object[] { strGroup, strMapset, bSuccess });
			}
			else
			{
				this.OnTilingComplete(strGroup, strMapset, bSuccess);
			}
		}

		/// <summary>
		/// Called once for each finished mapset; the progress form gets the success flag and the
		/// status log gets the group and mapset names.
		/// </summary>
		private void OnTilingComplete(string strGroup, string strMapset, bool bSuccess)
		{
			m_frmprogress.TilingComplete(bSuccess);
			m_frmstatus.AddInfomation("Mapset complete.", strGroup, strMapset);
		}

		/// <summary>
		/// Creates the imagery root on the drive chosen from its right-click menu. On success the
		/// tree is rebuilt; on failure only a status error is logged.
		/// </summary>
		private void createGARRALIAImageryFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DriveNode drivenode = (DriveNode)this.treeViewImagery.SelectedNode.Tag;

			DialogResult dlgresult = MessageBox.Show("OK to create imagery root folder \"" + drivenode.Path + "GARRALIAImagery\"?",
				"Create Imagery Folder",
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Information
				);

			if (dlgresult == DialogResult.OK)
			{
				// Create directory
				try
				{
					string strPath = drivenode.Path + GARRALIA_IMAGERY_FOLDER;
					Directory.CreateDirectory(strPath);
					m_frmstatus.AddInfomation("Directory: " + strPath + " created.");
					this.UpdateTreeView();
				}
				catch (Exception ex)
				{
					m_frmstatus.AddError(ex.Message);
				}
			}
		}

		/// <summary>
		/// Evaluated each time the drive menu opens, so the item stays disabled while the folder
		/// exists.
		/// </summary>
		private void contextMenuStripDrive_Opening(object sender, CancelEventArgs e)
		{
			DriveNode drivenode = (DriveNode)this.treeViewImagery.SelectedNode.Tag;

			if (Directory.Exists(drivenode.Path + GARRALIA_IMAGERY_FOLDER))
			{
				// Directory is installed
				this.createGARRALIAImageryFolderToolStripMenuItem.Enabled = false;
			}
			else
			{
				// Directory is not installed
				this.createGARRALIAImageryFolderToolStripMenuItem.Enabled = true;
			}
		}

		/// <summary>
		/// Both wizard menu items go through GroupWizard, which branches on the type of the
		/// selected node's Tag.
		/// </summary>
		private void groupCreationWizardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.GroupWizard();
		}

		private void groupWizardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.GroupWizard();
		}

		/// <summary>
		/// The stored path is used only for a new group started from an imagery folder node.
		/// </summary>
		public void SetGroupWizardPath(string strImageryDirectory)
		{
			m_strGroupWizardPath = strImageryDirectory;
		}

		/// <summary>
		/// Prepares a fresh wrapper for the wizard. From an imagery folder it starts empty; from a
		/// group it copies the existing group's settings, so the original wrapper stays untouched
		/// unless the wizard is accepted.
		/// </summary>
		private void GroupWizard()
		{
			TreeNode tnParent = this.treeViewImagery.SelectedNode;
			frmGroupWizard dlg = new frmGroupWizard();
			MapsetGroupWrapper mgw = new MapsetGroupWrapper();
			MapsetGroupWrapper mgw_ = null;
			if (this.treeViewImagery.SelectedNode.Tag is ImageryNode)
			{
				if (this.m_strGroupWizardPath.Length > 0)
				{
					mgw.SuggestedSourceDirectory = m_strGroupWizardPath;
				}
				dlg.MagpsetGroupWrapper = mgw;
				dlg.MagpsetGroupWrapper.MapsetConfig().BaseDirectory = ((ImageryNode)tnParent.Tag).Path;
			}
			else if (this.treeViewImagery.SelectedNode.Tag is MapsetGroupWrapper)
			{
				// Copy group configuration to group wizard
				mgw_ = (MapsetGroupWrapper)tnParent.Tag;
				mgw.Name = mgw_.Name;
				mgw.SourceDirectory = mgw_.SourceDirectory;
				mgw.ImageType = mgw_.ImageType;
				mgw.PixelSizeX = mgw_.PixelSizeX;
				mgw.PixelSizeY = mgw_.PixelSizeY; 
				mgw.Datum = mgw_.Datum;
				mgw.Zone = mgw_.Zone;
				mgw.LowerGroupThreshold = mgw_.LowerGroupThreshold;
				mgw.UpperGroupThreshold = mgw_.UpperGroupThreshold;
				mgw.Priority = mgw_.Priority;
				mgw.MinCacheSize = mgw_.MinCacheSize;
				mgw.Segmentation = mgw_.Segmentation;
				mgw.NominalTileSize = mgw_.NominalTileSize;
				mgw.NumLayers = mgw_.NumLayers;
				mgw.SystemID = mgw_.SystemID;
				// The group extent comes from the old wrapper's config, and the plain extent is
				// assigned next.
				mgw.GroupExtent.SetExtent(mgw_.MapsetConfig().GroupExtent);
				mgw.MapsetConfig().Extent = mgw_.MapsetConfig().Extent;

				dlg.MagpsetGroupWrapper = mgw;
				// A group node's parent is always a folder node tagged with an ImageryNode, so the
				// base directory comes from that folder.
				dlg.MagpsetGroupWrapper.MapsetConfig().BaseDirectory = ((ImageryNode)tnParent.Parent.Tag).Path;
			}
			else
			{
				return;
			}

			this.ShowGroupWizardDialog(tnParent, dlg, mgw);
		}

		/// <summary>
		/// On OK, either a new group node is added and selected, or the existing group node's Tag
		/// is replaced by the edited copy. The dialog is disposed whether or not it was accepted.
		/// </summary>
		private void ShowGroupWizardDialog (TreeNode tnImageryFolder, frmGroupWizard fgw, MapsetGroupWrapper mgw)
		{
			if (fgw.ShowDialog() == DialogResult.OK)
			{
				if (this.treeViewImagery.SelectedNode.Tag is ImageryNode)
				{
					// We have a new group
					TreeNode tnGroup = tnImageryFolder.Nodes.Add(fgw.MagpsetGroupWrapper.Name);
					tnGroup.ImageIndex = GROUP_MAPSET_ICO;
					tnGroup.Tag = mgw;
					this.treeViewImagery.SelectedNodes.Clear();
					this.treeViewImagery.SelectedNodes.Add(tnGroup);
				}
				else if (this.treeViewImagery.SelectedNode.Tag is MapsetGroupWrapper)
				{
					// We have update group configuration
					mgw.UpdatePropertyDisplay += new MapsetGroupWrapper_UpdatePropertieDisplay(this.mgw_UpdatePropertyDisplay);
					mgw.UpdateUpperGroupThreshold += new MapsetGroupWrapper_UpdateUpperGroupThreshold(this.mgw_UpdateUpperGroupThreshold);
					mgw.UpdateLowerGroupThreshold += new MapsetGroupWrapper_UpdateLowerGroupThreshold(this.mgw_UpdateLowerGroupThreshold);
					mgw.UpdateGroupSegmentation += new MapsetGroupWrapper_UpdateGroupSegmentation(this.mgw_UpdateGroupSegmentation);
					// The old wrapper stays in memory but is no longer reachable from the tree.
					tnImageryFolder.Tag = mgw;
				}

				// Refresh mapset display
				this.UpdateMapsetGroupAnalysis(mgw);

				// We automatically start group creation
				if ((fgw).GroupConfigWrapper.StartGroupCreation)
				{
					// GroupMapsetCreate reads the group from SelectedNode.Tag.
					this.GroupMapsetCreate();
				}

				// The suggested path is cleared only after an accepted wizard; a canceled wizard
				// keeps it for the next attempt.
				m_strGroupWizardPath = "";
			}
			fgw.Dispose();
		}
	}
}
