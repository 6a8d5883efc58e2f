/*
 * Presents a MapsetConfig for display and editing through two wrapper classes whose properties
 * carry System.ComponentModel attributes for category, description and read-only state.
 * MapsetGroupWrapper builds a fresh config in its constructor, along with an analysis wrapper and
 * two extent wrappers built from parts of that config. Most properties read or write straight
 * through to the config. The group segmentation and threshold setters raise an event only when the
 * value actually changes. MapsetConfigWrapper derives from it, adds per-mapset fields, and
 * redeclares those group properties as plain setters that raise no event. CopyFrom takes another
 * wrapper's config and rebuilds the extent wrappers over it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Raised after the nominal tile size changes and the analysis has been reset, so listeners can
    /// refresh the displayed analysis values.
    /// </summary>
    public delegate void MapsetGroupWrapper_UpdatePropertieDisplay();
    /// <summary>
    /// Carries the new upper group threshold to listeners; raised only after the value has been
    /// stored and only when it differs from the old one.
    /// </summary>
    public delegate void MapsetGroupWrapper_UpdateUpperGroupThreshold(uint iThreshold);
    /// <summary>
    /// Carries the new lower group threshold to listeners under the same rule as the upper
    /// threshold: stored first, raised only on a real change.
    /// </summary>
    public delegate void MapsetGroupWrapper_UpdateLowerGroupThreshold(uint iThreshold);
    /// <summary>
    /// Carries the new group segmentation to listeners once it has been stored in the config.
    /// </summary>
    public delegate void MapsetGroupWrapper_UpdateGroupSegmentation(MapsetGroupSegmentation eSegmentation);

    /// <summary>
    /// Base wrapper holding the group-wide settings of one mapset config; every property reads from
    /// whichever config m_mapsetconfig holds at the time of the call.
    /// </summary>
    public class MapsetGroupWrapper 
    {
        /// <summary>
        /// Backing config for nearly every property; it is replaced by CopyFrom, so other code
        /// should not keep its own copy of this field.
        /// </summary>
        protected MapsetConfig m_mapsetconfig;
        protected WorldFile m_worldfile;
        protected ProjectionFile m_projectionfile;
        /// <summary>
        /// Built over the config's Extent; the base class never reads it, but
        /// MapsetConfigWrapper.Extent returns it.
        /// </summary>
        protected ExtentWrapper m_extentwrapper;
        /// <summary>
        /// Built over the config's GroupExtent and returned by GroupExtent; CopyFrom rebuilds it so
        /// that it follows the new config.
        /// </summary>
        protected ExtentWrapper m_extentwrapperGroup;
        /// <summary>
        /// Built once over the config's MapsetAnalysis; CopyFrom refreshes it in place instead of
        /// replacing it, so references handed out through MapsetAnalysis stay usable.
        /// </summary>
        protected MapsetAnalysisWrapper m_mapsetAnalysisWrapper;

        public event MapsetGroupWrapper_UpdatePropertieDisplay UpdatePropertyDisplay;
        public event MapsetGroupWrapper_UpdateUpperGroupThreshold UpdateUpperGroupThreshold;
        public event MapsetGroupWrapper_UpdateLowerGroupThreshold UpdateLowerGroupThreshold;
        public event MapsetGroupWrapper_UpdateGroupSegmentation UpdateGroupSegmentation;

		/// <summary>
		/// Held on the wrapper rather than in the config, so it is left unchanged by CopyFrom and
		/// has no effect on Dirty.
		/// </summary>
		private string	m_strSuggestedSourceDirectory="";

        /// <summary>
        /// The analysis and extent wrappers must be created after the config, because each is built
        /// from a part of it.
        /// </summary>
        public MapsetGroupWrapper()
        {
            m_mapsetconfig = new MapsetConfig();
            m_mapsetAnalysisWrapper = new MapsetAnalysisWrapper(m_mapsetconfig.MapsetAnalysis);
            m_worldfile = new WorldFile();
            m_projectionfile = new ProjectionFile();
            m_extentwrapper = new ExtentWrapper(m_mapsetconfig.Extent);
            m_extentwrapperGroup = new ExtentWrapper(m_mapsetconfig.GroupExtent);
        }

        public WorldFile         WorldFile()
        {
            return m_worldfile;
        }

        [Browsable(false)]
        public ProjectionFile ProjectionFile
        {
            get
            {
                return m_projectionfile;
            }
        }

        /// <summary>
        /// Reports the config's own Dirty flag; changes to SuggestedSourceDirectory, the world file
        /// or the projection file do not affect it.
        /// </summary>
        [Browsable(false)]
        public bool Dirty
        {
            get
            {
                if (m_mapsetconfig.Dirty)
                    return true;
                return false;
            }
        }
        [Browsable(true)]
        [CategoryAttribute("Location")]
        [DescriptionAttribute("The UTM zone for the extent of the mapset."), DefaultValue("")]
        public int Zone
        {
            get { return m_mapsetconfig.Zone; }
            set { m_mapsetconfig.Zone = value; }
        }

        public MapsetConfig MapsetConfig()
        {
            return m_mapsetconfig;
        }

        [CategoryAttribute("Analysis")]
        [DescriptionAttribute("Nominal tile size to use for calculating optimum tile size.  Tile sizes +/- 100 pixels will be evaluated."), DefaultValue("")]
        public uint NominalTileSize
        {
            get { return m_mapsetconfig.MapsetAnalysis.NominalTileSize; }
            // A change calls Init on the analysis before the new size is stored, so the reset
            // cannot overwrite the new size. Setting the same value again skips the reset and
            // raises no event.
            set
            {
                // Exceptions raised by Init or by the assignment reach the caller.
                try
                {
                    if (m_mapsetconfig.MapsetAnalysis.NominalTileSize != value)
                    {
                        m_mapsetconfig.MapsetAnalysis.Init();
                        m_mapsetconfig.MapsetAnalysis.NominalTileSize = value;
						if (UpdatePropertyDisplay != null)
							UpdatePropertyDisplay();
                    }
                }
                catch (Exception except)
                {
                    throw except;
                }
            }
        }

        [DescriptionAttribute("Recommended segmentation of full resolution tiles."), CategoryAttribute("Analysis"), DefaultValue("")]
        public MapsetGroupSegmentation AnalysisGroupSegmentation
        {
            get { return m_mapsetconfig.MapsetAnalysis.GroupSegmentation; }
        }

        [DescriptionAttribute("Recommended number of sub-sampled mapsets layers."), CategoryAttribute("Analysis"), DefaultValue("")]
        public uint GroupLayers
        {
            get { return m_mapsetconfig.MapsetAnalysis.GroupLayers; }
        }

        [CategoryAttribute("Analysis"), DefaultValue("")]
        [DescriptionAttribute("Maximum upper threshold for the given mapset and cache size for full resolution tiles on a Windows Mobile device.  If a upper threshold greater than this size is specified sub-sampled mapsets will be created as part of the mapset group.")]
        public uint MaximumUpperThresholdWM
        {
            get { return m_mapsetconfig.MapsetAnalysis.MaxUpperThreshold; }
        }

        [DescriptionAttribute("Maximum upper threshold for the given mapset and cache size for full resolution tiles on a Windows Computer.  If a upper threshold greater than this size is specified sub-sampled mapsets will be created as part of the mapset group."), CategoryAttribute("Analysis"), DefaultValue("")]
        public uint MaximumUpperThresholdPC
        {
            // Both maximums come from one analysis value: the Windows Mobile figure returns it
            // unchanged, and this one divides it by four unless the mapset is an OSM mapset. For
            // example, MaxUpperThreshold 8000 gives 2000 here; integer division rounds down, so 10
            // gives 2.
            get
            {
                // if this is an Open Street Map mapset all sub-sapled groups should be the same size
                if (m_mapsetconfig.OSMMapset)
                    return m_mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
                else
                    return m_mapsetconfig.MapsetAnalysis.MaxUpperThreshold / 4;
            }
        }

        /// <summary>
        /// Unlike the other analysis values, this one is attached to the extent type converter.
        /// </summary>
        [DescriptionAttribute("Approximate number of tiles in full resolution mapset."), CategoryAttribute("Analysis"), DefaultValue("")]
        [TypeConverter(typeof(RectExtentTypeConverter))]
        public uint TilesPerMapset
        {
            get { return m_mapsetconfig.MapsetAnalysis.TileCount; }
        }

        [CategoryAttribute("Analysis"), DefaultValue(""),
        DescriptionAttribute("Approximate expected extent of mapset group (WGS 84).")]
        [TypeConverter(typeof(RectExtentTypeConverter))]
        public Extent ExpectedExtent
        {
            get { return m_mapsetconfig.MapsetAnalysis.Extent; }
        }

        [CategoryAttribute("Analysis"), DefaultValue(""),
        DescriptionAttribute("Analysis information about the source imagery.")]
        [TypeConverter(typeof(MapsetAnalysisTypeConverter))]
        public MapsetAnalysisWrapper MapsetAnalysis
        {
            get { return m_mapsetAnalysisWrapper; }
        }

        /// <summary>
        /// Marked read-only for display but still settable in code; the setter only writes when the
        /// value differs, and no event is raised.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [CategoryAttribute("Group")]
        [DescriptionAttribute("The numnber of layers in the entire mapset group."), DefaultValue("")]
        public uint NumLayers
        {
            get { return m_mapsetconfig.NumLayers; }
            set
            {
                if (m_mapsetconfig.NumLayers != value)
                {
                    m_mapsetconfig.NumLayers = value;
                }
            }
        }

        /// <summary>
        /// The group name is stored in the config's Group field, the same field that
        /// MapsetConfigWrapper.Group exposes.
        /// </summary>
        [ReadOnly(true)]
        [CategoryAttribute("Group")]
        [DescriptionAttribute("The group name."), DefaultValue("")]
        public string Name
        {
            get { return m_mapsetconfig.Group; }
            set
            {
                if (m_mapsetconfig.Group != value)
                {
                    m_mapsetconfig.Group = value;
                }
            }
        }

        [DescriptionAttribute("The type of segmentation for the entire mapset group."), CategoryAttribute("Group"), DefaultValue("")]
        public MapsetGroupSegmentation Segmentation
        {
            get { return m_mapsetconfig.GroupSegmentation; }
            // The value is stored before the event is raised, so handlers that read Segmentation
            // see the new value. Assigning the current value does nothing and raises no event.
            set
            {
                if (m_mapsetconfig.GroupSegmentation != value)
                {
                    m_mapsetconfig.GroupSegmentation = value;
					if (UpdateGroupSegmentation != null)
						UpdateGroupSegmentation(value);
                }
            }
        }

        [CategoryAttribute("Group"), DefaultValue("")]
        [DescriptionAttribute("The upper threshold for the entire mapset group.")]
        public uint UpperGroupThreshold
        {
            get { return m_mapsetconfig.UpperGroupThreshold; }
            // Stores, then notifies. The inequality check means a handler that sets the same value
            // back will not raise the event again.
            set
            {
                if (m_mapsetconfig.UpperGroupThreshold != value)
                {
                    m_mapsetconfig.UpperGroupThreshold = value;
					if (UpdateUpperGroupThreshold != null)
						UpdateUpperGroupThreshold(value);
                }
            }
        }

        [DescriptionAttribute("The lower threshold for the entire mapset group."), CategoryAttribute("Group"), DefaultValue("")]
        public uint LowerGroupThreshold
        {
            get { return m_mapsetconfig.LowerGroupThreshold; }
            // Same store-then-notify rule as the upper threshold. Nothing here checks that lower
            // stays below upper.
            set
            {
                if (m_mapsetconfig.LowerGroupThreshold != value)
                {
                    m_mapsetconfig.LowerGroupThreshold = value;
					if (UpdateLowerGroupThreshold != null)
						UpdateLowerGroupThreshold(value);
                }
            }
        }

        /// <summary>
        /// Returns the wrapper built over the config's GroupExtent, which is displayed through
        /// ExtentTypeConverter.
        /// </summary>
        [DescriptionAttribute("The extent of the entire mapset group (WGS 84)."), CategoryAttribute("Group")]
        [TypeConverter(typeof(ExtentTypeConverter))]
        public ExtentWrapper GroupExtent
        {
            get { return m_extentwrapperGroup; }
        }
        /// <summary>
        /// The 1 to 10 range and the meaning of zero are set out only in the description; the
        /// setter stores any value unchanged.
        /// </summary>
        [Browsable(true)]
        [CategoryAttribute("Runtime")]
        [DescriptionAttribute("The mapset rendering priority.  If two mapsets are within thresholds at the current scale the one with the highest priority will be loaded and displayed.\n\nPossible values 1 to 10.  One is the highest priority, 10 the lowest.  If zero the value is ignored at runtime."), DefaultValue("0")]
        public uint Priority
        {
            get { return m_mapsetconfig.Priority; }
            set { m_mapsetconfig.Priority = value; }
        }

        /// <summary>
        /// The recommended values 4, 9 and 25 are not enforced; any uint is stored.
        /// </summary>
        [CategoryAttribute("Runtime")]
        [DescriptionAttribute("The minimum cache size required to run the mapset efficiently on a mobile device.  Recommended settings are 4, 9 or 25")]
        [DefaultValue("4")]
        public uint MinCacheSize
        {
            get { return m_mapsetconfig.MinCacheSize; }
            set { m_mapsetconfig.MinCacheSize = value; }
        }

        [Browsable(true)]
        [CategoryAttribute("TileSize")]
        [DescriptionAttribute("The nominal width of a mapset tile."), DefaultValue("")]
        public uint Width
        {
            get { return m_mapsetconfig.TileSizeWidth; }
            set { m_mapsetconfig.TileSizeWidth = value; }
        }

        [Browsable(true)]
        [CategoryAttribute("TileSize")]
        [DescriptionAttribute("The nominal height of a mapset tile."), DefaultValue("")]
        public uint Height
        {
            get { return m_mapsetconfig.TileSizeHeight; }
            set { m_mapsetconfig.TileSizeHeight = value; }
        }

        [ReadOnly(true)]
        [Browsable(true)]
        [CategoryAttribute("Source")]
        [DescriptionAttribute("The horizontal pixel size of the mapset (meters/pixel)."), DefaultValue("")]
        public double PixelSizeX
        {
            get { return m_mapsetconfig.PixelSizeX; }
            set { m_mapsetconfig.PixelSizeX = value; }
        }

        [ReadOnly(true)]
        [Browsable(true)]
        [CategoryAttribute("Source")]
        [DescriptionAttribute("The vertical pixel size of the mapset (meters/pixel)."), DefaultValue("")]
        public double PixelSizeY
        {
            get { return m_mapsetconfig.PixelSizeY; }
            set { m_mapsetconfig.PixelSizeY = value; }
        }

        [DescriptionAttribute("The datum of the source imagery."), CategoryAttribute("Source"), DefaultValue("Unknown")]
        public SourceDatum Datum
        {
            get { return m_mapsetconfig.Datum; }
            set { m_mapsetconfig.Datum = value; }
        }

        [ReadOnly(true)]
        [CategoryAttribute("Source")]
        [DescriptionAttribute("The source imagery type."), DefaultValue("Unknown")]
        public ImageType ImageType
        {
            get { return m_mapsetconfig.SourceImageType; }
            set { m_mapsetconfig.SourceImageType = value; }
        }

		/// <summary>
		/// Not shown in the grid; a plain field on the wrapper that callers can set.
		/// </summary>
		[Browsable(false)]
		public string	SuggestedSourceDirectory
		{
			get{return m_strSuggestedSourceDirectory;}
			set{m_strSuggestedSourceDirectory=value;}
		}

        /// <summary>
        /// SourceDirectoryEditor serves as both the type converter and the UI editor used to pick
        /// this path in the grid.
        /// </summary>
        [Browsable(true)]
        [CategoryAttribute("Source")]
        [DescriptionAttribute("The full directory path to the original imagery."), DefaultValue("")]
		[TypeConverter(typeof(SourceDirectoryEditor))]
		[Editor(typeof(SourceDirectoryEditor),typeof(System.Drawing.Design.UITypeEditor))]
        public string SourceDirectory
        {
            get { return m_mapsetconfig.SourceDirectory; }
            set { m_mapsetconfig.SourceDirectory = value; }
        }


		/// <summary>
		/// Read-only in the grid, but code can still assign it through the setter.
		/// </summary>
		[ReadOnly(true)]
		[DescriptionAttribute("The user domain name of the PC that created the mapset."), CategoryAttribute("Source"), DefaultValue("")]
		public string SystemID
		{
			get{return m_mapsetconfig.SystemID;}
			set{m_mapsetconfig.SystemID=value;}
		}



		/// <summary>
		/// Passes straight through to the config value; the setter exists for code, while the grid
		/// shows it as read-only.
		/// </summary>
		[ReadOnly(true)]
		[CategoryAttribute("Source"), DefaultValue("")]
		[DescriptionAttribute("The date and time when mapset creation was started.")]
		public DateTime CompletionDateTime
		{
			get{return m_mapsetconfig.CompletionDateTime;}
			set{m_mapsetconfig.CompletionDateTime=value;}
		}


        /// <summary>
        /// After this call every property reads the config returned by the other wrapper's
        /// MapsetConfig(). The analysis wrapper is refreshed in place, and both extent wrappers are
        /// rebuilt, since the old ones were built from the previous config. The world file,
        /// projection file and SuggestedSourceDirectory keep their current values. A null argument
        /// throws before anything changes.
        /// </summary>
        public void CopyFrom(MapsetConfigWrapper mapsetconfigwrapper)
        {
			m_mapsetconfig=mapsetconfigwrapper.MapsetConfig();
			m_mapsetAnalysisWrapper.CopyFrom(m_mapsetconfig.MapsetAnalysis);
			m_extentwrapper = new ExtentWrapper(m_mapsetconfig.Extent);
			m_extentwrapperGroup = new ExtentWrapper(m_mapsetconfig.GroupExtent);
        }
    }

    /// <summary>
    /// Adds per-mapset fields such as name, sampling, segment and device thresholds. The group
    /// threshold and segmentation properties are redeclared without the base change check or
    /// events, so calls made through a MapsetConfigWrapper reference write silently, while calls
    /// through a MapsetGroupWrapper reference still notify.
    /// </summary>
    public class MapsetConfigWrapper : MapsetGroupWrapper
    {

        [DefaultValue(""),
        Browsable(true),
        CategoryAttribute("Name"),
        DescriptionAttribute("The name of the mapset.")]
        public string Mapset
        {
            // The mapset name is a separate config field from the group name that the base class
            // exposes as Name.
            get { return m_mapsetconfig.MapsetName; }
            set { m_mapsetconfig.MapsetName = value; }
        }

        /// <summary>
        /// Reads and writes the same config field as the base Name property, under a different
        /// label and category.
        /// </summary>
        [DefaultValue(""),
         ReadOnly(true),
        Browsable(true),
        CategoryAttribute("Group"),
        DescriptionAttribute("The name of the mapset group.")]
        public string Group
        {
            get { return m_mapsetconfig.Group; }
            set { m_mapsetconfig.Group = value; }
        }


		/// <summary>
		/// Exposed as a string, while the config holds a bool. The getter returns the bool's
		/// ToString() form, and the setter converts with Convert.ToBoolean, which accepts "True" or
		/// "False" in any letter case, returns false for null, and throws FormatException for any
		/// other text.
		/// </summary>
		[ReadOnly(true)]
		[DescriptionAttribute("If true this mapset was generated from an Open Street Map download"), CategoryAttribute("Group"), DefaultValue("")]
		public string OSMMapset
		{
			get{return m_mapsetconfig.OSMMapset.ToString();}
			set{m_mapsetconfig.OSMMapset=Convert.ToBoolean(value);}
		}


        [Browsable(true),
        CategoryAttribute("Group"),
        ReadOnly(true),
        DefaultValue(""),
        DescriptionAttribute("The copyright notice for the source imagery")]
        public string Copyright
        {
            get { return m_mapsetconfig.CopyrightNotice; }
            set { m_mapsetconfig.CopyrightNotice = value; }
        }

        /// <summary>
        /// Hides the base property: it writes on every call and never raises
        /// UpdateUpperGroupThreshold.
        /// </summary>
        [DefaultValue(""), ReadOnly(true),
        Browsable(true),
        CategoryAttribute("Group"),
        DescriptionAttribute("The upper threshold for the entire mapset group.")]
        public uint UpperGroupThreshold
        {
            get { return m_mapsetconfig.UpperGroupThreshold; }
            set
            {
                 m_mapsetconfig.UpperGroupThreshold = value;
            }
        }

        /// <summary>
        /// Hides the base property: it writes on every call and never raises
        /// UpdateLowerGroupThreshold.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("Group"),
        DefaultValue(""),
        ReadOnly(true),
        DescriptionAttribute("The lower threshold for the entire mapset group.")]
        public uint LowerGroupThreshold
        {
            get { return m_mapsetconfig.LowerGroupThreshold; }
            set
            {
                 m_mapsetconfig.LowerGroupThreshold = value;
            }
        }

        /// <summary>
        /// Hides the base property: it stores the value unconditionally and never raises
        /// UpdateGroupSegmentation.
        /// </summary>
        [DefaultValue(""), ReadOnly(true),
        Browsable(true),
        CategoryAttribute("Group"),
        DescriptionAttribute("The type of segmentation for the entire mapset group.")]
        public MapsetGroupSegmentation Segmentation
        {
            get { return m_mapsetconfig.GroupSegmentation; }
            set
            {
                 m_mapsetconfig.GroupSegmentation = value;
            }
        }

        /// <summary>
        /// Passes the subsampling ratio straight through to the config, with no range check.
        /// </summary>
        [DefaultValue(""),ReadOnly(true),
        Browsable(true),
        CategoryAttribute("Group"),
        DescriptionAttribute("The image subsampling ratio for this mapset in a group.")]
		public uint Sampling
        {
            get { return m_mapsetconfig.Sampling; }
            set
            {
                 m_mapsetconfig.Sampling = value;
            }              
        }

        /// <summary>
        /// The segment type is nested in MapsetConfig; the value is stored as given.
        /// </summary>
        [DefaultValue(""),Browsable(true),ReadOnly(true),
        CategoryAttribute("Group"),
        DescriptionAttribute("The location of the segment of the group extent this mapset covers.")]
        public MapsetConfig.GroupSegment Segment
        {
            get { return m_mapsetconfig.Segment; }
            set
            {

                 m_mapsetconfig.Segment = value;
            }
        }

        /// <summary>
        /// Returns the extent wrapper built over the config's Extent, either in the base
        /// constructor or in CopyFrom.
        /// </summary>
        [Browsable(true)]
        [CategoryAttribute("Location"),
        DescriptionAttribute("The extent of the mapset (WGS 84)."),
        TypeConverter(typeof(ExtentTypeConverter))]
        public ExtentWrapper Extent
        {
            get { return m_extentwrapper; }
        }

        /// <summary>
        /// As the description notes, zero means the threshold is ignored at runtime; the setter
        /// stores zero like any other value.
        /// </summary>
        [Browsable(true)]
        [CategoryAttribute("Thresholds")]
        [DescriptionAttribute("The upper threshold of this mapset on a Windows Mobile device.  If zero the value is ignored at runtime."), DefaultValue("")]
        public uint UpperWM
        {
            get { return m_mapsetconfig.UpperThresholdWM; }
            set
            {
                 m_mapsetconfig.UpperThresholdWM = value;
            }
        }

        /// <summary>
        /// Pairs with UpperWM; nothing here checks that the two values are ordered.
        /// </summary>
        [Browsable(true)]
        [CategoryAttribute("Thresholds")]
        [DescriptionAttribute("The lower threshold of this mapset on a Windows Mobile device.  If zero the value is ignored at runtime."), DefaultValue("")]
        public uint LowerWM
        {
            get { return m_mapsetconfig.LowerThresholdWM; }
            set
            {
                 m_mapsetconfig.LowerThresholdWM = value;
            }
        }

        /// <summary>
        /// Stored independently of MaximumUpperThresholdPC; nothing here keeps it under that
        /// maximum.
        /// </summary>
        [Browsable(true)]
        [CategoryAttribute("Thresholds")]
        [DescriptionAttribute("The upper threshold of this mapset on a Windows Computer.  If zero the value is ignored at runtime."), DefaultValue("")]
        public uint UpperPC
        {
            get { return m_mapsetconfig.UpperThresholdPC; }
            set
            {
                 m_mapsetconfig.UpperThresholdPC = value;
            }
        }

        /// <summary>
        /// Pairs with UpperPC, with the same zero rule and no ordering check.
        /// </summary>
        [DefaultValue(""),Browsable(true)]
        [CategoryAttribute("Thresholds")]
        [DescriptionAttribute("The lower threshold of this mapset on a Windows Computer.  If zero the value is ignored at runtime.")]
        public uint LowerPC
        {
            get { return m_mapsetconfig.LowerThresholdPC; }
            set
            {
                 m_mapsetconfig.LowerThresholdPC = value;
            }
        }

        /// <summary>
        /// Has no work of its own; the base constructor has already built the config and its
        /// wrappers.
        /// </summary>
        public MapsetConfigWrapper()
        {
        }
    }




}
