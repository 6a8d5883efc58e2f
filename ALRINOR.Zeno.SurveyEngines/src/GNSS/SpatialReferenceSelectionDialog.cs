/*
 * Presents the available spatial references as a lazily loaded folder tree and lets the user pick
 * one, showing its parameters as formatted text. On load, the root set is added with a placeholder
 * child. Each expansion replaces the placeholder with the set's sub-sets and spatial references,
 * and each collapse discards them again. Selecting a leaf stores its name, opens it and fills the
 * details box; selecting a folder clears the stored name. SpatialReferencePath and
 * SpatialReference must be set before the form loads to preselect a node, and OK closes the dialog
 * only once a leaf has been selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;
using log4net;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Form to let user choose spatial reference
    /// </summary>
    public class SpatialReferenceSelectionDialog : FormEx
    {
        #region Private members
        /// <summary>
        /// Passed to GetScalarReferenceByType to obtain the scalar reference through which false
        /// easting and false northing values are converted before display.
        /// </summary>
        private const int ScalarReferenceTypeMeter = 101;
        /// <summary>
        /// Holds the currently selected leaf. It is set only in tvCoordSys_AfterSelect and cleared
        /// when a folder is selected or selection handling fails; btnOK_Click refuses to close
        /// while it is null.
        /// </summary>
        private IName m_spatialRefName;
        /// <summary>
        /// Serves as both input and output. Before the form loads, it names the backslash-separated
        /// folder chain to open for preselection. After a selection, it holds the Path of the
        /// leaf's parent set or of the selected folder.
        /// </summary>
        private string m_strSpatialRefPath;
        /// <summary>
        /// Gives the text of the leaf to select inside the folder reached through
        /// m_strSpatialRefPath. It is used only during PopulateSpatialReferences.
        /// </summary>
        private string m_strSpatialRefName;
        /// <summary>
        /// Uses one static logger for the declaring type; every catch block in this class reports
        /// through it via AppUtilities.LogError.
        /// </summary>
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Keeps the BeforeExpand handler as a stored delegate, so that tvCoordSys_BeforeExpand can
        /// detach and reattach this same instance around its own work.
        /// </summary>
        private TreeViewCancelEventHandler m_dlgTreeViewCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Public constructor
        /// </summary>
        public SpatialReferenceSelectionDialog()
        {
            InitializeComponent();
            try
            {
                // Wires BeforeExpand here rather than in InitializeComponent, because it has to go
                // through the stored delegate that the handler later removes and re-adds.
                m_dlgTreeViewCancel = tvCoordSys_BeforeExpand;
                tvCoordSys.BeforeExpand += m_dlgTreeViewCancel;
                // Set up form.
                AcceptButton = btnOk;
                CancelButton = btnClose;
                // Sets the tree's font to 12 points, keeping the font family and style the
                // designer produced.
                tvCoordSys.Font = new Font(tvCoordSys.Font.Name, 12, tvCoordSys.Font.Style);
                // The insertion order fixes the indices used elsewhere: 0 is the closed folder, 1
                // is the open folder, and 2 is a spatial reference leaf.
                var list = new ImageList();
                list.Images.Add(Resource.Folder_Closed_TreeView);
                list.Images.Add(Resource.Folder_Open_TreeView);
                list.Images.Add(Resource.environment);
                tvCoordSys.ImageList = list;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the form is still created, possibly without
                // the image list or the BeforeExpand wiring.
                AppUtilities.LogError(log, ex);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets spatial reference
        /// </summary>
        public IName SpatialReferenceName
        {
            get
            {
                // Stays null until a leaf node has been selected, including a selection made by
                // the preselection logic during load.
                return m_spatialRefName;
            }
        }

        /// <summary>
        /// Gets or sets spatial reference path
        /// </summary>
        public string SpatialReferencePath
        {
            // Read this after the dialog closes to learn which folder the user was in. Set it
            // before showing the dialog to preselect a node.
            get { return m_strSpatialRefPath; }
            set { m_strSpatialRefPath = value; }
        }

        /// <summary>
        /// Sets selected spatialreference
        /// </summary>
        public string SpatialReference
        {
            // Must be set, together with SpatialReferencePath, before the Load event. A null or
            // empty value disables preselection.
            set { m_strSpatialRefName = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Called once from the Load handler. It builds the root node and then walks the stored
        /// path to preselect a node. Every failure is logged and swallowed, so the dialog still
        /// opens, possibly with an empty or partly expanded tree.
        /// </summary>
        private void PopulateSpatialReferences()
        {
            try
            {
                SpatialReferenceFactory factory = new SpatialReferenceFactoryClass();
                // The returned set becomes the root. Its Name is used as the root node's text, and
                // the set itself is stored in Tag so that expansion can load its contents.
                ISpatialReferenceSet spatialRefSet = factory.GetSpatialReferenceSet("");

                TreeNode nodeRoot = tvCoordSys.Nodes.Add(spatialRefSet.Name);
                nodeRoot.Tag = spatialRefSet;
                nodeRoot.ImageIndex = 0;
                // The placeholder child makes the root show an expand glyph without loading
                // anything. AddNodes removes it on the first expansion.
                AddDummyChildNode(nodeRoot);

                //Try searching for the selected CS
                try
                {
                    // Preselection runs only when both a path and a leaf name were supplied;
                    // otherwise the tree opens with only the root collapsed.
                    if (!string.IsNullOrEmpty(m_strSpatialRefPath) && !string.IsNullOrEmpty(m_strSpatialRefName))
                    {
                        // For example, "A\B" gives the segments "A" and "B". The first segment is
                        // matched against the root's children, not against the root's own text.
                        string[] array = m_strSpatialRefPath.Split(new char[] { '\\' });

                        // Expanding raises BeforeExpand, which loads the root's real children in
                        // place of the placeholder. The loop below depends on those children
                        // existing.
                        nodeRoot.Expand();
                        foreach (string child in array)
                        {
                            // Searches only the children of the node reached so far. If a segment
                            // has no matching child, the walk stays at the current node and tries
                            // the next segment at the same level.
                            foreach (TreeNode childNode in nodeRoot.Nodes)
                            {
                                if (childNode.Text == child)
                                {
                                    childNode.Expand();
                                    // Each matched node has just been expanded, which loads its
                                    // children, so the next segment is compared against real
                                    // nodes.
                                    nodeRoot = childNode;
                                    break;
                                }
                            }
                        }

                        // Searches for the leaf only among the children of the deepest folder
                        // reached. If no text matches, nothing is selected.
                        foreach (TreeNode childNode in nodeRoot.Nodes)
                        {
                            if (childNode.Text == m_strSpatialRefName)
                            {
                                // Assigning SelectedNode raises AfterSelect, and that handler is
                                // what sets m_spatialRefName, fills the details box and rewrites
                                // m_strSpatialRefPath.
                                tvCoordSys.SelectedNode = childNode;
                                tvCoordSys.Focus();
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure during preselection is logged separately, so the root node added
                    // above stays in the tree.
                    AppUtilities.LogError(log, e);
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// Adds a placeholder child to mark a node as expandable before its contents are loaded.
        /// The placeholder's text comes from GetDummyChildNodeName, which lets AddNodes recognise
        /// it later.
        /// </summary>
        private void AddDummyChildNode(TreeNode nodeParent)
        {
            TreeNode dummyChild = nodeParent.Nodes.Add(GetDummyChildNodeName(nodeParent));
        }

        /// <summary>
        /// Derives the placeholder text from the parent's text. For a parent with the text
        /// "Europe", the result is "Dummy_Child_Europe".
        /// </summary>
        private string GetDummyChildNodeName(TreeNode nodeParent)
        {
            return "Dummy_Child_" + nodeParent.Text;
        }

        /// <summary>
        /// Builds the multi-line text shown in tbxDetails. The order is the coordinate system kind
        /// and name, then projection parameters when the system is projected, then datum,
        /// ellipsoid, optional geoid, and units. Nested details are shown by indentation of two,
        /// four or six spaces after each CRLF. Any exception is swallowed, and the text built up to
        /// that point is returned.
        /// </summary>
        private string GetSpatialReferenceDetails(ISpatialReference sr)
        {
            string details = "";

            try
            {
                // Get Coordinate System info
                string strCrdSysInfo = "";
                string strPrjInfo = "";
                // Only projected systems produce a projection block. Geographic and other systems
                // get just the header line followed by the datum and unit sections.
                if (sr is IProjectedCoordinateSystem)
                {
                    strCrdSysInfo = Resource.InfoPrjCrdSystem;
                    IProjectedCoordinateSystem projsr = (IProjectedCoordinateSystem)sr;
                    // The factory and the meter reference are created for every projected system,
                    // including projection types that never use them.
                    IScalarReferenceFactory scalarRefFactory = new ScalarReferenceFactoryClass();
                    IScalarReference myUnit = projsr.XYUnit;
                    IScalarReference meter = scalarRefFactory.GetScalarReferenceByType(ScalarReferenceTypeMeter);

                    // Each case begins strPrjInfo with a quoted projection type line and then
                    // appends parameter lines. False easting and false northing are passed through
                    // meter.Convert with the system's XY unit. Central meridian, latitudes, angles
                    // and scale are printed as stored, to six decimals.
                    switch (projsr.Projection.Type)
                    {
                        // For UTM, only the zone number, hemisphere, central meridian and scale
                        // are printed; no false easting or northing is shown. Any hemisphere value
                        // other than north is labelled south.
                        case alrinorProjectionType.alrinorProjectionUTM:
                            {
                                IUTMProjection projection = projsr.Projection as IUTMProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypeUTM);
                                strPrjInfo += string.Format("\r\n    {0}: {1}", Resource.InfoZoneNumber, projection.ZoneNumber);
                                strPrjInfo += string.Format("\r\n    {0}: {1}", Resource.InfoHemisphere,
                                    (projection.Hemisphere == alrinorHemisphere.alrinorHemisphereNorth ? Resource.InfoHemisphereNorth : Resource.InfoHemisphereSouth));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        // Plain Mercator shows no latitude of origin or scale, unlike the
                        // transverse and oblique variants.
                        case alrinorProjectionType.alrinorProjectionMercator:
                            {
                                IMercatorProjection projection = projsr.Projection as IMercatorProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypeMercator);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                            }
                            break;
                        // When ObliqueAxis is true, the angle type reads as skew and the value is
                        // labelled as an angle. Otherwise, both lines use the azimuth label.
                        case alrinorProjectionType.alrinorProjectionObliqueMercator:
                            {
                                IObliqueMercatorProjection projection = projsr.Projection as IObliqueMercatorProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypeObliqueMercator);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoLatitudeOfOrigin, projection.LatitudeOfOrigin);
                                // The same ObliqueAxis flag decides both this line and the label
                                // of the value line that follows.
                                strPrjInfo += string.Format("\r\n    {0}: {1}", Resource.InfoAngleType, (projection.ObliqueAxis) ? Resource.InfoSkew : Resource.InfoAzimuth);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", (projection.ObliqueAxis) ? Resource.InfoAngle : Resource.InfoAzimuth, projection.Angle);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        // Transverse Mercator and Cassini-Soldner print the same five parameters,
                        // in the same order.
                        case alrinorProjectionType.alrinorProjectionTransverseMercator:
                            {
                                ITransverseMercatorProjection projection = projsr.Projection as ITransverseMercatorProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypeTM);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoLatitudeOfOrigin, projection.LatitudeOfOrigin);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        case alrinorProjectionType.alrinorProjectionCassiniSoldner:
                            {
                                ICassiniSoldnerProjection projection = projsr.Projection as ICassiniSoldnerProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypeCassiniSoldner);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoLatitudeOfOrigin, projection.LatitudeOfOrigin);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        // The number of parallel lines depends on the Lambert subtype: one line
                        // for one standard parallel, two numbered lines otherwise.
                        case alrinorProjectionType.alrinorProjectionLambert:
                            {
                                ILambertProjection projection = projsr.Projection as ILambertProjection;
                                // Any subtype other than one standard parallel is labelled with
                                // the two-parallel resource text.
                                string strProjType = ((projection.LambertProjectionType == alrinorLambertProjectionType.alrinorLambertProjectionOneStandardParallel) ?
                                    Resource.InfoProjectionTypeLambertOne : Resource.InfoProjectionTypeLambertTwo);
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, strProjType);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoLatitudeOfOrigin, projection.LatitudeOfOrigin);
                                // For example, a two-parallel system with parallels 45.5 and 47.5
                                // prints them as numbered lines, showing 45.500000 and 47.500000.
                                if (projection.LambertProjectionType == alrinorLambertProjectionType.alrinorLambertProjectionOneStandardParallel)
                                {
                                    strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoParallel, projection.Parallel1);
                                }
                                else
                                {
                                    strPrjInfo += string.Format("\r\n    {0} 1: {1:0.000000}", Resource.InfoParallel, projection.Parallel1);
                                    strPrjInfo += string.Format("\r\n    {0} 2: {1:0.000000}", Resource.InfoParallel, projection.Parallel2);
                                }
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        // Only the oblique subtype is labelled as plain stereographic; every other
                        // subtype is shown with the double stereographic label.
                        case alrinorProjectionType.alrinorProjectionStereographic:
                            {
                                IStereographicProjection projection = projsr.Projection as IStereographicProjection;
                                string strProjType = ((projection.StereographicProjectionType == alrinorStereographicProjectionType.alrinorSterePrjTypeOblique) ?
                                    Resource.InfoProjectionTypeStereographic : Resource.InfoProjectionTypeDoubleStereographic);
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, strProjType);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoLatitudeOfOrigin, projection.LatitudeOfOrigin);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        // RSO prints the same angle lines as oblique Mercator and adds a rectify
                        // type line. That line reads skew only for the skewed rectify type and
                        // azimuth for any other value.
                        case alrinorProjectionType.alrinorProjectionRSO:
                            {
                                IRSOProjection projection = projsr.Projection as IRSOProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypeRSO);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseEasting, meter.Convert(projection.FalseEasting, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoFalseNorthing, meter.Convert(projection.FalseNorthing, myUnit));
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoCentralMeridian, projection.CentralMeridian);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoLatitudeOfOrigin, projection.LatitudeOfOrigin);
                                strPrjInfo += string.Format("\r\n    {0}: {1}", Resource.InfoAngleType, (projection.ObliqueAxis) ? Resource.InfoSkew : Resource.InfoAzimuth);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", (projection.ObliqueAxis) ? Resource.InfoAngle : Resource.InfoAzimuth, projection.Angle);
                                strPrjInfo += string.Format("\r\n    {0}: {1}", Resource.InfoRectifyType,
                                    (projection.RectifyType == alrinorRectifyProjectionType.alrinorRectifyTypeSkewed) ? Resource.InfoSkew : Resource.InfoAzimuth);
                                strPrjInfo += string.Format("\r\n    {0}: {1:0.000000}", Resource.InfoScale, projection.Scale);
                            }
                            break;
                        // Predefined projections carry no numeric parameters here. Only a display
                        // name is shown, and that line ends with an extra CRLF.
                        case alrinorProjectionType.alrinorProjectionPredefined:
                            {
                                IPredefinedProjection projection = projsr.Projection as IPredefinedProjection;
                                strPrjInfo = string.Format("\r\n  {0}: \"{1}\"", Resource.InfoProjection, Resource.InfoProjectionTypePredefined);

                                string strProjectionName = "";
                                // The display names are literal English strings rather than
                                // resources. Any type not listed falls to the default and shows
                                // Resource.InfoUnknown.
                                switch (projection.PredefinedProjectionType)
                                {
                                    case alrinorPredefinedProjectionType.alrinorSwiss:
                                        strProjectionName = "Swiss";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorNewZealand:
                                        strProjectionName = "New Zealand";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorMalayan:
                                        strProjectionName = "Malayan";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorHungarian:
                                        strProjectionName = "Hungarian";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorBerlin:
                                        strProjectionName = "Berlin";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDutch:
                                        strProjectionName = "Dutch";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorFinnishKKJ:
                                        strProjectionName = "Finnish KKJ";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorSwiss95:
                                        strProjectionName = "Swiss95";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDKBornholm:
                                        strProjectionName = "DK Bornholm";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDKJylland:
                                        strProjectionName = "DK Jylland";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDKSjelland:
                                        strProjectionName = "DK Sjelland";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorSlovakKrovak:
                                        strProjectionName = "Slovak Krovak";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorRomaniaStereo70:
                                        strProjectionName = "Romania Stereo 70";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDKBornholm_S34:
                                        strProjectionName = "DK Bornolm S34";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDKJylland_S34:
                                        strProjectionName = "DK Jylland S34";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorDKSjelland_S34:
                                        strProjectionName = "DK Sjelland S34";
                                        break;

                                    case alrinorPredefinedProjectionType.alrinorCzechJTSK:
                                        strProjectionName = "Czech JTSK";
                                        break;

                                    default:
                                        strProjectionName = Resource.InfoUnknown;
                                        break;
                                }
                                strPrjInfo += string.Format("\r\n    {0}: \"{1}\"\r\n", Resource.InfoPredefinedPrjType, strProjectionName);
                            }
                            break;

                        // An unrecognised projection type leaves strPrjInfo empty, so the
                        // projected header is followed directly by the datum section.
                        default: // PS_UNKNOWN_PROJ or future ones that we don't know...
                            break;
                    }
                }
                else if (sr is IGeographicCoordinateSystem)
                {
                    // Geographic systems take no projection branch, so strPrjInfo stays empty.
                    strCrdSysInfo = Resource.InfoGeoCrdSystem;
                }
                else
                {
                    // Reached for any spatial reference that is neither projected nor geographic.
                    // The datum and unit sections are still read from it below.
                    strCrdSysInfo = Resource.InfoUnkCrdSystem;
                }

                // An empty or null name leaves the header as just the kind label followed by a
                // colon.
                details += string.Format("{0}: {1}",
                    strCrdSysInfo, (string.IsNullOrEmpty(sr.Name) ? "" : string.Format("\"{0}\"", sr.Name)));

                // Skipped for geographic, unknown and unrecognised projected systems, because
                // their projection text is empty.
                if (!string.IsNullOrEmpty(strPrjInfo))
                {
                    details += strPrjInfo;
                }

                // Get Ellipsoid/Datum
                IEllipsoid ellipsoid = sr.Datum.Ellipsoid;

                // Prints the inverse of the stored flattening, to twelve decimals. For example, a
                // flattening of 0.0033528106647 appears as about 298.257223563. The semi-major
                // axis is printed as stored.
                details += string.Format("\r\n  {0}: {1}\r\n    {2}: {3}\r\n      {4}: {5:0.000000000000}\r\n      {6}: {7:0.000000000000}", Resource.InfoDatum,
                    (string.IsNullOrEmpty(sr.Datum.Name) ? "" : string.Format("\"{0}\"", sr.Datum.Name))
                    , Resource.InfoEllipsoid, (string.IsNullOrEmpty(ellipsoid.Name) ? "" : string.Format("\"{0}\"", ellipsoid.Name))
                    , Resource.InfoSemiMajorAxis, ellipsoid.SemiMajorAxis, Resource.InfoInverseFlattening, 1 / ellipsoid.Flattening);

                // Get Datum/Geoid
                IGeoid geoid = sr.Datum.Geoid;
                // Datums without a geoid produce no geoid lines at all.
                if (geoid != null)
                {
                    details += string.Format("\r\n    {0}: {1}", Resource.InfoGeoid, (string.IsNullOrEmpty(geoid.Name) ? "" : string.Format("\"{0}\"", geoid.Name)));
                    // An average-type geoid shows its single separation value to three decimals.
                    // Any other type shows the file name of its model dataset, taken with
                    // Path.GetFileName.
                    if (geoid.Type == alrinorGeoidModelType.alrinorGeoidTypeAverage)
                    {
                        details += string.Format("\r\n      {0}: {1:0.000}", Resource.InfoAverageGeoidSeparation, geoid.AverageGeoidSeparation);
                    }
                    else
                    {
                        details += string.Format("\r\n      {0}: {1}", Resource.InfoModel, Path.GetFileName(geoid.GeoidModel.Dataset));
                    }
                }

                // Get unit
                IScalarReference unitZ = sr.ZUnit;
                IScalarReference unitXY = sr.XYUnit;
                // The XY label is a literal "XY", while the height label comes from resources.
                // Each unit is printed with its conversion factor to twelve decimals.
                details += string.Format("\r\n  {0}\r\n    {1}: {2} ({3:0.000000000000})\r\n    {4}: {5} ({6:0.000000000000})", Resource.InfoUnits,
                    "XY", unitXY.Name, unitXY.ConversionFactor,
                    Resource.InfoHeight, unitZ.Name, unitZ.ConversionFactor);
            }
            catch (Exception)
            {
            }
            // Returns an empty string if an exception occurs before the first append, and
            // otherwise whatever was built up to the point of failure.
            return details;
        }

        /// <summary>
        /// Fills nodeParent with the contents of spatialRefSet when it is expanded. It removes the
        /// placeholder first, adds sub-sets as folder nodes, and then adds spatial references as
        /// leaves. Folders are tagged with their set and leaves with their IName, which AfterSelect
        /// uses to tell them apart. Errors are logged, leaving whatever nodes were already added.
        /// </summary>
        private void AddNodes(ISpatialReferenceSet spatialRefSet, TreeNode nodeParent)
        {
            try
            {
                // Removes the first child only if its text matches this parent's placeholder text,
                // so a real child at index 0 is never removed by mistake.
                if (nodeParent.Nodes.Count > 0 && nodeParent.Nodes[0].Text == GetDummyChildNodeName(nodeParent))
                {
                    nodeParent.Nodes.RemoveAt(0);
                }

                // Add Sub Sets
                IEnumSpatialReferenceSet enumSpatRefSets = spatialRefSet.GetSubSets();
                ISpatialReferenceSet spatialRefSubset = null;
                TreeNode childNode;
                // Next returning null ends each enumeration, so all sub-sets come before all
                // spatial references in the tree.
                while ((spatialRefSubset = enumSpatRefSets.Next()) != null)
                {
                    childNode = nodeParent.Nodes.Add(spatialRefSubset.Name);
                    childNode.Tag = spatialRefSubset;
                    // Only sub-sets that are not empty get a placeholder, so empty folders show no
                    // expand glyph.
                    if (!spatialRefSubset.IsEmpty())
                        AddDummyChildNode(childNode);
                }

                // Add Spatial References
                IEnumName enumSpatRefs = spatialRefSet.GetSpatialReferences();
                IName name = null;
                // Leaves receive no placeholder and use image 2 for both the normal and selected
                // states.
                while ((name = enumSpatRefs.Next()) != null)
                {
                    childNode = nodeParent.Nodes.Add(name.Name);
                    childNode.ImageIndex = 2;
                    childNode.SelectedImageIndex = 2;
                    childNode.Tag = name;
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Population is deferred to Load, so SpatialReferencePath and SpatialReference set after
        /// construction but before showing still take part in preselection.
        /// </summary>
        private void SpatialReferenceSelectionDialog_Load(object sender, EventArgs e)
        {
            PopulateSpatialReferences();
        }

        /// <summary>
        /// Closes with DialogResult.OK only when a leaf is currently selected; otherwise it shows a
        /// warning and keeps the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_spatialRefName == null)
                {
                    MessageBox.Show(Resource.MsgSelectCoordSys, Product.Info(ProductType.SINGULARITY_1A).Name,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                // After this, callers read SpatialReferenceName for the chosen leaf and
                // SpatialReferencePath for its parent set's path.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// Also reached through Esc, because btnClose is the form's CancelButton.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// Runs before each expansion, including the expansions made during preselection. It loads
        /// the node's children on demand from the set stored in its Tag. Because collapsing
        /// discards the children again, every expansion reloads them from the set.
        /// </summary>
        private void tvCoordSys_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                try
                {
                    // Detaches this handler while children are being rebuilt, so that no expansion
                    // raised during the rebuild re-enters it. The finally block below always
                    // reattaches it.
                    tvCoordSys.BeforeExpand -= m_dlgTreeViewCancel;
                    TreeNode nodeParent = e.Node;
                    // Folder nodes carry an ISpatialReferenceSet in their Tag; leaf nodes carry an
                    // IName, so this yields null for them.
                    ISpatialReferenceSet spatialRefSet = nodeParent.Tag as ISpatialReferenceSet;
                    if (spatialRefSet == null)
                    {
                        e.Cancel = true;
                    }

                    AddNodes(spatialRefSet, nodeParent);
                }
                catch (Exception ex)
                {
                    AppUtilities.LogError(log, ex);
                }
            }
            finally
            {
                // Placed in finally so the handler is restored even if loading throws; otherwise
                // later expansions would show only the placeholder.
                tvCoordSys.BeforeExpand += m_dlgTreeViewCancel;
            }
        }

        /// <summary>
        /// Switches the node to the open-folder image once it has expanded.
        /// </summary>
        private void tvCoordSys_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                e.Node.ImageIndex = 1;
                e.Node.SelectedImageIndex = 1;
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// Switches the node back to the closed-folder image and drops its loaded children. This
        /// forces a fresh load through BeforeExpand the next time the node is expanded.
        /// </summary>
        private void tvCoordSys_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                e.Node.ImageIndex = 0;
                e.Node.SelectedImageIndex = 0;
                // If the node had any children, one placeholder is put back so the expand glyph
                // remains. A node with no children stays without one.
                bool bSomeChildExist = (e.Node.Nodes.Count > 0);
                e.Node.Nodes.Clear();
                if (bSomeChildExist)
                {
                    AddDummyChildNode(e.Node);
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// Keeps m_spatialRefName, the details text and m_strSpatialRefPath in step with the
        /// selected node. The node's Tag decides the branch: leaves hold an IName and folders hold
        /// an ISpatialReferenceSet. A node with any other Tag changes nothing.
        /// </summary>
        private void tvCoordSys_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (tvCoordSys.SelectedNode.Tag is IName)
                {
                    // Stored before Open is called, so if opening or formatting fails, the catch
                    // block below resets it to null.
                    m_spatialRefName = (IName)tvCoordSys.SelectedNode.Tag;
                    // If Open returns something that is not an ISpatialReference,
                    // GetSpatialReferenceDetails receives null, and its catch makes the details
                    // text empty.
                    ISpatialReference spatialRef = m_spatialRefName.Open() as ISpatialReference;
                    tbxDetails.Text = GetSpatialReferenceDetails(spatialRef);

                    // Save path of selected spatial reference
                    m_strSpatialRefPath = ((ISpatialReferenceSet)tvCoordSys.SelectedNode.Parent.Tag).Path;
                }
                else if (tvCoordSys.SelectedNode.Tag is ISpatialReferenceSet)// User selected a folder
                {
                    // Clearing the stored name makes OK refuse to close while a folder is
                    // selected.
                    m_spatialRefName = null;
                    tbxDetails.Text = "";

                    // Save path of selected folder
                    ISpatialReferenceSet refSet = (ISpatialReferenceSet)tvCoordSys.SelectedNode.Tag;
                    // Selecting a folder still updates the path, so callers can learn the last
                    // folder visited even if they cancel.
                    m_strSpatialRefPath = refSet.Path;
                }
            }
            catch (Exception ex)
            {
                // Clears the stored name after any failure, so OK cannot accept a leaf whose
                // details could not be shown.
                m_spatialRefName = null;
                AppUtilities.LogError(log, ex);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Designer container; Dispose releases it when it is not null.
        /// </summary>
        private IContainer components;
        private Button btnOk;
        private Button btnClose;
        private TreeView tvCoordSys;
        private TextBoxEx tbxDetails;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies their layout and text from the form's resources. It
        /// wires the click, collapse, select and expand handlers and the Load handler that
        /// populates the tree. It makes the details box read-only and keeps the form on top.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SpatialReferenceSelectionDialog));
            btnOk = new Button();
            btnClose = new Button();
            tvCoordSys = new TreeView();
            tbxDetails = new TextBoxEx();
            SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.Click += new EventHandler(btnOK_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Name = "btnClose";
            btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // tvCoordSys
            // 
            resources.ApplyResources(tvCoordSys, "tvCoordSys");
            tvCoordSys.Name = "tvCoordSys";
            tvCoordSys.AfterCollapse += new TreeViewEventHandler(tvCoordSys_AfterCollapse);
            tvCoordSys.AfterSelect += new TreeViewEventHandler(tvCoordSys_AfterSelect);
            tvCoordSys.AfterExpand += new TreeViewEventHandler(tvCoordSys_AfterExpand);
            // 
            // tbxDetails
            // 
            resources.ApplyResources(tbxDetails, "tbxDetails");
            tbxDetails.Name = "tbxDetails";
            tbxDetails.ReadOnly = true;
            // 
            // SpatialReferenceSelectionDialog
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            Controls.Add(tbxDetails);
            Controls.Add(tvCoordSys);
            Controls.Add(btnOk);
            Controls.Add(btnClose);
            Name = "SpatialReferenceSelectionDialog";
            TopMost = true;
            Load += new EventHandler(SpatialReferenceSelectionDialog_Load);
            ResumeLayout(false);
        }
        #endregion
    }
}
