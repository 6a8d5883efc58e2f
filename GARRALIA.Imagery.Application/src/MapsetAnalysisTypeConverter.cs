/*
 * Lets a property grid show a MapsetAnalysisWrapper as the one-line summary from DisplayAnalysis;
 * any other value or target type falls back to the standard TypeConverter behaviour.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GARRALIA.Imagery.Application
{
    public class MapsetAnalysisTypeConverter : TypeConverter
    {
        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destType )
        {
            if ( destType == typeof( string ) &&
                value is MapsetAnalysisWrapper )
            {
                // Cast the value to a MapsetAnalysisWrapper type
                MapsetAnalysisWrapper extentInfo = (MapsetAnalysisWrapper)value;

                return extentInfo.DisplayAnalysis();
            }

            // Also handles null and values that are not wrappers.
            return base.ConvertTo( context, culture, value, destType );
        }
    }
}
