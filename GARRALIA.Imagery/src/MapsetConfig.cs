/*
 * Keeps the settings of one imagery mapset in memory and moves them to and from an XML file whose
 * root is Mapsets and whose entries are Mapset elements keyed by a Name attribute ending in
 * ".set". Read first resets the object through Init, then finds the single entry named after the
 * file and copies each recognised child element into fields, passing some of them on to the object
 * held in m_mapsetAnalysis. Write makes sure the file exists through CreateEmptyMapsetFile,
 * removes every entry with the same name, appends a freshly built one and saves the whole
 * document. Property setters change one field at a time and raise Dirty, which Init, a successful
 * Read and a successful Write clear again. The copy constructor builds a derived mapset that
 * reuses the source's analysis object.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;


namespace GARRALIA.Imagery
{
    /// <summary>
    /// Holds one mapset's settings as read from or written to a "Mapsets" XML file, and tracks
    /// unsaved edits in Dirty. Several setters and Read also push values into the linked
    /// MapsetAnalysis so it stays in step with this object.
    /// </summary>
    public class MapsetConfig
    {
        /// <summary>
        /// Values stored in the Segment element of a mapset entry: C plus eight compass directions,
        /// with Unknown for not set. Read maps the text to these values by exact name, and Write
        /// stores them with ToString, so renaming a member changes what is written to and accepted
        /// from the file.
        /// </summary>
        public enum GroupSegment
        {
            /// <summary>
            /// Unknown is the starting value and is written as an empty Value attribute. Read also
            /// turns empty or unrecognised Segment text into it.
            /// </summary>
            Unknown,
            C,
            N,
            NE,
            E,
            SE,
            S,
            SW,
            W,
            NW
        };

        /// <summary>
        /// Becomes true only at the end of a Read that found exactly one matching entry and handled
        /// all its children without an exception. Init and the copy constructor set it to false,
        /// and Write leaves it as it is.
        /// </summary>
        private bool m_bValidSourceMapset = false;


        /// <summary>
        /// Backs Zone. Read passes the value it reads to the analysis, but the Zone setter does
        /// not.
        /// </summary>
        private int m_iZone;
        /// <summary>
        /// The WM and PC thresholds come from the top-level Thresholds element, either from the
        /// older Upper and Lower pair or from the four named elements. Write always stores the four
        /// named ones as plain numbers, 0 included.
        /// </summary>
        private uint m_uiUpperThresholdWM;
        private uint m_uiLowerThresholdWM;
        private uint m_uiUpperThresholdPC;
        private uint m_uiLowerThresholdPC;
        /// <summary>
        /// Group thresholds come from Group/Thresholds/Upper and Lower. Only the upper one reaches
        /// the analysis, and only during Read.
        /// </summary>
        private uint m_uiUpperGroupThreshold;
        private uint m_uiLowerGroupThreshold;
        /// <summary>
        /// Raised by a setter that really changes a value and by the copy constructor.
        /// BaseDirectory and ClearCompletionDateTime never raise it. It is cleared by Init, at the
        /// end of a successful Read and after Write has saved.
        /// </summary>
        private bool m_bDirty = false;
        /// <summary>
        /// A priority of 0 is written as an empty Value and read back as 0, so both forms
        /// round-trip to the same number.
        /// </summary>
        private uint m_uiPriority = 0;

        /// <summary>
        /// Both segment fields start as Unknown. Unknown is written as an empty Value, and empty or
        /// unrecognised text reads back as Unknown.
        /// </summary>
        private GroupSegment m_groupsegment = GroupSegment.Unknown;
        private MapsetGroupSegmentation m_groupsegmentation = MapsetGroupSegmentation.Unknown;

        /// <summary>
        /// Written only when true. When the element is absent, Read keeps the false that Init set.
        /// </summary>
        private bool m_bOSMMapset = false;

        /// <summary>
        /// Set by Read, Write and the copy constructor, and cleared by Init. The property has no
        /// setter, so the path changes only through those.
        /// </summary>
        private string m_strMapsetXMLFilePath = "";
        /// <summary>
        /// Not part of the XML data. Init leaves it alone, Write does not store it, and only the
        /// copy constructor and the BaseDirectory setter assign it.
        /// </summary>
        private string m_strMapsetBaseDirectory = "";
        /// <summary>
        /// Read derives this from the file name, while Write takes it from its argument. The entry
        /// name in the file is this value with ".set" appended.
        /// </summary>
        private string m_strMapsetName = "";

        /// <summary>
        /// The mapset's own coverage, filled from the top-level Extent element. m_extentGroup below
        /// is filled from Group/Extent. Write stores each of the two as four plain numbers.
        /// </summary>
        private Extent m_extent = new Extent();
        private Extent m_extentGroup = new Extent();
        private string m_strGroup = "";
        /// <summary>
        /// Sampling and layer count start at 1. The copy constructor takes them from its arguments
        /// rather than from the source.
        /// </summary>
        private uint m_uiSampling = 1;
        private uint m_uiNumLayers = 1;
        private string m_strCopyrightNotice = "";
        /// <summary>
        /// Besides Init and Read, the MinCacheSize setter also passes this value to the analysis.
        /// </summary>
        private uint m_uiMinCacheSize = 9;
        private double m_dblPixelSizeX;
        private double m_dblPixelSizeY;
        /// <summary>
        /// Kept equal to the analysis's ImagerySourceDirectory by the setter, Init and Read. The
        /// copy constructor copies it without touching the analysis.
        /// </summary>
        private string m_strSourceDirectory = "";
        private SourceDatum m_source_datum;
        private ImageType m_imagetype;
        /// <summary>
        /// Backs CompletionDateTime. The default DateTime value marks the time as not set: Write
        /// stores it as an empty Value, and Read turns an empty Value back into it.
        /// </summary>
        private DateTime m_datetimeCreation = new DateTime();

        /// <summary>
        /// Always written, escaped, even when empty. Read takes the raw attribute text.
        /// </summary>
        private string m_strSystemID = "";

        /// <summary>
        /// Tile sizes start at 0 and are written as empty Values while 0. They are not passed to
        /// the analysis.
        /// </summary>
        private uint m_uiTileSizeWidth;
        private uint m_uiTileSizeHeight;

        /// <summary>
        /// Each instance gets its own analysis object here. Only the copy constructor replaces it,
        /// with the source's object.
        /// </summary>
        private MapsetAnalysis m_mapsetAnalysis = new MapsetAnalysis();

        /// <summary>
        /// Init runs after the field initializers, so a new object starts clean with
        /// ValidSourceMapset false, and the analysis is reset and given an empty source directory
        /// from the start.
        /// </summary>
        public MapsetConfig()
        {
            Init();
        }

        /// <summary>
        /// Builds a new mapset from an existing one and takes most settings from it. The name, file
        /// path, sampling, layer count and segment come from the arguments. The own extent and
        /// completion time start empty, and the object starts dirty because it has never been
        /// saved.
        /// </summary>
        public MapsetConfig(MapsetConfig mapsetconfig, string strMapsetXMLFilePath, string strMapsetName, uint uiSampling, uint uiNumLayers, GroupSegment groupsegment)
        {
            // Fields are assigned directly rather than through setters, so no value is pushed into
            // an analysis object here, and Dirty is set once, explicitly, further down.
            m_strMapsetXMLFilePath = strMapsetXMLFilePath;
            m_strMapsetBaseDirectory = mapsetconfig.BaseDirectory;
            // The new mapset has not been read from a file, so it is not marked as a valid source.
            m_bValidSourceMapset = false;


            m_strMapsetName = strMapsetName;
            // The zone and all six thresholds are copied unchanged from the source, and no
            // ordering between upper and lower values is checked.
            m_iZone = mapsetconfig.Zone;
            m_uiUpperThresholdWM = mapsetconfig.UpperThresholdWM;
            m_uiLowerThresholdWM = mapsetconfig.LowerThresholdWM;
            m_uiUpperThresholdPC = mapsetconfig.UpperThresholdPC;
            m_uiLowerThresholdPC = mapsetconfig.LowerThresholdPC;
            m_uiUpperGroupThreshold = mapsetconfig.UpperGroupThreshold;
            m_uiLowerGroupThreshold = mapsetconfig.LowerGroupThreshold;
            // The own extent starts empty, since each derived mapset covers its own area. Only the
            // group extent is taken from the source.
            m_extent = new Extent();
            // This assigns the source's group Extent directly. If Extent is a reference type, both
            // objects then share it, and Init or Read on one would reset the other's group extent.
            m_extentGroup = mapsetconfig.GroupExtent;
            // Marked dirty so that a caller checking Dirty knows the derived mapset still needs a
            // Write.
            m_bDirty = true;
            m_uiPriority = mapsetconfig.Priority;
            m_strCopyrightNotice = mapsetconfig.CopyrightNotice;
            m_bOSMMapset = mapsetconfig.OSMMapset;
            m_strGroup = mapsetconfig.Group;
            // Sampling and layer count are used as given. Nothing checks them, so 0 passes
            // through, and Write will later store it as an empty Value.
            m_uiSampling = uiSampling;
            m_uiNumLayers = uiNumLayers;
            // The segment comes from the argument, while the segmentation two lines below is
            // copied from the source. Nothing here checks that the two fit each other.
            m_groupsegment = groupsegment;
            m_groupsegmentation = mapsetconfig.GroupSegmentation;
            m_uiMinCacheSize = mapsetconfig.MinCacheSize;
            m_dblPixelSizeX = mapsetconfig.PixelSizeX;
            m_dblPixelSizeY = mapsetconfig.PixelSizeY;
            m_strSourceDirectory = mapsetconfig.SourceDirectory;
            // The completion time is reset to the default DateTime, which Write treats as "not
            // set" and stores as an empty value.
            m_datetimeCreation = new DateTime();
            // The system ID, datum, image type and tile sizes are copied as they are. The
            // completion time above is not copied.
            m_strSystemID = mapsetconfig.SystemID;
            m_source_datum = mapsetconfig.Datum;
            m_imagetype =mapsetconfig.SourceImageType;
            
            m_uiTileSizeWidth = mapsetconfig.TileSizeWidth;
            m_uiTileSizeHeight = mapsetconfig.TileSizeHeight;
            // The analysis object is shared with the source mapset, not copied. Setters on either
            // mapset, such as SourceDirectory, MinCacheSize and SourceImageType, change the same
            // analysis.
            m_mapsetAnalysis = mapsetconfig.m_mapsetAnalysis;
           
        }

        /// <summary>
        /// The backing field is assigned only by its initializer and by the copy constructor, so
        /// this property returns the same analysis for the whole life of the object.
        /// </summary>
        public MapsetAnalysis MapsetAnalysis
        {
            get { return m_mapsetAnalysis; }
        }

        /// <summary>
        /// Every setter below follows one rule: it only assigns and marks the object dirty when the
        /// value really changes. Assigning an equal value leaves Dirty unchanged.
        /// </summary>
        public int Zone
        {
            get { return m_iZone; }
            // Unlike Read, this setter does not pass the new zone to the analysis.
            set
            {
                if (m_iZone != value)
                {
                    m_iZone = value;
                    m_bDirty = true;
                }
            }
        }

        public string SourceDirectory
        {
            get { return m_strSourceDirectory; }
            set
            {
                // String comparison here is ordinal equality, so a change of case alone, such as
                // from "D:\Maps" to "D:\maps", counts as a change and is passed on.
                if (m_strSourceDirectory != value)
                {
                    m_strSourceDirectory = value;
                    // Kept in step with the analysis object, which works from the same source
                    // imagery directory.
                    m_mapsetAnalysis.ImagerySourceDirectory = m_strSourceDirectory;
                    m_bDirty = true;
                }
            }
        }

        public string SystemID
        {
            get { return m_strSystemID; }
            // Write always stores the ID, escaped, even when it is empty.
            set
            {
                if (m_strSystemID != value)
                {
                    m_strSystemID = value;
                    m_bDirty = true;
                }
            }
        }

        public DateTime CompletionDateTime
        {
            get { return m_datetimeCreation; }

            // DateTime equality compares ticks only, so a value that differs just in its Kind
            // counts as equal and is neither stored nor marks the object dirty.
            set
            {
                if (m_datetimeCreation != value)
                {
                    m_datetimeCreation = value;
                    m_bDirty = true;
                }
            }
        }

        public uint TileSizeWidth
        {
            get { return m_uiTileSizeWidth; }
            // No range check is made. A width of 0 is accepted and means not set, because Write
            // then stores an empty Value, which Read turns back into 0.
            set
            {
                if (m_uiTileSizeWidth != value)
                {
                    m_uiTileSizeWidth = value;
                    m_bDirty = true;
                }
            }
        }

        public uint TileSizeHeight
        {
            get { return m_uiTileSizeHeight; }
            // Same rules as TileSizeWidth: 0 is written empty and read back as 0.
            set
            {
                if (m_uiTileSizeHeight != value)
                {
                    m_uiTileSizeHeight = value;
                    m_bDirty = true;
                }
            }
        }



        public uint UpperThresholdWM
        {
            get { return m_uiUpperThresholdWM; }
            // No ordering between upper and lower thresholds is enforced here or in Read. Each
            // value is stored as given.
            set
            {
                if (m_uiUpperThresholdWM != value)
                {
                    m_uiUpperThresholdWM = value;
                    m_bDirty = true;
                }
            }
        }



        public uint LowerThresholdWM
        {
            get { return m_uiLowerThresholdWM; }
            set
            {
                if (m_uiLowerThresholdWM != value)
                {
                    m_uiLowerThresholdWM = value;
                    m_bDirty = true;
                }
            }
        }



        public uint UpperThresholdPC
        {
            get { return m_uiUpperThresholdPC; }
            // The PC pair is set separately here, whereas Read's older Upper and Lower elements
            // fill the WM and PC values together.
            set
            {
                if (m_uiUpperThresholdPC != value)
                {
                    m_uiUpperThresholdPC = value;
                    m_bDirty = true;
                }
            }
        }



        public uint LowerThresholdPC
        {
            get { return m_uiLowerThresholdPC; }
            set
            {
                if (m_uiLowerThresholdPC != value)
                {
                    m_uiLowerThresholdPC = value;
                    m_bDirty = true;
                }
            }
        }


        public uint UpperGroupThreshold
        {
            get { return m_uiUpperGroupThreshold; }
            // Unlike Read, this setter does not pass the value on to the analysis's
            // DesiredUpperThreshold.
            set
            {
                if (m_uiUpperGroupThreshold != value)
                {
                    m_uiUpperGroupThreshold = value;
                    m_bDirty = true;
                }
            }
        }

        public uint LowerGroupThreshold
        {
            get { return m_uiLowerGroupThreshold; }
            set
            {
                if (m_uiLowerGroupThreshold != value)
                {
                    m_uiLowerGroupThreshold = value;
                    m_bDirty = true;
                }
            }
        }

        public uint Priority
        {
            get { return m_uiPriority; }
            // Priority 0 is written as an empty Value. Any other number is written as it is.
            set
            {
                if (m_uiPriority != value)
                {
                    m_uiPriority = value;
                    m_bDirty = true;
                }
            }
        }

        public string Group
        {
            get { return m_strGroup; }
            // Write reads Length of this string, so it needs a non-null value by the time Write
            // runs.
            set
            {
                if (m_strGroup != value)
                {
                    m_strGroup = value;
                    m_bDirty = true;
                }
            }
        }

        public string CopyrightNotice
        {
            get { return m_strCopyrightNotice; }
            // Like Group, Write reads Length of this string, so a non-null value is expected when
            // saving.
            set
            {
                if (m_strCopyrightNotice != value)
                {
                    m_strCopyrightNotice = value;
                    m_bDirty = true;
                }
            }
        }

        public bool OSMMapset
        {
            get { return m_bOSMMapset; }
            // Write emits the OSMMapset element only for true. Setting false and saving therefore
            // drops the element, and Read then keeps the false default.
            set
            {
                if (m_bOSMMapset != value)
                {
                    m_bOSMMapset = value;
                    m_bDirty = true;
                }
            }
        }





        public uint Sampling
        {
            get { return m_uiSampling; }
            // A value of 0 round-trips through an empty Value. An absent Sampling element, in
            // contrast, leaves the Init default of 1.
            set
            {
                if (m_uiSampling != value)
                {
                    m_uiSampling = value;
                    m_bDirty = true;
                }
            }
        }





        public uint NumLayers
        {
            get { return m_uiNumLayers; }
            // Stored in the file as Group/Layers, not as a child of Mapset.
            set
            {
                if (m_uiNumLayers != value)
                {
                    m_uiNumLayers = value;
                    m_bDirty = true;
                }
            }
        }


        public GroupSegment Segment
        {
            get { return m_groupsegment; }
            // Stored as Segment, a direct child of Mapset. The segmentation scheme below is stored
            // inside Group.
            set
            {
                if (m_groupsegment != value)
                {
                    m_groupsegment = value;
                    m_bDirty = true;
                }
            }
        }

        public MapsetGroupSegmentation GroupSegmentation
        {
            get { return m_groupsegmentation; }
            // Stored as Group/Segmentation. Read accepts only five names for it, and any other
            // text reads back as Unknown.
            set
            {
                if (m_groupsegmentation != value)
                {
                    m_groupsegmentation = value;
                    m_bDirty = true;
                }
            }
        }
        public uint MinCacheSize
        {
            get { return m_uiMinCacheSize; }
            // As with the other setters, an equal value changes nothing, and the analysis is not
            // told again.
            set
            {
                if (m_uiMinCacheSize != value)
                {
                    m_uiMinCacheSize = value;
                    // The analysis is given the same cache size whenever it changes here, and Read
                    // does the same.
                    m_mapsetAnalysis.CacheSize = m_uiMinCacheSize;
                    m_bDirty = true;
                }
            }
        }


        public double PixelSizeX
        {
            get { return m_dblPixelSizeX; }
            // The test is exact. For example, 0.1 + 0.2 and 0.3 differ in the last bit, so
            // assigning one after the other counts as a change and marks the object dirty.
            set
            {
                if (m_dblPixelSizeX != value)
                {
                    m_dblPixelSizeX = value;
                    m_bDirty = true;
                }
            }
        }
        public double PixelSizeY
        {
            get { return m_dblPixelSizeY; }
            set
            {
                if (m_dblPixelSizeY != value)
                {
                    m_dblPixelSizeY = value;
                    m_bDirty = true;
                }
            }
        }

        public SourceDatum Datum
        {
            get { return m_source_datum; }
            // Unlike Read, this setter does not pass the datum to the analysis.
            set
            {
                if (m_source_datum != value)
                {
                    m_source_datum = value;
                    m_bDirty = true;
                }
            }
        }

        public ImageType SourceImageType
        {
            get { return m_imagetype; }
            // The analysis receives the type only when it differs from the stored one.
            set
            {
                if (m_imagetype != value)
                {
                    m_imagetype = value;
                    // The analysis needs the source image type, so it is updated together with
                    // this field.
                    m_mapsetAnalysis.ImageType = m_imagetype;
                    m_bDirty = true;
                }
            }
        }

        /// <summary>
        /// The setter compares the four edges by value instead of comparing references. An extent
        /// with equal edges therefore neither replaces the stored one nor sets Dirty.
        /// </summary>
        public Extent Extent
        {
            get { return m_extent; }
            set
            {
                // Exact double comparison is used here, so any change in the last bit of an edge
                // counts as a change.
                if (m_extent.dblBottom != value.dblBottom ||
                    m_extent.dblLeft != value.dblLeft ||
                    m_extent.dblRight != value.dblRight ||
                    m_extent.dblTop != value.dblTop)
                {
                    m_extent = value;
                    m_bDirty = true;
                }
            }
        }



        public Extent GroupExtent
        {
            get { return m_extentGroup; }
            // Uses the same edge-by-edge test as Extent. The value is saved under Group/Extent
            // rather than at the top level.
            set
            {
                if (m_extentGroup.dblBottom != value.dblBottom ||
                    m_extentGroup.dblLeft != value.dblLeft ||
                    m_extentGroup.dblRight != value.dblRight ||
                    m_extentGroup.dblTop != value.dblTop)
                {
                    m_extentGroup = value;
                    m_bDirty = true;
                }
            }
        }

        /// <summary>
        /// Resets every setting to its default and clears Dirty and ValidSourceMapset.
        /// BaseDirectory is not reset. Read calls this first, so values missing from the file keep
        /// these defaults.
        /// </summary>
        public void Init()
        {
            // The file path is cleared as well, so Read sets it again right after calling this
            // method.
            m_strMapsetXMLFilePath = "";
            m_bValidSourceMapset = false;

            m_strMapsetName = "";
          
            // The zone, all six thresholds and the priority go back to 0. Write stores the zone
            // and thresholds as 0 and the priority as an empty Value.
            m_iZone = 0;
            m_uiUpperThresholdWM = 0;
            m_uiLowerThresholdWM = 0;
            m_uiUpperThresholdPC = 0;
            m_uiLowerThresholdPC = 0;
            m_uiUpperGroupThreshold = 0;
            m_uiLowerGroupThreshold = 0;        
            m_uiPriority = 0;
            // The default minimum cache size is 9, the same as the field initializer. An empty
            // MinCacheSize value in a file still reads as 0.
            m_uiMinCacheSize = 9;
            m_dblPixelSizeX = 0.0;
            m_dblPixelSizeY = 0.0;
            m_strGroup = "";
            // Sampling and layer count default to 1 here, but Read sets them to 0 when the file
            // gives an empty value.
            m_uiSampling = 1;
            m_uiNumLayers = 1;
            // Both segment values go back to Unknown, the value Write stores as an empty
            // attribute.
            m_groupsegment = GroupSegment.Unknown;
            m_groupsegmentation = MapsetGroupSegmentation.Unknown;
            m_bOSMMapset = false;
            
            m_strCopyrightNotice = "";
            // The existing Extent objects are zeroed in place instead of being replaced, so
            // anything sharing them sees the reset too.
            m_extent.dblBottom = 0.0;
            m_extent.dblLeft = 0.0;
            m_extent.dblRight = 0.0;
            m_extent.dblTop = 0.0;
            m_extentGroup.dblBottom = 0.0;
            m_extentGroup.dblLeft = 0.0;
            m_extentGroup.dblRight = 0.0;
            m_extentGroup.dblTop = 0.0;
            // Tile sizes go back to 0, which Write stores as empty Values.
            m_uiTileSizeWidth = 0;
            m_uiTileSizeHeight = 0;
            m_strSourceDirectory = "";
            // The analysis is reset together with this object and then given the now empty source
            // directory.
            m_mapsetAnalysis.Init();
            m_mapsetAnalysis.ImagerySourceDirectory = m_strSourceDirectory;
            // The default DateTime is the value Write treats as no completion time.
            m_datetimeCreation = new DateTime();

            m_strSystemID = "";
            // A freshly reset object has nothing unsaved.
            m_bDirty = false;
          
         
        }

        /// <summary>
        /// Resets the completion time to the default without marking the object dirty, unlike the
        /// CompletionDateTime setter.
        /// </summary>
        public void ClearCompletionDateTime()
        {
            m_datetimeCreation = new DateTime();
        }

        /// <summary>
        /// Loads the settings for one mapset from the XML file at strPath and returns whether it
        /// was loaded. It returns false, with defaults in place, when the file does not exist. Any
        /// other failure, such as a wrong root element, no match, duplicate matches or an
        /// unparsable value, is rethrown as one exception that names the file.
        /// </summary>
        public bool Read(string strPath)
        {
            // Reset first, so that nothing from an earlier read survives, and so that elements
            // absent from the file leave their defaults.
            Init();

            // The path is stored before the existence check, so MapsetXMLFilePath reports it even
            // when Read returns false or throws.
            m_strMapsetXMLFilePath = strPath;
            
            try
            {
                // File.Exists returns false rather than throwing for a path that cannot be
                // checked, so such a path also takes this early return.
                if (!File.Exists(strPath))
                {
                    // ValidSourceMapset is still false from Init at this point, so a missing file
                    // returns false and does not throw.
                    return m_bValidSourceMapset;
                }

                // Load parses the whole file. Malformed XML throws here, and the catch below wraps
                // that error like any other.
                XmlDocument mapsetDoc = new XmlDocument();
                mapsetDoc.Load(m_strMapsetXMLFilePath);

                XmlElement root = mapsetDoc.DocumentElement;
                // Only the root element name is checked. Children other than Mapset elements are
                // ignored by the query below.
                if (root.Name != "Mapsets")
                {
                    throw new Exception(m_strMapsetXMLFilePath + " is not a Mapsets XML file.");
                }

                // The mapset name is the file name without its folder and last extension. For
                // example, "C:\maps\area1.xml" gives "area1". A path with no "." makes Substring
                // throw, and the catch below reports that as a read failure.
                m_strMapsetName = strPath.Substring(0, strPath.LastIndexOf("."));
                // Only the folder separator of the platform counts here. If none is found,
                // LastIndexOf returns -1 and the whole string is kept.
                m_strMapsetName = m_strMapsetName.Substring(m_strMapsetName.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                // Inside the file, the mapset is identified by its name with ".set" added, for
                // example Name='area1.set'. The name is quoted with double quotes in the XPath, so
                // a name containing an apostrophe still matches.
                string strSubnodePath = "Mapset[@Name=\"" + m_strMapsetName + ".set" + "\"]";
                // The XPath is relative to the root, so only Mapset elements that are direct
                // children of Mapsets can match.
                XmlNodeList mapsets = root.SelectNodes(strSubnodePath);

                // Exactly one matching mapset is required. Zero matches and more than one match
                // both raise an error.
                switch (mapsets.Count)
                {
                    case 0:
                        throw new Exception("Invalid mapset name: " + m_strMapsetXMLFilePath);
                    case 1:
                        {
                            // If the read fails after this point, the fields filled so far keep
                            // their new values, ValidSourceMapset stays false and Dirty stays
                            // false from Init.
                            XmlNode mapset = mapsets[0];
                            // Child elements are handled in document order. If an element appears
                            // twice, the later one wins.
                            foreach (XmlNode vertnode in mapset)
                            {

                                // Comment and whitespace nodes also appear in this loop, but their
                                // names match no branch, so they are skipped like unknown
                                // elements.
                                if (vertnode.Name == "Zone")
                                {
                                    XmlElement elementZone = (XmlElement)vertnode;
                                    // GetAttribute returns an empty string when the attribute is
                                    // missing, so a missing Value is treated the same as an empty
                                    // one here and in every branch below.
                                    string strValue = elementZone.GetAttribute("Value");
                                    // An empty Value attribute means "not set" and gives 0. A
                                    // non-numeric value makes Convert throw.
                                    if (strValue.Length > 0)
                                    {
                                        // Zone is the only signed setting: "-3" reads as -3, while
                                        // the settings read with ToUInt32 throw on a minus sign.
                                        m_iZone = Convert.ToInt32(strValue);
                                    }
                                    else
                                    {
                                        m_iZone = 0;
                                    }
                                    // The zone is passed to the analysis even when it is 0 from an
                                    // empty value.
                                    m_mapsetAnalysis.Zone = m_iZone;

                                   
                                }

                                else if (vertnode.Name == "Priority")
                                {
                                    XmlElement elementPriority = (XmlElement)vertnode;
                                    string strValue = elementPriority.GetAttribute("Value");
                                    if (strValue.Length > 0)
                                    {
                                        // ToUInt32 also throws for numbers above the unsigned
                                        // 32-bit range. Like a non-numeric value, that fails the
                                        // whole read.
                                        m_uiPriority = Convert.ToUInt32(strValue);
                                    }
                                    else
                                    {
                                        m_uiPriority = 0;
                                    }
                                  
                                }
                                else if (vertnode.Name == "MinCacheSize")
                                {
                                    XmlElement elementCacheSize = (XmlElement)vertnode;
                                    string strValue = elementCacheSize.GetAttribute("Value");
                                    if (strValue.Length > 0)
                                    {
                                        m_uiMinCacheSize = Convert.ToUInt32(strValue);
                                    }
                                    else
                                    {
                                        // An empty cache size reads as 0, not as the default of 9
                                        // set by Init.
                                        m_uiMinCacheSize = 0;
                                    }
                                    // The analysis gets the cache size as it was read, including
                                    // 0.
                                    m_mapsetAnalysis.CacheSize = m_uiMinCacheSize;
                                   
                                }

                                else if (vertnode.Name == "Sampling")
                                {
                                    XmlElement elementSampling = (XmlElement)vertnode;
                                    string strValue = elementSampling.GetAttribute("Value");
                                    if (strValue.Length > 0)
                                    {
                                        // The unsigned conversion rejects negative text, so a
                                        // sampling of "-1" fails the read instead of becoming 0.
                                        m_uiSampling = Convert.ToUInt32(strValue);
                                    }
                                    else
                                    {
                                        // An empty sampling value becomes 0, replacing the default
                                        // of 1. Write then stores 0 as an empty value again.
                                        m_uiSampling = 0;
                                    }
                                  
                                }
                                else if (vertnode.Name == "Segment")
                                {
                                    // The segment is a direct child of Mapset, not of Group.
                                    XmlElement elementSegment = (XmlElement)vertnode;
                                    string strValue = elementSegment.GetAttribute("Value");
                                    if (strValue.Length > 0)
                                    {
                                        // The accepted texts match the GroupSegment names, which
                                        // Write produces with ToString. Anything else reads as
                                        // Unknown.
                                        switch (strValue)
                                        {
                                            case "C":
                                                m_groupsegment = GroupSegment.C;
                                                break;
                                            case "E":
                                                m_groupsegment = GroupSegment.E;
                                                break;
                                            case "N":
                                                m_groupsegment = GroupSegment.N;
                                                break;
                                            case "NE":
                                                m_groupsegment = GroupSegment.NE;
                                                break;
                                            case "NW":
                                                m_groupsegment = GroupSegment.NW;
                                                break;
                                            case "S":
                                                m_groupsegment = GroupSegment.S;
                                                break;
                                            case "SE":
                                                m_groupsegment = GroupSegment.SE;
                                                break;
                                            case "SW":
                                                m_groupsegment = GroupSegment.SW;
                                                break;
                                            case "W":
                                                m_groupsegment = GroupSegment.W;
                                                break;
                                            default:
                                                m_groupsegment = GroupSegment.Unknown;
                                                break;

                                        }
                                    }
                                    else
                                    {
                                        // An empty value gives Unknown, the same result as
                                        // unrecognised text.
                                        m_groupsegment = GroupSegment.Unknown;
                                    }
                                   
                                }
                                else if (vertnode.Name == "Group")
                                {
                                    foreach (XmlNode horiznode in vertnode)
                                    {


                                        if (horiznode.Name == "Name")
                                        {
                                            XmlElement elementGroup = (XmlElement)horiznode;
                                            // The group name is taken as raw text, with XML
                                            // escapes already resolved by the parser.
                                            m_strGroup = elementGroup.GetAttribute("Value");
                                           
                                        }
                                        else if (horiznode.Name == "Layers")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // Layers lives inside Group in the file, although it
                                                // backs the top-level NumLayers property.
                                                m_uiNumLayers = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiNumLayers = 0;
                                            }
                                           
                                        }
                                        else if (horiznode.Name == "OSMMapset")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // Convert.ToBoolean accepts only "True" or "False",
                                                // in any case. Any other text throws and fails the
                                                // whole read.
                                                m_bOSMMapset = Convert.ToBoolean(strValue);
                                            }
                                            else
                                            {
                                                // Only an empty value gives false here. An absent
                                                // OSMMapset element leaves the false that Init set.
                                                m_bOSMMapset =false;
                                            }
                                        }

                                        else if (horiznode.Name == "Copyright")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            m_strCopyrightNotice = element.GetAttribute("Value");
                                        }
                                        else if (horiznode.Name == "Segmentation")
                                        {
                                            // Matching is exact and case-sensitive, so "single"
                                            // reads as Unknown.
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // These names must match the MapsetGroupSegmentation
                                                // names, because Write stores the value with
                                                // ToString.
                                                if (strValue == "Single")
                                                {
                                                    m_groupsegmentation = MapsetGroupSegmentation.Single;
                                                }
                                                else if (strValue == "TwoEastWest")
                                                {
                                                    m_groupsegmentation = MapsetGroupSegmentation.TwoEastWest;
                                                }
                                                else if (strValue == "TwoNorthSouth")
                                                {
                                                    m_groupsegmentation = MapsetGroupSegmentation.TwoNorthSouth;
                                                }
                                                else if (strValue == "Four")
                                                {
                                                    m_groupsegmentation = MapsetGroupSegmentation.Four;
                                                }
                                                else if (strValue == "Nine")
                                                {
                                                    m_groupsegmentation = MapsetGroupSegmentation.Nine;
                                                }
                                                else
                                                {
                                                    m_groupsegmentation = MapsetGroupSegmentation.Unknown;
                                                }

                                            }
                                            else
                                            {
                                                m_groupsegmentation = MapsetGroupSegmentation.Unknown;
                                            }
                                           
                                        }
                                        else if (horiznode.Name == "Thresholds")
                                        {
                                            // Inside Group, Upper and Lower set the group
                                            // thresholds, not the WM values that the same names
                                            // set in the top-level Thresholds element.
                                            foreach (XmlNode thrnode in horiznode)
                                            {
                                                if (thrnode.Name == "Upper")
                                                {
                                                    XmlElement element = (XmlElement)thrnode;
                                                    string strValue = element.GetAttribute("Value");
                                                    if (strValue.Length > 0)
                                                    {
                                                        m_uiUpperGroupThreshold = Convert.ToUInt32(strValue);
                                                    }
                                                    else
                                                    {
                                                        m_uiUpperGroupThreshold = 0;
                                                    }
                                                    // Only the upper group threshold is passed to the
                                                    // analysis. The lower one is read but not passed on.
                                                    m_mapsetAnalysis.DesiredUpperThreshold = m_uiUpperGroupThreshold;

                                                }
                                                else if (thrnode.Name == "Lower")
                                                {
                                                    XmlElement element = (XmlElement)thrnode;
                                                    string strValue = element.GetAttribute("Value");
                                                    if (strValue.Length > 0)
                                                    {
                                                        m_uiLowerGroupThreshold = Convert.ToUInt32(strValue);
                                                    }
                                                    else
                                                    {
                                                        m_uiLowerGroupThreshold = 0;
                                                    }
                                                   
                                                }
                                            }
                                        }
                                        else if (horiznode.Name == "Extent")
                                        {
                                            // Edges are written into the existing group Extent one
                                            // at a time, so any edge missing from the file keeps
                                            // the 0.0 from Init.
                                            foreach (XmlNode extnode in horiznode)
                                            {
                                                if (extnode.Name == "Top")
                                                {
                                                    XmlElement element = (XmlElement)extnode;
                                                    string strValue = element.GetAttribute("Value");
                                                    if (strValue.Length > 0)
                                                    {
                                                        // Parsing uses the current culture. Under a culture
                                                        // whose decimal separator is a comma, "12.5" is not
                                                        // read as 12.5.
                                                        m_extentGroup.dblTop = Convert.ToDouble(strValue);
                                                    }
                                                    else
                                                    {
                                                        m_extentGroup.dblTop = 0.0;
                                                    }
                                                }
                                                else if (extnode.Name == "Left")
                                                {
                                                    XmlElement element = (XmlElement)extnode;
                                                    string strValue = element.GetAttribute("Value");
                                                    if (strValue.Length > 0)
                                                    {
                                                        m_extentGroup.dblLeft = Convert.ToDouble(strValue);
                                                    }
                                                    else
                                                    {
                                                        m_extentGroup.dblLeft = 0.0;
                                                    }
                                                }

                                                // This is a separate if, not an else if, from the
                                                // Top/Left test. Because the names cannot overlap,
                                                // each node still matches at most one branch.
                                                if (extnode.Name == "Bottom")
                                                {
                                                    XmlElement element = (XmlElement)extnode;
                                                    string strValue = element.GetAttribute("Value");
                                                    if (strValue.Length > 0)
                                                    {
                                                        m_extentGroup.dblBottom = Convert.ToDouble(strValue);
                                                    }
                                                    else
                                                    {
                                                        m_extentGroup.dblBottom = 0.0;
                                                    }
                                                }
                                                else if (extnode.Name == "Right")
                                                {
                                                    XmlElement element = (XmlElement)extnode;
                                                    string strValue = element.GetAttribute("Value");
                                                    if (strValue.Length > 0)
                                                    {
                                                        m_extentGroup.dblRight = Convert.ToDouble(strValue);
                                                    }
                                                    else
                                                    {
                                                        m_extentGroup.dblRight = 0.0;
                                                    }
                                                }
                                            }

                                        }
                                    }

                                }

                                else if (vertnode.Name == "Thresholds")
                                {
                                    // Both the old Upper/Lower form and the current
                                    // UpperWM/LowerWM/UpperPC/LowerPC form are accepted.
                                    foreach (XmlNode horiznode in vertnode)
                                    {
                                        // Deprecated
                                        if (horiznode.Name == "Upper")
                                        {
                                            // These are the older threshold names. Write no longer
                                            // emits them at the top level, but Read still accepts
                                            // them.
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_uiUpperThresholdWM = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiUpperThresholdWM = 0;
                                            }
                                            // The old single upper threshold fills both the WM and
                                            // the PC value. If an UpperPC element comes later in
                                            // the file, it overrides the PC value.
                                            m_uiUpperThresholdPC = m_uiUpperThresholdWM;
                                            
                                        }
                                        // Deprecated
                                        else if (horiznode.Name == "Lower")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_uiLowerThresholdWM = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiLowerThresholdWM = 0;
                                            }
                                            // Likewise, the older Lower value fills both lower
                                            // thresholds.
                                            m_uiLowerThresholdPC = m_uiLowerThresholdWM;

                                        }

                                        // A separate if again. Names are distinct, so at most one
                                        // branch runs for each node.
                                        if (horiznode.Name == "UpperWM")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // Order matters. With Upper Value='50' followed by
                                                // UpperWM Value='40', the result is WM 40 and PC 50.
                                                // In the reverse order, both become 50.
                                                m_uiUpperThresholdWM = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiUpperThresholdWM = 0;
                                            }
                                           
                                        }
                                        else if (horiznode.Name == "LowerWM")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_uiLowerThresholdWM = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiLowerThresholdWM = 0;
                                            }

                                        }

                                        if (horiznode.Name == "UpperPC")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // An UpperPC that appears after an older Upper
                                                // replaces the PC value that Upper copied in.
                                                m_uiUpperThresholdPC = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiUpperThresholdPC = 0;
                                            }
                                        }
                                        else if (horiznode.Name == "LowerPC")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_uiLowerThresholdPC = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiLowerThresholdPC = 0;
                                            }

                                        }
                                    }
                                }
                                else if (vertnode.Name == "TileSize")
                                {
                                    // Width and height are read from separate children of
                                    // TileSize. An absent child leaves 0 from Init.
                                    foreach (XmlNode horiznode in vertnode)
                                    {
                                        if (horiznode.Name == "Width")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_uiTileSizeWidth = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiTileSizeWidth = 0;
                                            }
                                           
                                        }
                                        else if (horiznode.Name == "Height")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_uiTileSizeHeight = Convert.ToUInt32(strValue);
                                            }
                                            else
                                            {
                                                m_uiTileSizeHeight = 0;
                                            }
                                            
                                        }
                                    }
                                }
                                else if (vertnode.Name == "Source")
                                {
                                    
                                    // Source groups pixel sizes, datum, image type, directory,
                                    // system ID and completion time. The analysis receives the
                                    // datum, image type and directory from here.
                                    foreach (XmlNode horiznode in  vertnode)
                                    {
                                        if (horiznode.Name == "PixelSizeX")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // Negative sizes are accepted here, and Write treats
                                                // X and Y differently when saving them.
                                                m_dblPixelSizeX = Convert.ToDouble(strValue);
                                            }
                                            else
                                            {
                                                m_dblPixelSizeX = 0.0;
                                            }
                                           
                                        }
                                        else if (horiznode.Name == "PixelSizeY")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_dblPixelSizeY = Convert.ToDouble(strValue);
                                            }
                                            else
                                            {
                                                m_dblPixelSizeY = 0.0;
                                            }
                                          
                                        }

                                        else if (horiznode.Name == "Datum")
                                        {
                                            // Only WGS_84, NAD_83 and NAD_27 are recognised. Any
                                            // other text, including another case, reads as
                                            // Unknown.
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // These texts match the SourceDatum names that Write
                                                // stores through ToString.
                                                if (strValue == "WGS_84")
                                                {
                                                    m_source_datum = SourceDatum.WGS_84;
                                                }
                                                else if (strValue == "NAD_83")
                                                {
                                                    m_source_datum = SourceDatum.NAD_83;
                                                }
                                                else if (strValue == "NAD_27")
                                                {
                                                    m_source_datum = SourceDatum.NAD_27;
                                                }
                                                else
                                                {
                                                    m_source_datum = SourceDatum.Unknown;
                                                }
                                            }
                                            else
                                            {
                                                m_source_datum = SourceDatum.Unknown;
                                            }
                                            // The analysis is given the datum even when it is
                                            // Unknown.
                                            m_mapsetAnalysis.Datum = m_source_datum;
                                        }
                                        else if (horiznode.Name == "ImageType")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {

                                                // Matching is exact and case-sensitive. For example,
                                                // "MrSid" is accepted but "MRSID" becomes Unknown.
                                                if (strValue == "JPEG")
                                                {
                                                    m_imagetype = ImageType.JPEG;
                                                }
                                                else if (strValue == "JPEG2000")
                                                {
                                                    m_imagetype = ImageType.JPEG2000;
                                                }
                                                else if (strValue == "TIFF")
                                                {
                                                    m_imagetype = ImageType.TIFF;
                                                }
                                                else if (strValue == "MrSid")
                                                {
                                                    m_imagetype = ImageType.MrSid;
                                                }
                                                else if (strValue == "PNG")
                                                {
                                                    m_imagetype = ImageType.PNG;
                                                }
                                                else
                                                {
                                                    m_imagetype = ImageType.Unknown;
                                                }
              
                                            }
                                            else
                                            {
                                                m_imagetype =ImageType.Unknown;
                                            }
                                            // The analysis is given the image type even when it is
                                            // Unknown.
                                            m_mapsetAnalysis.ImageType = m_imagetype;
                                          
                                        }
                                        else if (horiznode.Name == "Directory")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            m_strSourceDirectory = element.GetAttribute("Value");
                                            // The analysis gets the source directory, as the
                                            // SourceDirectory setter also does.
                                            m_mapsetAnalysis.ImagerySourceDirectory = m_strSourceDirectory;
                             
                                        }

                                        else if (horiznode.Name == "SystemID")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            // Taken as raw text. An empty attribute gives an empty
                                            // ID.
                                            m_strSystemID = element.GetAttribute("Value");
                                        }

                                        else if (horiznode.Name == "CompletionDateTime")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                // Parsed with the current culture, and Write formats
                                                // the date the same way. A file written under
                                                // another culture may fail to parse here.
                                                m_datetimeCreation = Convert.ToDateTime(strValue);
                                            }
                                            else
                                            {
                                                m_datetimeCreation = new DateTime();
                                            }
                                           
                                        }
 
                                    }

                                }
                                else if (vertnode.Name == "Extent")
                                {

                                    // The mapset's own extent is filled edge by edge. Any edge not
                                    // present keeps the 0.0 from Init.
                                    foreach (XmlNode horiznode in vertnode)
                                    {
                                        if (horiznode.Name == "Top")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_extent.dblTop = Convert.ToDouble(strValue);
                                            }
                                            else
                                            {
                                                m_extent.dblTop = 0.0;
                                            }
                                        }
                                        else if (horiznode.Name == "Left")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_extent.dblLeft = Convert.ToDouble(strValue);
                                            }
                                            else
                                            {
                                                m_extent.dblLeft = 0.0;
                                            }
                                        }

                                        if (horiznode.Name == "Bottom")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_extent.dblBottom = Convert.ToDouble(strValue);
                                            }
                                            else
                                            {
                                                m_extent.dblBottom = 0.0;
                                            }
                                        }
                                        else if (horiznode.Name == "Right")
                                        {
                                            XmlElement element = (XmlElement)horiznode;
                                            string strValue = element.GetAttribute("Value");
                                            if (strValue.Length > 0)
                                            {
                                                m_extent.dblRight = Convert.ToDouble(strValue);
                                            }
                                            else
                                            {
                                                m_extent.dblRight = 0.0;
                                            }
                                        }
                                    }

                                                    
                                }
                            }

                        
                            // Only this case leaves the switch normally. The other two always
                            // throw.
                            break;
                        }
                    default:
                        // Two or more mapsets with the same name make the file ambiguous, so the
                        // read is rejected.
                        throw new Exception("Duplicate mapsets: " +m_strMapsetXMLFilePath);
                }
                // Values were assigned to fields directly, not through setters, so the object is
                // clean after a successful read.
                m_bDirty = false;
                // Set only here, after every child element has been handled without an exception.
                m_bValidSourceMapset = true;

            }
            catch (Exception e)
            {
                // Every inner failure, including the checks above, is wrapped with the file path.
                // Callers therefore get one exception type, with the cause given in the message.
                throw new Exception("Failure reading mapset configuration file: " + m_strMapsetXMLFilePath + "\n\n" + e.Message);
            }

            // Reached only after a successful read, so this returns true. The false case returns
            // earlier, and every failure throws.
            return m_bValidSourceMapset;

        }

        public string MapsetXMLFilePath
        {
            // There is no setter. Read, Write, Init and the copy constructor are the only places
            // that change the path.
            get { return m_strMapsetXMLFilePath; }
        }

        public string BaseDirectory
        {
            get { return m_strMapsetBaseDirectory; }
           // Assigning it never sets Dirty, and Write does not save it.
           set { m_strMapsetBaseDirectory = value; }
        }

        public string MapsetName
        {
            get { return m_strMapsetName; }
            set
            {
                // Write replaces this field with its own name argument before using it, so a name
                // set here is saved only if the caller passes it to Write.
                if (m_strMapsetName != value)
                {
                    m_strMapsetName = value;
                    m_bDirty = true;
                }
            }
        }

        public bool ValidSourceMapset
        {
            // Read-only. It shows whether the last Read succeeded; a copy or an unread object
            // reports false.
            get { return m_bValidSourceMapset; }
        }

        public bool Dirty
        {
            // Read-only. It can be cleared only through Init, Read or Write.
            get { return m_bDirty; }
        }

        /// <summary>
        /// Saves this mapset into the XML file at strPath. Any existing mapset entries with the
        /// same name are replaced, and other mapsets in the file are left as they are. Both
        /// arguments must be non-empty. Dirty is cleared only after the file has been saved.
        /// </summary>
        public void Write(string strMapsetName, string strPath)
        {
            // Both arguments are checked before anything changes, so a rejected call leaves the
            // object as it was.
            if (strMapsetName.Length == 0)
            {
                throw new Exception("Mapset Name required");
            }

            if (strPath.Length == 0)
            {
                throw new Exception("Mapset Path required");
            }


            try
            {
                // The name and path are stored before the file work, so they stay changed even if
                // a later step throws, while Dirty keeps its earlier value.
                m_strMapsetName = strMapsetName;
                m_strMapsetXMLFilePath = strPath;
                // CreateEmptyMapsetFile reads m_strMapsetName, not its own argument, so the
                // assignment above has to come first.
                CreateEmptyMapsetFile(m_strMapsetName, m_strMapsetXMLFilePath);

                XmlDocument mapsetDoc = new XmlDocument();
                // The file is loaded again even if it was just created, so both cases follow the
                // same path from here on.
                mapsetDoc.Load(m_strMapsetXMLFilePath);

                XmlElement root = mapsetDoc.DocumentElement;
                // An existing file with another root element is rejected here and left unchanged
                // on disk.
                if (root.Name != "Mapsets")
                {
                    throw new Exception(m_strMapsetXMLFilePath + " is not a Mapsets XML file.");
                }

                // Mapset entries are keyed by the name with ".set" added, to match what Read looks
                // for. A name that already ends in ".set" is not given the suffix twice.
                string strName = m_strMapsetName;
                // For example, "area1" becomes "area1.set", and "area1.set" stays as it is. Read
                // always adds ".set" to the file's base name, so Read finds this entry only when
                // the name matches the file name.
                if (!strName.EndsWith(".set"))
                {
                    strName += ".set";
                }


                string strSubnodePath = "Mapset[@Name=\"" + strName + "\"]";
                XmlNodeList mapsets = root.SelectNodes(strSubnodePath);

                // All existing entries with this name are removed first, so the save leaves
                // exactly one and does not create the duplicates that Read rejects.
                foreach (XmlNode mapset in mapsets)
                {
                    // Removing the skeleton entry that CreateEmptyMapsetFile may have just made is
                    // part of this step, because it carries the same name.
                    root.RemoveChild(mapset);
                }

                // The new entry is built as text, parsed into a fragment and appended after the
                // other mapsets, so a rewritten entry moves to the end of the file.
                XmlDocumentFragment docFrag = mapsetDoc.CreateDocumentFragment();
                StringBuilder sb = new StringBuilder();

                // The name is escaped because it sits in a single-quoted attribute. Zone is always
                // written as a number, so 0 stays 0 and a negative zone keeps its sign.
                sb.AppendFormat("<Mapset Name='{0}'><Zone Value='{1}'/>", System.Security.SecurityElement.Escape(strName), m_iZone);

                // Zero values and Unknown values are written as empty attributes, which Read turns
                // back into 0 or Unknown.
                if (m_uiPriority > 0)
                {
                    // Priority is written as a plain number. Read accepts it with ToUInt32.
                    sb.AppendFormat("<Priority Value='{0}'/>", m_uiPriority);
                }
                else
                {
                    sb.AppendFormat("<Priority Value='{0}'/>", "");
                }

                // A cache size of 0 is written empty and read back as 0. An absent element, by
                // contrast, would give the Init default of 9.
                if (m_uiMinCacheSize == 0)
                {
                    sb.AppendFormat("<MinCacheSize Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<MinCacheSize Value='{0}'/>", m_uiMinCacheSize);
                }

                // For an unsigned value, this test is true only at zero.
                if (m_uiSampling <= 0.0)
                {
                    sb.AppendFormat("<Sampling Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<Sampling Value='{0}'/>", m_uiSampling);
                }

                if (m_groupsegment == GroupSegment.Unknown)
                {
                    sb.AppendFormat("<Segment Value='{0}'/>", "");
                }
                else
                {
                    // ToString gives the member name, for example NE, which Read's switch maps
                    // back to the same value.
                    sb.AppendFormat("<Segment Value='{0}'/>", m_groupsegment.ToString());
                }

                // Doubles are formatted with the current culture, and Read parses them with the
                // current culture too.
                sb.AppendFormat("<Thresholds><UpperWM Value='{0}'/><LowerWM Value='{1}'/><UpperPC Value='{2}'/><LowerPC Value='{3}'/></Thresholds><Extent><Left Value='{4}'/><Top Value='{5}'/><Right Value='{6}'/><Bottom Value='{7}'/></Extent>", m_uiUpperThresholdWM, m_uiLowerThresholdWM,m_uiUpperThresholdPC, m_uiLowerThresholdPC, m_extent.dblLeft, m_extent.dblTop, m_extent.dblRight, m_extent.dblBottom);

                // TileSize values of 0 become empty Values. The comparison with 0.0 turns the
                // unsigned value into a double and is true only at 0.
                sb.AppendFormat("<TileSize>");

                if (m_uiTileSizeWidth <= 0.0)
                {
                    sb.AppendFormat("<Width Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<Width Value='{0}'/>", m_uiTileSizeWidth);
                }
               
                if (m_uiTileSizeHeight <= 0.0)
                {
                    sb.AppendFormat("<Height Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<Height Value='{0}'/>", m_uiTileSizeHeight);
                }

            


                sb.AppendFormat("</TileSize>");

                sb.AppendFormat("<Group>");
                if (m_strGroup.Length == 0)
                {
                    sb.AppendFormat("<Name Value='{0}'/>", "");
                }
                else
                {
                    // The group name is escaped because it sits in a single-quoted attribute, and
                    // an empty name is written as an empty Value.
                    sb.AppendFormat("<Name Value='{0}'/>", System.Security.SecurityElement.Escape(m_strGroup));
                }

                // A layer count of 0 is written empty and read back as 0.
                if (m_uiNumLayers <= 0.0)
                {
                    sb.AppendFormat("<Layers Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<Layers Value='{0}'/>", m_uiNumLayers);
                }

                if (m_bOSMMapset)
                {
                    // bool.ToString gives "True", which Convert.ToBoolean reads back.
                    sb.AppendFormat("<OSMMapset Value ='{0}'/>", m_bOSMMapset.ToString());
                }

                if (m_strCopyrightNotice.Length > 0)
                {
                    sb.AppendFormat("<Copyright Value ='{0}'/>", System.Security.SecurityElement.Escape(m_strCopyrightNotice));
                }
                
                if (m_groupsegmentation == MapsetGroupSegmentation.Unknown)
                {
                    sb.AppendFormat("<Segmentation Value='{0}'/>", "");
                }
                else
                {
                    // ToString gives the member name, and Read recognises only the five names it
                    // lists.
                    sb.AppendFormat("<Segmentation Value='{0}'/>", m_groupsegmentation.ToString());
                }

                // Group thresholds use the older Upper and Lower names. Inside Group, Read maps
                // these to the group thresholds, not to the WM values.
                sb.AppendFormat("<Thresholds><Upper Value='{0}'/><Lower Value='{1}'/></Thresholds><Extent><Left Value='{2}'/><Top Value='{3}'/><Right Value='{4}'/><Bottom Value='{5}'/></Extent>", m_uiUpperGroupThreshold, m_uiLowerGroupThreshold, m_extentGroup.dblLeft, m_extentGroup.dblTop, m_extentGroup.dblRight, m_extentGroup.dblBottom);


                sb.AppendFormat("</Group>");

                sb.AppendFormat("<Source>");

                // Any X at or below zero is written empty. For example, -2.5 is saved as an empty
                // Value and read back as 0.0, while the same Y is saved as -2.5.
                if (m_dblPixelSizeX <= 0.0)
                {
                    sb.AppendFormat("<PixelSizeX Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<PixelSizeX Value='{0}'/>", m_dblPixelSizeX);
                }

                // Only exactly zero is written as empty here, unlike PixelSizeX, where any value
                // at or below zero is written as empty.
                if (m_dblPixelSizeY == 0)
                {
                    sb.AppendFormat("<PixelSizeY Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<PixelSizeY Value='{0}'/>", m_dblPixelSizeY);
                }


                // Unknown is written empty, and the other datums by name, which Read maps back.
                if (m_source_datum == SourceDatum.Unknown)
                {
                    sb.AppendFormat("<Datum Value='{0}'/>", "");
                }
                else
                {
                    sb.AppendFormat("<Datum Value='{0}'/>", m_source_datum.ToString());
                }

                if (m_imagetype == ImageType.Unknown)
                {
                    sb.AppendFormat("<ImageType Value='{0}'/>", "");
                }
                else
                {
                    // The member name is written, and Read accepts only JPEG, JPEG2000, TIFF,
                    // MrSid and PNG.
                    sb.AppendFormat("<ImageType Value='{0}'/>", m_imagetype.ToString());
                }

                // Directory and SystemID are always written, escaped, even when they are empty.
                sb.AppendFormat("<Directory Value='{0}'/>", System.Security.SecurityElement.Escape(m_strSourceDirectory));

                sb.AppendFormat("<SystemID Value='{0}'/>", System.Security.SecurityElement.Escape(m_strSystemID));

                // The default DateTime means "no completion time" and is written as empty. Read
                // turns an empty value back into the default.
                if (m_datetimeCreation != new DateTime())
                {
                    // The date is formatted with the current culture's default pattern, and Read
                    // parses it back under the current culture.
                    sb.AppendFormat("<CompletionDateTime Value='{0}'/>", m_datetimeCreation);
                }
                else
                {
                    sb.AppendFormat("<CompletionDateTime Value='{0}'/>", "");
                }
                
                sb.AppendFormat("</Source>");

                sb.AppendFormat("</Mapset>");

                // Assigning the text parses it, so malformed markup throws here before anything is
                // written to disk.
                docFrag.InnerXml = sb.ToString();

                // Appending the fragment moves its Mapset element under the root, after any
                // remaining entries.
                root.AppendChild(docFrag);

                // The file is overwritten as indented UTF-8.
                XmlTextWriter textWriter = new XmlTextWriter(m_strMapsetXMLFilePath, System.Text.Encoding.UTF8);

                // Indented output puts each element on its own line. Read does not depend on the
                // layout.
                textWriter.Formatting = Formatting.Indented;

                mapsetDoc.Save(textWriter);
                textWriter.Close();
                // Dirty is cleared only after Save and Close have completed, so a failure while
                // writing leaves it as it was.
                m_bDirty = false;
            }
            catch (Exception e)
            {
                // The exception is rethrown as it is, without the file-path wrapping that Read
                // adds.
                throw e;
            }

        }

        /// <summary>
        /// Creates a skeleton Mapsets file with one empty mapset entry, unless a file already
        /// exists at strPath. The strMapsetName argument is not used. The entry name comes from the
        /// current m_strMapsetName, with ".set" added.
        /// </summary>
        private void CreateEmptyMapsetFile(string strMapsetName, string strPath)
        {
            // An existing file is never touched here, even if its root is not Mapsets. Write
            // checks the root afterwards.
            if (File.Exists(strPath))
                return;


            // Uses the same suffix rule as Write on the same field, so the skeleton entry carries
            // the name that Write then removes and replaces.
            string strName = m_strMapsetName;
            if (!strName.EndsWith(".set"))
            {
                strName += ".set";
            }

            // The skeleton is built in a separate document, not in the one Write loads later.
            XmlDocument doc = new XmlDocument();
            XmlDocumentFragment docFrag = doc.CreateDocumentFragment();

            // The XML declaration is part of the fragment text, and the fragment is then appended
            // to an empty document.
            string xmlString = "<?xml version='1.0' encoding='utf-8' standalone='yes'?>";
            xmlString += "<Mapsets>";
            xmlString += ("<Mapset Name='" + System.Security.SecurityElement.Escape(strName) + "'>");
          
              
              
              // Every placeholder has an empty Value. Read back on its own, these give 0, Unknown
              // or empty text, and an empty Sampling or MinCacheSize gives 0 rather than the Init
              // defaults of 1 and 9.
              xmlString += "<Zone Value =''/><Priority Value =''/><MinCacheSize Value =''/>";
              xmlString += "<Sampling Value = ''/><Segment Value = ''/>";
        
             xmlString += "<Thresholds><UpperWM Value =''/><LowerWM Value =''/><UpperPC Value =''/><LowerPC Value =''/></Thresholds>";
            
             xmlString += "<Extent><Top Value =''/><Left Value =''/><Bottom Value =''/><Right Value =''/></Extent>";

              xmlString += "<TileSize><Width Value = ''/><Height Value = ''/></TileSize>";

              xmlString += "<Group>";

              // The placeholder element names here, Layer and Path, differ from the names Read
              // looks for, Layers and Directory. Read ignores them, and Write removes this whole
              // entry when it saves a mapset with the same name.
              xmlString += "<Name Value = ''/><Layer Value = ''/><Segmentation Value = ''/>";
             
                // These group threshold placeholders use Upper and Lower, the names Read expects
                // inside Group.
                xmlString += "<Thresholds><Upper Value =''/><Lower Value =''/></Thresholds>";
                
                xmlString += "<Extent><Left Value =''/><Top Value =''/><Right Value =''/><Bottom Value =''/></Extent>";
               
                xmlString += "</Group>";


                xmlString += "<Source>";
              
              xmlString += "<Datum Value =''/><ImageType Value =''/><PixelSizeX Value =''/><PixelSizeY Value =''/><Path Value =''/>";
              
              xmlString += "<SystemID Value = ''/><CompletionDateTime Value = ''/>";
             
              
              xmlString += "</Source>";

            xmlString += "</Mapset>";
            xmlString += "</Mapsets>";

            // Setting InnerXml parses the text into nodes. AppendChild then moves them into the
            // empty document.
            docFrag.InnerXml = xmlString;

            doc.AppendChild(docFrag);

            // The skeleton is saved right away, so Write can load it from disk in its next step.
            XmlTextWriter textWriter = new XmlTextWriter(strPath, System.Text.Encoding.UTF8);
            // write the changes to disk

            textWriter.Formatting = Formatting.Indented;

            doc.Save(textWriter);
            // Closing the writer finishes the file before Write opens it with Load.
            textWriter.Close();

        }



    }

}
