using System;
using System.ComponentModel;
using System.Globalization;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Shows an extent (a copy taken when it is built or set) in the property grid.
    /// </summary>
    public class ExtentWrapper
    {
        private Extent m_extent;

        public ExtentWrapper(Extent extent)
        {
            m_extent = extent;
        }

        public void SetExtent(Extent extent)
        {
            m_extent = extent;
        }

        [Browsable(false)]
        public Extent Extent
        {
            get { return m_extent; }
        }

        [ReadOnly(true)] public double Left { get { return m_extent.dblLeft; } }
        [ReadOnly(true)] public double Top { get { return m_extent.dblTop; } }
        [ReadOnly(true)] public double Right { get { return m_extent.dblRight; } }
        [ReadOnly(true)] public double Bottom { get { return m_extent.dblBottom; } }
    }

    /// <summary>
    /// Shows an ExtentWrapper in one line, as RectExtentTypeConverter shows an Extent, and expands to its four edges.
    /// </summary>
    public class ExtentTypeConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is ExtentWrapper)
            {
                return new RectExtentTypeConverter().ConvertTo(context, culture, ((ExtentWrapper)value).Extent, destType);
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
