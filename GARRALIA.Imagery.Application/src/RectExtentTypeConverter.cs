/*
 * Formats an Extent for a property grid: an all-zero extent shows as an empty cell, and any other
 * extent prints its four edges with two decimals as eastings and northings. Other values and
 * target types go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GARRALIA.Imagery.Application
{
    public class RectExtentTypeConverter : TypeConverter
    {
        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destType )
        {
            if ( destType == typeof( string ) &&
                value is Extent )
            {
                // Cast the value to an Extent type
                Extent extent = (Extent)value;

                // All four edges must be exactly 0.0 for the blank; one non-zero edge prints the
                // whole extent.
                if ( ( extent.dblBottom == 0.0 ) &&
                    ( extent.dblLeft == 0.0 ) &&
                    ( extent.dblRight == 0.0 ) &&
                    ( extent.dblTop == 0.0 ) )
                {
                    return "";
                }
                else
                {
                    // E.g. left 500000, top 6200000.5, right 510000, bottom 6190000 gives "Top
                    // Left: 500000.00E, 6200000.50N, Bottom Right: 510000.00E, 6190000.00N", with
                    // the decimal separator taken from the current culture.
                    string strAppend = "Top Left: ";

                    strAppend += extent.dblLeft.ToString( "0.00" );
                    strAppend += "E, ";
                    strAppend += extent.dblTop.ToString( "0.00" );
                    strAppend += "N, Bottom Right: ";
                    strAppend += extent.dblRight.ToString( "0.00" );
                    strAppend += "E, ";
                    strAppend += extent.dblBottom.ToString("0.00");
                    strAppend += "N";
                    return strAppend;
                }
            }

            return base.ConvertTo( context, culture, value, destType );
        }
    }
}
