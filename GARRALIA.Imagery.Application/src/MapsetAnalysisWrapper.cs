/*
 * Wraps a MapsetAnalysis so the designer can show whether analysis has run and, through
 * DisplayAnalysis, a text summary of the recommended tile size and the largest fractional tile.
 * The wrapper only holds a reference: Analyze and every read go to the current MapsetAnalysis, and
 * CopyFrom changes which one that is.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;


namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// This wraps up the MapsetAnalysis object for UI designer accessing purposes
    /// </summary>
    public class MapsetAnalysisWrapper
    {
        // Private members

        MapsetAnalysis m_mapsetAnalysis;                // object we're analysing

        public MapsetAnalysisWrapper( MapsetAnalysis mapsetAnalysis )
        {
            m_mapsetAnalysis = mapsetAnalysis;
        }

        /// <summary>
        /// Points the wrapper at another analysis; later reads and Analyze use that one.
        /// </summary>
        public void CopyFrom( MapsetAnalysis mapsetAnalysis )
        {
            m_mapsetAnalysis = mapsetAnalysis;
        }

        [DefaultValue( @"" ),
         Category( "Analysis" ),
         Description( "Analysis information about the source imagery." ),
         ReadOnly( true )]
        public bool Analyzed
        {
            get
            {
                return m_mapsetAnalysis.Analyzed;
            }
        }

        public void Analyze()
        {
            m_mapsetAnalysis.Analyse();
        }

        public string DisplayAnalysis()
        {
            string strReturn = "";

            if ( m_mapsetAnalysis.Analyzed )
            {
                strReturn += "Recommend Parameters = Tile Size (";
                strReturn += m_mapsetAnalysis.TileWidth.ToString();
                strReturn += ",";
                strReturn += m_mapsetAnalysis.TileHeight.ToString();
                strReturn += "), Max Fractional Tile: (";

                // Each axis reports the larger of its upper and lower remainders with two decimals
                // in the current culture, e.g. tile (256,256), upper X 0.30, lower X 0.75, upper Y
                // 0.50, lower Y 0.20 gives "Recommend Parameters = Tile Size (256,256), Max
                // Fractional Tile: (0.75,0.50)"; equal values take the lower one, which prints the
                // same.
                if ( m_mapsetAnalysis.TileFractionalUpperRemainderX > m_mapsetAnalysis.TileFractionalLowerRemainderX )
                {
                    strReturn += m_mapsetAnalysis.TileFractionalUpperRemainderX.ToString("0.00");
                }
                else
                {
                    strReturn += m_mapsetAnalysis.TileFractionalLowerRemainderX.ToString("0.00");
                }

                strReturn += ",";

                if ( m_mapsetAnalysis.TileFractionalUpperRemainderY > m_mapsetAnalysis.TileFractionalLowerRemainderY )
                {
                    strReturn += m_mapsetAnalysis.TileFractionalUpperRemainderY.ToString("0.00");
                }
                else
                {
                    strReturn += m_mapsetAnalysis.TileFractionalLowerRemainderY.ToString("0.00");
                }
                
                strReturn += ")";
            }
            else
            {
                // ImagerySourceDirectory must be non-null here; an empty path gets its own message
                // so the user sees why nothing was analysed.
                if ( m_mapsetAnalysis.ImagerySourceDirectory.Length == 0 )
                {
                    strReturn = "Not analyzed, no source imagery directory";
                }
                else
                {
                    strReturn = "Not analyzed";
                }
            }

            return strReturn;
        }
    } // class MapsetAnalysisWrapper
} // namespace GARRALIA.Imagery.Application
