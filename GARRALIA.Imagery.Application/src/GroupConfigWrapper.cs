/*
 * Exposes a mapset group configuration to a property grid by passing each property straight
 * through to the held MapsetGroupWrapper, and reports after most edits whether the group has
 * enough settings to be created. Setters for Name, SourceDirectory, Datum, Zone, both thresholds
 * and the tile size call UpdateValidAttributes, which raises ValidAttributes with true or false.
 * The PixelSize, MinCacheSize and Priority setters don't call it. Setting SourceDirectory also
 * fills in any threshold still at zero, based on the horizontal pixel size. MapsetGroupWrapper
 * must be assigned before any other property is used, and a ValidAttributes handler must be
 * attached before a validating setter runs, because the event is invoked directly.
 */
using System.ComponentModel;
using System.Drawing.Design;
using GARRALIA.Imagery.Application;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Proxy object that lets us customize the designer properties of a mapset group configuration
    /// </summary>
    public class GroupConfigWrapper
    {
        // Delegates
        public delegate void GroupConfigWrapper_ValidAttributes( bool bTrueIfValid );
        /// <summary>
        /// Raised by UpdateValidAttributes with true when every creation requirement holds and
        /// false otherwise; one edit can raise it several times.
        /// </summary>
        public event GroupConfigWrapper_ValidAttributes ValidAttributes;

        // Private members

        MapsetGroupWrapper m_mapsetgroupwrapper;					// wrapper class to wrap a configuration object
        /// <summary>
        /// Only stored and returned through StartGroupCreation; nothing in this class reads it.
        /// </summary>
        bool m_bStartGroupCreation;

        /// <summary>
        /// Changing the name revalidates, because an empty name blocks creation.
        /// </summary>
        [DefaultValue( @"" ),
        Category( "Group" ),
        Description( "The name of the mapset group." )]
        public string Name
        {
            get
            {
                return m_mapsetgroupwrapper.Name;
            }

            set
            {
                m_mapsetgroupwrapper.Name = value;
                UpdateValidAttributes();
            }
        }

        [Description( "The full directory path to the original imagery." ),
        Category( "Source" ),
        DefaultValue( @"" ),
        TypeConverter( typeof( SourceDirectoryEditor ) ),
        Editor( typeof( SourceDirectoryEditor ), typeof( UITypeEditor ) )]
        public string SourceDirectory
        {
            get
            {
                return m_mapsetgroupwrapper.SourceDirectory;
            }

            set
            {
                // Store the directory first; the defaults below read PixelSizeX from the wrapped
                // configuration after this assignment.
                m_mapsetgroupwrapper.SourceDirectory = value;

                // Set defaults
                if ( m_mapsetgroupwrapper.LowerGroupThreshold == 0 )
                {
                    // Only a zero lower threshold is replaced, so a value the user already entered
                    // survives a change of directory; finer pixels give smaller thresholds, e.g.
                    // PixelSizeX 0.75 skips the first band and gets 250.
                    if ( m_mapsetgroupwrapper.PixelSizeX < 0.50 )
                    {
                        // Going through the property setter revalidates here too, so with both
                        // thresholds at zero one directory change raises ValidAttributes three
                        // times.
                        LowerGroupThreshold = 125;
                    }
                    else if ( m_mapsetgroupwrapper.PixelSizeX < 1.00 )
                    {
                        LowerGroupThreshold = 250;
                    }
                    else if ( m_mapsetgroupwrapper.PixelSizeX < 2.00 )
                    {
                        LowerGroupThreshold = 1000;
                    }
                    else if ( m_mapsetgroupwrapper.PixelSizeX < 10.00 )
                    {
                        LowerGroupThreshold = 4000;
                    }
                    else
                    {
                        // Pixel sizes of 10 or more land here.
                        LowerGroupThreshold = 12000;
                    }
                }

                // The upper default has one band fewer than the lower, so every size from 2 up
                // takes 150000; PixelSizeX 5 therefore gives lower 4000 and upper 150000.
                if ( m_mapsetgroupwrapper.UpperGroupThreshold == 0 )
                {
                    if ( m_mapsetgroupwrapper.PixelSizeX < 0.50 )
                    {
                        UpperGroupThreshold = 12500;
                    }
                    else if ( m_mapsetgroupwrapper.PixelSizeX < 1.00 )
                    {
                        UpperGroupThreshold = 25000;
                    }
                    else if ( m_mapsetgroupwrapper.PixelSizeX < 2.00 )
                    {
                        UpperGroupThreshold = 100000;
                    }
                    else
                    {
                        UpperGroupThreshold = 150000;
                    }
                }

                // Still needed when neither threshold was zero, since then no setter above
                // revalidated.
                UpdateValidAttributes();
            }
        }

        /// <summary>
        /// Shown read-only in the grid, but the setter still writes through; it doesn't revalidate,
        /// as pixel size is not among the creation requirements.
        /// </summary>
        [Description( "The horizontal pixel size of the mapset (meters/pixel)." ),
        ReadOnly( true ),
        Category( "Source" ),
        DefaultValue( @"" )]
        public double PixelSizeX
        {
            get
            {
                return m_mapsetgroupwrapper.PixelSizeX;
            }

            set
            {
                m_mapsetgroupwrapper.PixelSizeX = value;
            }
        }

        [ReadOnly( true ),
         DefaultValue( @"" ),
        Description( "The vertical pixel size of the mapset (meters/pixel)." ),
        Category( "Source" )]
        public double PixelSizeY
        {
            get
            {
                return m_mapsetgroupwrapper.PixelSizeY;
            }

            set
            {
                m_mapsetgroupwrapper.PixelSizeY = value;
            }
        }

        /// <summary>
        /// Revalidates because SourceDatum.Unknown blocks creation.
        /// </summary>
        [DefaultValue( @"Unknown" ),
        Category( "Source" ),
        Description( "The datum of the source imagery." )]
        public SourceDatum Datum
        {
            get
            {
                return m_mapsetgroupwrapper.Datum;
            }

            set
            {
                m_mapsetgroupwrapper.Datum = value;
                UpdateValidAttributes();
            }
        }

        /// <summary>
        /// Zero counts as unset and blocks creation.
        /// </summary>
        [Description( "The UTM zone for the extent of the mapset." ),
        DefaultValue( @"" ),
        Category( "Location" )]
        public int Zone
        {
            get
            {
                return m_mapsetgroupwrapper.Zone;
            }

            set
            {
                m_mapsetgroupwrapper.Zone = value;
                UpdateValidAttributes();
            }
        }

        /// <summary>
        /// Zero counts as unset; it is also the value that lets SourceDirectory fill in a default.
        /// </summary>
        [DefaultValue( @"" ),
        Category( "Group" ),
        Description( "The lower threshold for the entire mapset group." )]
        public uint LowerGroupThreshold
        {
            get
            {
                return m_mapsetgroupwrapper.LowerGroupThreshold;
            }

            set
            {
                m_mapsetgroupwrapper.LowerGroupThreshold = value;
                UpdateValidAttributes();
            }
        }

        [Description( "The upper threshold for the entire mapset group." ),
        Category( "Group" ),
        DefaultValue( @"" )]
        public uint UpperGroupThreshold
        {
            get
            {
                return m_mapsetgroupwrapper.UpperGroupThreshold;
            }

            set
            {
                m_mapsetgroupwrapper.UpperGroupThreshold = value;
                UpdateValidAttributes();
            }
        }

        /// <summary>
        /// Must exceed 100 to allow creation, so 100 fails and 101 passes.
        /// </summary>
        [Description( "The nominal tile size for analysis." ),
        Category( "Group" ),
        DefaultValue( @"" )]
        public uint NominalTileSize
        {
            get
            {
                return m_mapsetgroupwrapper.NominalTileSize;
            }

            set
            {
                m_mapsetgroupwrapper.NominalTileSize = value;
                UpdateValidAttributes();
            }
        }

        /// <summary>
        /// Part of the creation check (must be above zero), but this setter doesn't call
        /// UpdateValidAttributes, so a change shows up only at the next validating edit.
        /// </summary>
        [DefaultValue( @"9" ),
        Category( "Runtime" ),
        Description( "The minimum cache size required to run the mapset efficiently on a mobile device.  Recommended settings are 4, 9 or 25" )]
        public uint MinCacheSize
        {
            get
            {
                return m_mapsetgroupwrapper.MinCacheSize;
            }

            set
            {
                m_mapsetgroupwrapper.MinCacheSize = value;
            }
        }

        /// <summary>
        /// Passed through unchecked; the 0 to 10 range in the description is not enforced here and
        /// is not part of the creation check.
        /// </summary>
        [DefaultValue( @"0" ),
        Category( "Runtime" ),
        Description( "The mapset rendering priority.  If two mapsets are within thresholds at the current scale the one with the highest priority will be loaded and displayed.\n\nPossible values 1 to 10.  One is the highest priority, 10 the lowest.  If zero the value is ignored at runtime." )]
        public uint Priority
        {
            get
            {
                return m_mapsetgroupwrapper.Priority;
            }

            set
            {
                m_mapsetgroupwrapper.Priority = value;
            }
        }

        /// <summary>
        /// Hidden from the grid; this is the backing object every other property reads and writes,
        /// so it has to be set first.
        /// </summary>
        [Browsable( false )]
        public MapsetGroupWrapper MapsetGroupWrapper
        {
            get
            {
                return m_mapsetgroupwrapper;
            }

            set
            {
                m_mapsetgroupwrapper = value;
            }
        }

        [Browsable( false )]
        public bool StartGroupCreation
        {
            get
            {
                return m_bStartGroupCreation;
            }

            set
            {
                m_bStartGroupCreation = value;
            }
        }

        // This function determines if the minimum parameters are reached to allow mapset group creation
        public void UpdateValidAttributes()
        {
            // All eight conditions must hold for true, and any single failure sends false; Name
            // and SourceDirectory must be non-null because their Length is read directly.
            if ( ( m_mapsetgroupwrapper.Name.Length > 0 )
                 && ( m_mapsetgroupwrapper.SourceDirectory.Length > 0 )
                 && ( m_mapsetgroupwrapper.Datum != SourceDatum.Unknown )
                 && ( m_mapsetgroupwrapper.Zone != 0 )
                 && ( m_mapsetgroupwrapper.LowerGroupThreshold > 0 )
                 && ( m_mapsetgroupwrapper.UpperGroupThreshold > 0 )
                 && ( m_mapsetgroupwrapper.NominalTileSize > 100 )
                 && ( m_mapsetgroupwrapper.MinCacheSize > 0 ) )
            {
                // Everything is good
                ValidAttributes( true );
            }
            else
            {
                // Not good
                ValidAttributes( false );
            }
        }
    } // public class GroupConfigWrapper
} // namespace GARRALIA.Imagery.Application
