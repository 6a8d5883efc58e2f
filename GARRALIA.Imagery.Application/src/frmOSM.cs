/*
 * Lets the user pick an area in the embedded OSM map control, downloads its tiles, then builds a
 * mapset group from them through OSMMapset. Load wires the control's download events and the
 * OSMMapset events and fills the drive list. The Download click sets the max zoom, crops the
 * extent to one UTM zone after confirmation, can delete an earlier mapset of the same name, and
 * starts the download. When the download finishes, OnDownloadTilesComplete starts CreateOSMMapset.
 * Worker events are marshalled onto the form's thread, reported to m_frmstatus, and the final
 * result is raised again through MapsetComplete.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using GARRALIA.Imagery;
using GARRALIA.GeoDb;
using MidaLia.MapControls;
using WeifenLuo.WinFormsUI.Docking;


namespace GARRALIA.Imagery.Application
{
  public partial class frmOSM : DockContentInheritableUtils
  {
    /// Folder on computer drive for GARRALIA Imagery Mapsets.
    public const string GARRALIA_IMAGERY_FOLDER = "GARRALIAImagery"; 

    /// <summary>
    /// Raised with false when an existing mapset is deleted before a rebuild, and with the
    /// OSMMapset result once creation ends.
    /// </summary>
    public event OSMMapset_MapsetComplete MapsetComplete;
    /// <summary>
    /// Each delegate matches the signature of the On* method it wraps, so the event handlers can
    /// pass that method to Invoke.
    /// </summary>
    private delegate void OnReprojectCountDelegate( int iCount );
    private delegate void OnReprojectTotalCountDelegate( int iCount );
    private delegate void OnZoomLevelCompleteDelegate( int iZoom );
    private delegate void OnMapsetCompleteDelegate( bool bSuccess );
    private delegate void OnMapsetErrorDelegate( string strMessage );
    private delegate void OnProgressInfoDelegate( string strProgressInfo );
    private delegate void OnDownloadTotalTileCountDelegate( int iTotalCount );
    private delegate void OnDownloadTileCountDelegate( int iZoomCount, int iZoomTotalCount, int iZoom, int iOfTotalCount );
    private delegate void OnDownloadAreaCompeteDelegate();

    /// <summary>
    /// Never assigned in this form, so the owner must set it before any download starts; Cancel and
    /// every status handler call it.
    /// </summary>
    public frmStatus m_frmstatus;

    public System.Drawing.RectangleF m_rectfAOILL = new System.Drawing.RectangleF( -109.239044f, 44.49247f, -0.0976589f, 0.0922598f );

    private bool m_bSkipOSMDownload;
    /// <summary>
    /// When true, an existing mapset directory is kept rather than deleted, and creation stops at
    /// m_iOSMMapsetStartZoomLevel instead of the chosen max zoom.
    /// </summary>
    private bool m_bValidOSMMapsetStartZoomLevel;
    private int m_iOSMMapsetStartZoomLevel = 18;

    private OSMMapset m_osmmapset;

    /// <summary>
    /// The flags are stored before InitializeComponent, but the skip flag can only be pushed to
    /// ucOSM1 afterwards, because that is where ucOSM1 is created.
    /// </summary>
    public frmOSM( bool bSkipOSMDownload, bool bValidOSMMapsetStartZoomLevel, int iOSMMapsetStartZoomLevel )
    {
      this.m_bSkipOSMDownload = bSkipOSMDownload;
      this.m_bValidOSMMapsetStartZoomLevel = bValidOSMMapsetStartZoomLevel;
      this.m_iOSMMapsetStartZoomLevel = iOSMMapsetStartZoomLevel;

      InitializeComponent();

      this.ucOSM1.SkipOSMDownload = this.m_bSkipOSMDownload;
    }
    /// <summary>
    /// Progress UI is hidden first; both the tile download and the mapset build are cancelled,
    /// whichever stage is running.
    /// </summary>
    private void buttonCancel_Click( object sender, EventArgs e )
    {
      this.SetProgressMode( false );

      this.ucOSM1.Cancel();
      this.m_osmmapset.Cancel();

      this.m_frmstatus.AddInfomation( "Open Street Map creation canceled", this.textBox1.Text );
    }

    private void buttonDownload_Click( object sender, EventArgs e )
    {
      // The combo items are the strings "10" to "18", so the selected item converts directly to
      // the zoom; both shared max-zoom settings are kept equal.
      MapControl.TileGenerator.MaxZoom = Convert.ToInt32( this.comboBoxMaxZoom.SelectedItem );
      ucOSM.MaxZoom = MapControl.TileGenerator.MaxZoom;

      Rect rFullDownloadExtentLL = this.ucOSM1.MapExtent;

      // Zones are compared in fractional zone units, where 6 degrees of longitude make one zone.
      int iZoneC = GARRALIA.GeoDb.Util.CalculateZone( ( rFullDownloadExtentLL.Left + rFullDownloadExtentLL.Right ) / 2 );
      int iZoneL = GARRALIA.GeoDb.Util.CalculateZone( rFullDownloadExtentLL.Left );
      int iZoneR = GARRALIA.GeoDb.Util.CalculateZone( rFullDownloadExtentLL.Right );

      // Worked case with iZoneC 14: Left -102.5 gives 77.5/6 = 12.92, fractional so +1 = 13.92,
      // below 13.95, so the west side is flagged.
      double dZoneL = ( rFullDownloadExtentLL.Left + 180 ) / 6;
      if ( (int)dZoneL < dZoneL ) dZoneL++;

      // With iZoneC 14, Right -95.5 gives 84.5/6 = 14.08, above 14.05, so the east side is
      // flagged; the 0.05 tolerance here is in zone units.
      double dZoneR = ( rFullDownloadExtentLL.Right + 180 ) / 6;

      bool bExtentsOutsideZone = false;
      if ( dZoneL < iZoneC - 0.05 ) bExtentsOutsideZone = true;

      bool bExtentsOutsideZoneR = false;
      if ( dZoneR > iZoneC + 0.05 ) bExtentsOutsideZoneR = true;

      string strMessage = "The center of this extent is in UTM Zone: " + iZoneC.ToString();
      double dZoneEdge = rFullDownloadExtentLL.Right;

      // Both sides cross: for zone 14 the left edge becomes 13*6-180-0.05 = -102.05 degrees and
      // the right edge 14*6-180+0.05 = -95.95, a width of 6.1 degrees. Width is recomputed after X
      // moves, because Rect keeps Width and not Right.
      if ( bExtentsOutsideZone && bExtentsOutsideZoneR != false )
      {
        strMessage = strMessage + " and extends into Zone " + iZoneL + " towards the west and Zone " + iZoneR + " to the east.";
        strMessage = strMessage + "\n\nClick OK to automatically crop this to an appropriate extent for Zone: " + iZoneC.ToString();

        rFullDownloadExtentLL.X = ( iZoneC - 1 ) * 6 + ( -180 ) - 0.05;
        dZoneEdge = iZoneC * 6 + ( -180 ) + 0.05;
        rFullDownloadExtentLL.Width = dZoneEdge - rFullDownloadExtentLL.Left;
      }
      else if ( bExtentsOutsideZone )
      {
        strMessage = strMessage + " and extends into Zone " + iZoneL + " towards the west.";
        strMessage = strMessage + "\n\nClick OK to automatically crop this to an appropriate extent for Zone " + iZoneC.ToString();

        rFullDownloadExtentLL.X = ( iZoneC - 1 ) * 6 + ( -180 ) - 0.05;
        rFullDownloadExtentLL.Width = dZoneEdge - rFullDownloadExtentLL.Left;
      }
      else if ( bExtentsOutsideZoneR )
      {
        strMessage = strMessage + " and extends into Zone " + iZoneR + " towards the east.";
        strMessage = strMessage + "\n\nClick OK to automatically crop this to an appropriate extent for Zone " + iZoneC.ToString();

        dZoneEdge = iZoneC * 6 + ( -180 ) + 0.05;
        rFullDownloadExtentLL.Width = dZoneEdge - rFullDownloadExtentLL.Left;
      }

      // Rect is a struct, so the cropping changed only this local copy and not ucOSM1.MapExtent;
      // Cancel returns before anything is deleted or downloaded.
      if ( bExtentsOutsideZone || bExtentsOutsideZoneR )
      {
        
        if ( System.Windows.MessageBox.Show(strMessage, "Invalid Extent", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.Cancel )
          return;
      }


      // Items look like a drive root followed by GARRALIA_IMAGERY_FOLDER; the mapset name is
      // appended as a subfolder.
      string strThisMapsetDir = this.comboBox1.SelectedItem.ToString();
      strThisMapsetDir = strThisMapsetDir + "\\" + this.textBox1.Text;

      // The trimmed-length test keeps an empty name from targeting the whole imagery folder for
      // deletion.
      if ( Directory.Exists( strThisMapsetDir ) && this.textBox1.Text.Trim().Length > 0 && !this.m_bValidOSMMapsetStartZoomLevel )
      {
        strMessage = "A Group Mapset by the same name already exists.  Click OK to delete: " + this.textBox1.Text;
        if ( System.Windows.MessageBox.Show(strMessage, "Mapset Exists", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.Cancel )
          return;

        // Files in the Mapsets subfolder are matched by the pattern name_level.extension; for a
        // file named OSM_14 plus any extension, the level parses as 14 and the name OSM is
        // compared with the textbox.
        string strMapsetDir = Path.Combine((this.comboBox1.SelectedItem.ToString()), "Mapsets");

        if ( Directory.Exists( strMapsetDir ) )
        {
          foreach ( string strMapset in Directory.GetFiles( strMapsetDir ) )
          {
            // A file with no "." after the underscore or a non-numeric level throws, and the outer
            // catch just skips it.
            try
            {
              string strMapsetName = strMapset.Substring(strMapset.LastIndexOf(@"\") + 1);
              int iLevelIndex = strMapsetName.LastIndexOf( "_" );
              if ( iLevelIndex < 0 ) continue;

              string strLevel = strMapsetName.Substring( iLevelIndex + 1 );
              string strLevelNumber = strLevel.Substring( 0, strLevel.LastIndexOf( "." ) );
              int iLevel = Convert.ToInt32( strLevelNumber );
              if ( iLevel < 0 ) continue;

              // An underscore at index 0 means an empty name part, so such files are never
              // deleted.
              if ( iLevelIndex < 1 ) continue;

              strMapsetName = strMapsetName.Substring( 0, iLevelIndex );
              if ( strMapsetName == this.textBox1.Text )
              {
                try
                {
                  File.Delete( strMapset );
                }
                catch ( Exception ) { }
              }
            }
            catch ( Exception ) { }
          }
        }

        try
        {
          // Recursive delete of the group directory; any failure is ignored and the download still
          // goes ahead.
          Directory.Delete( strThisMapsetDir, true );
        }
        catch ( Exception ) { }

        // Tells listeners the previous mapset is gone before the new one is built.
        if ( this.MapsetComplete != null )
          this.MapsetComplete( false );
      }

      // Progress mode shows Cancel before the download starts; the process continues in
      // ucOSM1_DownloadTilesComplete.
      this.SetProgressMode( true );
      this.ucOSM1.DownloadMapExtent( rFullDownloadExtentLL, MapControl.TileGenerator.MaxZoom );
    }

    private void frmOSM_Load( object sender, EventArgs e )
    {
      this.SetProgressMode( false );

      // Wired here rather than in the constructor; m_osmmapset also exists only from this point,
      // so Cancel relies on Load having run.
      this.ucOSM1.DownloadTilesComplete += new ucOSM_DownloadTilesComplete( this.ucOSM1_DownloadTilesComplete );
      this.ucOSM1.DownloadTileCount += new ucOSM_DownloadTileCount( this.ucOSM1_DownloadTileCount );
      this.ucOSM1.DownloadTotalTileCount += new ucOSM_DownloadTotalTileCount( this.ucOSM1_DownloadTotalTileCount );

      this.m_osmmapset = new OSMMapset();
      this.m_osmmapset.ProgressInfo += new OSMMapset_ProgressInfo( this.m_osmmapset_ProgressInfo );
      this.m_osmmapset.CreatingMapsetGroup += new OSMMapset_CreatingMapsetGroup( this.m_osmmapset_CreatingMapsetGroup );
      this.m_osmmapset.MapsetComplete += new OSMMapset_MapsetComplete( this.m_osmmapset_MapsetComplete );
      this.m_osmmapset.MapsetError += new OSMMapset_MapsetError( this.m_osmmapset_MapsetError );
      this.m_osmmapset.ReprojectTotalCount += new OSMMapset_ReprojectTotalCount( this.m_osmmapset_ReprojectTotalCount );
      this.m_osmmapset.ReprojectCount += new OSMMapset_ReprojectCount( this.m_osmmapset_ReprojectCount );
      this.m_osmmapset.ZoomLevelComplete += new OSMMapset_ZoomLevelComplete( this.m_osmmapset_ZoomLevelComplete );

      DriveInfo[] dis = DriveInfo.GetDrives();
      foreach ( DriveInfo di in dis )
      {
        // Drives that are not ready are skipped; the first ready one becomes the default root.
        if ( di.IsReady )
        {
          // Each ready drive offers a mapset root such as "C:\" + GARRALIA_IMAGERY_FOLDER.
          this.comboBox1.Items.Add( di.Name + GARRALIA_IMAGERY_FOLDER );
        }
      }

      this.comboBox1.SelectedIndex = 0;
    }

    private void m_osmmapset_CreatingMapsetGroup( string strGroup, int iZone, int iMaxZoom )
    {
      this.m_frmstatus.AddInfomation( "Creating mapset group \"" + strGroup + "\", UTM Zone: " + iZone.ToString() + ", Max. Zoom: " + iMaxZoom.ToString(), strGroup );
    }

    private void m_osmmapset_ZoomLevelComplete( int iZoom )
    {
      // Events may arrive on worker threads; Invoke runs the handler on the form's thread and
      // blocks the raising thread until it returns, so controls are only touched from the UI
      // thread. The other handler pairs below follow the same pattern.
      if ( this.InvokeRequired )
      {
        OnZoomLevelCompleteDelegate dlgt = new OnZoomLevelCompleteDelegate( this.OnZoomLevelComplete );
        this.Invoke( dlgt, new object[] { iZoom } );
      }
      else
        this.OnZoomLevelComplete( iZoom );
    }

    private void OnZoomLevelComplete( int iZoom )
    {
      // The last argument uses the same name_level pattern that the delete loop parses.
      this.m_frmstatus.AddInfomation( "OSM Mapset zoom level " + iZoom.ToString() + " complete", this.textBox1.Text, this.textBox1.Text + "_" + iZoom.ToString() );
    }

    private void m_osmmapset_ReprojectCount( int iCount )
    {
      if ( this.InvokeRequired )
      {
        OnReprojectCountDelegate dlgt = new OnReprojectCountDelegate( this.OnReprojectCount );
        this.Invoke( dlgt, new object[] { iCount } );
      }
      else
        this.OnReprojectCount( iCount );
    }

    private void OnReprojectCount( int iCount )
    {
      // The label shows a 1-based count while the bar takes the raw count; a Value outside the
      // bar's range throws, and the catch ignores it.
      this.labelProgress.Text = "Creating and reprojecting image " + ( iCount + 1 ).ToString() + " of " + this.progressBar1.Maximum.ToString();

      try
      {
        this.progressBar1.Value = iCount;
      }
      catch ( Exception ) { }
    }

    private void m_osmmapset_ReprojectTotalCount( int iTotalCount )
    {
      if ( this.InvokeRequired )
      {
        OnReprojectTotalCountDelegate dlgt = new OnReprojectTotalCountDelegate( this.OnReprojectTotalCount );
        this.Invoke( dlgt, new object[] { iTotalCount } );
      }
      else
        this.OnReprojectTotalCount( iTotalCount );
    }

    /// <summary>
    /// Must arrive before the per-image counts, since it sets the Maximum they are checked against.
    /// </summary>
    private void OnReprojectTotalCount( int iTotalCount )
    {
      this.labelProgress.Text = "Starting creation and reprojection of " + iTotalCount.ToString() + " Images";

      this.progressBar1.Maximum = iTotalCount;
      this.progressBar1.Value = 0;
    }

    private void m_osmmapset_MapsetComplete( bool bSuccess )
    {
      if ( this.InvokeRequired )
      {
        OnMapsetCompleteDelegate dlgt = new OnMapsetCompleteDelegate( this.OnMapsetComplete );
        this.Invoke( dlgt, new object[] { bSuccess } );
      }
      else
        this.OnMapsetComplete( bSuccess );
    }

    private void OnMapsetComplete( bool bSuccess )
    {
      if ( bSuccess )
        this.m_frmstatus.AddInfomation( "Creation of mapset group \"" + this.textBox1.Text + "\" succeeded", this.textBox1.Text );
      else
        this.m_frmstatus.AddWarning( "Creation of mapset group \"" + this.textBox1.Text + "\" failed", this.textBox1.Text );

      // Restores the Download button before the result is raised again, so listeners see the form
      // idle.
      this.SetProgressMode( false );

      if ( this.MapsetComplete != null )
        this.MapsetComplete( bSuccess );
    }

    private void m_osmmapset_MapsetError( string strMessage )
    {
      if ( this.InvokeRequired )
      {
        OnMapsetErrorDelegate dlgt = new OnMapsetErrorDelegate( this.OnMapsetError );
        this.Invoke( dlgt, new object[] { strMessage } );
      }
      else
        this.OnMapsetError( strMessage );
    }

    private void OnMapsetError( string strMessage )
    {
      this.m_frmstatus.AddError( strMessage );
    }

    private void m_osmmapset_ProgressInfo( string strProgressInfo )
    {
      if ( this.InvokeRequired )
      {
        OnProgressInfoDelegate dlgt = new OnProgressInfoDelegate( this.OnProgressInfo );
        this.Invoke( dlgt, new object[] { strProgressInfo } );
      }
      else
        this.OnProgressInfo( strProgressInfo );
    }

    private void OnProgressInfo( string strProgressInfo )
    {
      this.labelProgress.Text = strProgressInfo;
    }

    private void ucOSM1_DownloadTotalTileCount( int iTotalCount )
    {
      if ( this.InvokeRequired )
      {
        OnDownloadTotalTileCountDelegate dlgt = new OnDownloadTotalTileCountDelegate( this.OnDownloadTotalTileCount );
        this.Invoke( dlgt, new object[] { iTotalCount } );
      }
      else
        this.OnDownloadTotalTileCount( iTotalCount );
    }

    private void OnDownloadTotalTileCount( int iTotalCount )
    {
      this.labelProgress.Text = "Starting download of " + iTotalCount.ToString() + " Tiles";

      this.progressBar1.Maximum = iTotalCount;
      this.progressBar1.Value = 0;
    }

    private void ucOSM1_DownloadTileCount( int iZoomCount, int iZoomTotalCount, int iZoom, int iOfTotalCount )
    {
      if ( this.InvokeRequired )
      {
        OnDownloadTileCountDelegate dlgt = new OnDownloadTileCountDelegate( this.OnDownloadTileCount );
        this.Invoke( dlgt, new object[] { iZoomCount, iZoomTotalCount, iZoom, iOfTotalCount } );
      }
      else
        this.OnDownloadTileCount( iZoomCount, iZoomTotalCount, iZoom, iOfTotalCount );
    }

    private void OnDownloadTileCount( int iZoomCount, int iZoomTotalCount, int iZoom, int iOfTotalCount )
    {
      this.labelProgress.Text = "Downloading Tile " + ( iZoomCount + 1 ).ToString() + " of " + iZoomTotalCount.ToString() + " for Zoom Level " + iZoom.ToString();

      // Values above Maximum are dropped instead of throwing, e.g. 501 when Maximum is 500.
      if ( iOfTotalCount <= this.progressBar1.Maximum )
        this.progressBar1.Value = iOfTotalCount;
    }

    private void ucOSM1_DownloadTilesComplete()
    {
      if ( this.InvokeRequired )
      {
        OnDownloadAreaCompeteDelegate dlgt = new OnDownloadAreaCompeteDelegate( this.OnDownloadTilesComplete );
        this.Invoke( dlgt );
      }
      else
        this.OnDownloadTilesComplete();
    }

    private void OnDownloadTilesComplete()
    {
      this.labelProgress.Text = "Downloading of Tile Areas Complete";

      this.progressBar1.Value = this.progressBar1.Maximum;

      // Download completion chains straight into the build, using the extent read back from
      // ucOSM1. The zoom range runs from ucOSM.MinZoom to either the fixed start zoom or the
      // chosen max.
      if ( this.m_bValidOSMMapsetStartZoomLevel )
        this.m_osmmapset.CreateOSMMapset( OSMMapset.RectToRectangleF( this.ucOSM1.FullDownloadExtentLL ), ucOSM.MinZoom, this.m_iOSMMapsetStartZoomLevel, 0, this.comboBox1.SelectedItem.ToString(), this.textBox1.Text );
      else
        this.m_osmmapset.CreateOSMMapset( OSMMapset.RectToRectangleF( this.ucOSM1.FullDownloadExtentLL ), ucOSM.MinZoom, MapControl.TileGenerator.MaxZoom, 0, this.comboBox1.SelectedItem.ToString(), this.textBox1.Text );
    }

    private void SetProgressMode( bool bProgressMode )
    {
      // Download and the progress bar with Cancel overlap in the layout, so only one set is
      // visible at a time.
      this.progressBar1.Enabled = bProgressMode;
      this.progressBar1.Visible = bProgressMode;
      this.labelProgress.Visible = bProgressMode;
      // Cancel is disabled while the controls change and re-enabled only in progress mode; the bar
      // is reset only when entering it.
      this.buttonCancel.Enabled = false;
      this.buttonCancel.Visible = bProgressMode;

      if ( bProgressMode )
        this.progressBar1.Value = 0;

      this.buttonCancel.Enabled = bProgressMode;
      this.buttonDownload.Visible = !bProgressMode;

      // Repaints at once so the switch shows before the long download call.
      this.Refresh();
    }

    private void frmOSM_Shown( object sender, EventArgs e )
    {
      // On a DropDownList combo, setting Text selects the matching item, which fires
      // SelectedIndexChanged; a max zoom outside 10 to 18 leaves nothing selected.
      this.comboBoxMaxZoom.Text = MapControl.TileGenerator.MaxZoom.ToString();

      this.ucOSM1.CenterMap( 39.58, -98.58, 3 );
    }

    private void comboBoxMaxZoom_SelectedIndexChanged( object sender, EventArgs e )
    {
      // Keeps both max-zoom settings in step with the combo, as the Download click does.
      MapControl.TileGenerator.MaxZoom = Convert.ToInt32( this.comboBoxMaxZoom.SelectedItem );
      ucOSM.MaxZoom = MapControl.TileGenerator.MaxZoom;

      // Clamps the current map zoom, e.g. viewing zoom 16 and choosing 14 sets the map to 14.
      if ( this.ucOSM1.Zoom > MapControl.TileGenerator.MaxZoom )
        this.ucOSM1.Zoom = MapControl.TileGenerator.MaxZoom;
    }
  }
}
