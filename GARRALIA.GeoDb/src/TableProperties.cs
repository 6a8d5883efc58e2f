/*
 * Wraps a native table-properties object and exposes its display, summary, sort, form and symbol
 * settings as .NET properties and methods. Each getter reads straight from the native object on
 * every access: strings are copied into managed strings, enums and numbers are cast, and colors go
 * through the OLE color conversion. Each setter forwards the new value to a matching native setter
 * and then checks the returned HRESULT. The sort column and the sort mode share one packed native
 * short, so each of those two setters reads the other half before it writes. Persist is a separate
 * native call from the setters, and Dispose releases the native object.
 */
namespace GARRALIA.GeoDb
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public partial class TableProperties : IDisposable
    {
        /// <summary>
        /// Native table-properties object this wrapper reads and writes. Every accessor passes it
        /// straight to the native side, so it must stay valid until Dispose.
        /// </summary>
        unsafe internal CTableProperties* _tableProperties;

        /// <summary>
        /// Takes the native pointer as given, with no null check. A null pointer only shows up
        /// later, when a member is used.
        /// </summary>
        unsafe public TableProperties(CTableProperties* tableProperties)
        {
            // Stores the address as given. Dispose later releases this same address.
            _tableProperties = tableProperties;
        }

        /// <summary>
        /// Converts between TableFlags and the native unsigned flag word by cast alone. Any bit
        /// combination passes through unchecked, including bits the enum does not name.
        /// </summary>
        unsafe public TableFlags Flags
        {
            get
            {
                return (TableFlags)_Flags(_tableProperties);
            }
            set
            {
                // The trailing false is passed to every native setter in this class. A negative
                // HRESULT from the native setter is turned into an InvalidOperationException that
                // carries the code in hex.
                int hr = _Flags(_tableProperties, (uint)value, false);
                // Zero and positive HRESULTs, including success codes other than zero, count as
                // success and return quietly.
                if (hr < 0)
                {
                    // {0:X} formats the negative int as its two's-complement bit pattern. For
                    // example, an hr of -1 appears as FFFFFFFF.
                    throw new InvalidOperationException(string.Format("Set table properties flags failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Casts between the managed MeasureUnit and the native GeoDbMeasureUnits. A cast copies
        /// the underlying number rather than matching names, so the two enums have to share numeric
        /// values.
        /// </summary>
        unsafe public MeasureUnit MeasureUnits
        {
            get
            {
                return (MeasureUnit)_MeasureUnits(_tableProperties);
            }
            set
            {
                // This setter alone passes no trailing flag argument.
                int hr = _MeasureUnits(_tableProperties, (GeoDbMeasureUnits)value);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set tableproperties measure units failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public string FriendlyName
        {
            get
            {
                // Native strings are copied into managed strings on every read. Editing the
                // returned value does not change the table.
                return new string(_FriendlyName(_tableProperties));
            }
            // The string goes to the native setter with no managed null or length check.
            set
            {
                int hr = _FriendlyName(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties friendly name failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// DataFormsLibName can be read and written here, while DataFormsLibPath below has only a
        /// getter.
        /// </summary>
        unsafe public string DataFormsLibName
        {
            get
            {
                return new string(_DataFormsLibName(_tableProperties));
            }
            set
            {
                int hr = _DataFormsLibName(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties data forms library name failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public string DataFormsLibPath
        {
            get
            {
                return new string(_DataFormsLibPath(_tableProperties));
            }
        }

        /// <summary>
        /// The form number is passed through as a plain int, and this wrapper does no range check
        /// on it.
        /// </summary>
        unsafe public int DefaultInputForm
        {
            get
            {
                return _DefaultInputForm(_tableProperties);
            }
            set
            {
                int hr = _DefaultInputForm(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties default input form failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Converted to int for the native setter. Enum casts do no validation, so an undefined
        /// value reaches the native side, and a rejection shows up only as a negative HRESULT.
        /// </summary>
        unsafe public DefaultSummaryForm DefaultSummaryForm
        {
            get
            {
                return (DefaultSummaryForm)_DefaultSummaryForm(_tableProperties);
            }
            set
            {
                int hr = _DefaultSummaryForm(_tableProperties, (int)value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties default summary form failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Only the four summary slots, 0 to 3, exist. Any other index, negative ones included,
        /// throws InvalidOperationException rather than ArgumentOutOfRangeException.
        /// </summary>
        unsafe public string GetSummaryAttribute(int index)
        {
            // Each slot has its own native accessor, and the switch picks one. For example, index
            // 2 reads through _SummaryAttribute2, and the native string is copied into a new
            // managed string.
            switch (index)
            {
                case 0:
                    return new string (_SummaryAttribute0(_tableProperties));
                case 1:
                    return new string (_SummaryAttribute1(_tableProperties));
                case 2:
                    return new string (_SummaryAttribute2(_tableProperties));
                case 3:
                    return new string (_SummaryAttribute3(_tableProperties));
                default:
                    throw new InvalidOperationException("Invalid summary attribute index.");
            }
        }

        /// <summary>
        /// Uses the same 0 to 3 slot range as GetSummaryAttribute. The index is checked before any
        /// native call is made, so a bad index never reaches the native side.
        /// </summary>
        unsafe public void SetSummaryAttributeWidth(int index, float width)
        {
            int hr;
            switch (index)
            {
                case 0:
                    hr = _SummaryAttributeWidth0(_tableProperties, width, false);
                    break;
                case 1:
                    hr = _SummaryAttributeWidth1(_tableProperties, width, false);
                    break;
                case 2:
                    hr = _SummaryAttributeWidth2(_tableProperties, width, false);
                    break;
                case 3:
                    hr = _SummaryAttributeWidth3(_tableProperties, width, false);
                    break;
                default:
                    throw new InvalidOperationException("Invalid summary attribute index.");
            }
            // This check is reached only after one of the four native setters has run, so hr
            // always holds a real native result here.
            if (hr < 0)
            {
                throw new InvalidOperationException(string.Format("Set table properties summary attribute width failed. HR = {0:X}", hr));
            }
        }

        /// <summary>
        /// Reads the width of slot 0 to 3. Any other index throws before any native call is made.
        /// </summary>
        unsafe public float GetSummaryAttributeWidth(int index)
        {
            // Mirrors SetSummaryAttributeWidth slot for slot. The float comes back from the native
            // side with no conversion.
            switch (index)
            {
                case 0:
                    return _SummaryAttributeWidth0(_tableProperties);
                case 1:
                    return _SummaryAttributeWidth1(_tableProperties);
                case 2:
                    return _SummaryAttributeWidth2(_tableProperties);
                case 3:
                    return _SummaryAttributeWidth3(_tableProperties);
                default:
                    throw new InvalidOperationException("Invalid summary attribute index.");
            }
        }

        /// <summary>
        /// The U1 attributes marshal the bool as a single byte in both the getter and the setter.
        /// </summary>
        unsafe public bool CaseSensitiveFiltering
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _CaseSensitiveFiltering(_tableProperties);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int hr = _CaseSensitiveFiltering(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties case sensitive filtering failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// SummaryFilter and SummaryFilterMax are two separate native strings, and this wrapper
        /// does not check one against the other.
        /// </summary>
        unsafe public string SummaryFilter
        {
            get
            {
                return new string(_SummaryFilter(_tableProperties));
            }
            set
            {
                int hr = _SummaryFilter(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties summary filter failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public string SummaryFilterMax
        {
            get
            {
                return new string(_SummaryFilterMax(_tableProperties));
            }
            set
            {
                int hr = _SummaryFilterMax(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties summary filter max failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Converted to short for the native setter, and cast back to FilterMode on read with no
        /// validation.
        /// </summary>
        unsafe public FilterMode SummaryFilterType
        {
            get
            {
                return (FilterMode)_SummaryFilterType(_tableProperties);
            }
            set
            {
                int hr = _SummaryFilterType(_tableProperties, (short)value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties summary mode failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// The native sort value packs the column and the mode into one short, as column * N +
        /// mode, where N is the number of SortMode values. For example, with N = 3, a stored 7
        /// means column 2, mode 1.
        /// </summary>
        unsafe public short SortColumnIndex
        {
            // Enum.GetValues is evaluated on every read, so N is the count of declared SortMode
            // members. For example, with a stored 7 and N = 3, 7 / 3 gives column 2.
            get
            {
                // Integer division by N recovers the column part of the packed value.
                return (short)(_SortMode(_tableProperties) / Enum.GetValues(typeof(SortMode)).Length);
            }
            // Columns 0 to 3 pass, matching the four summary slots. Any value of 4 or more throws
            // IndexOutOfRangeException before the native sort value is read or written.
            set
            {
                // Only the upper bound is checked, so a negative column still gets through.
                if (value >= 4) throw new IndexOutOfRangeException("Invalid summary attribute index.");
                // This is the column part of the packed value. For example, with N = 3 and column
                // 3 it is 9.
                int nSortSet = Enum.GetValues(typeof (SortMode)).Length * value;
                // The current mode is read first, so changing the column keeps the mode already
                // set. For example, with N = 3, mode 1 and column 2, the value written is 1 + 6 =
                // 7.
                short wValue = (short)((short)SortMode + nSortSet);
                // One native write stores both parts, so the column and the mode change together,
                // and a failed write leaves neither updated by this call.
                int hr = _SortMode(_tableProperties, wValue, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties sort column index failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Holds the remainder part of the same packed value that SortColumnIndex uses.
        /// </summary>
        unsafe public SortMode SortMode
        {
            get
            {
                // The remainder recovers the mode. For example, a stored 7 with N = 3 gives 7 % 3
                // = 1.
                return (SortMode)(_SortMode(_tableProperties) % Enum.GetValues(typeof(SortMode)).Length);
            }
            set
            {
                // The current column is read first, so changing the mode keeps the column already
                // set.
                short wValue = (short)(Enum.GetValues(typeof(SortMode)).Length * SortColumnIndex + (short)value);
                // For example, with N = 3, the current column 2 and a new mode 0, the value
                // written is 6.
                int hr = _SortMode(_tableProperties, wValue, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties sort mode failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Casts between the managed LengthUnits and the native GeoDBLengthUnits, which must share
        /// numeric values for the mapping to hold.
        /// </summary>
        unsafe public LengthUnits ProximityDistanceUnits
        {
            get
            {
                return (LengthUnits)_ProximityDistanceUnits(_tableProperties);
            }
            set
            {
                int hr = _ProximityDistanceUnits(_tableProperties, (GeoDBLengthUnits)value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties proximity units failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// The distance is passed as a double with no managed range check. Its unit is set
        /// separately through ProximityDistanceUnits.
        /// </summary>
        unsafe public double ProximityDistance
        {
            get
            {
                return _ProximityDistance(_tableProperties);
            }
            set
            {
                int hr = _ProximityDistance(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties proximity distance failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// ShowFilterTab and ShowColumnsTab are independent native flags, each marshaled as a
        /// single byte.
        /// </summary>
        unsafe public bool ShowFilterTab
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _ShowFilterTab(_tableProperties);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int hr = _ShowFilterTab(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties show filter tab failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public bool ShowColumnsTab
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _ShowColumnsTab(_tableProperties);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int hr = _ShowColumnsTab(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties show columns tab failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Unlike the summary slot methods, the index goes straight to the native side with no
        /// managed range check.
        /// </summary>
        unsafe public uint GetFormsMask(int index)
        {
            return _FormsMask(_tableProperties, index);
        }

        /// <summary>
        /// Replaces the whole mask for that index. To change a single bit, read it with
        /// GetFormsMask, combine the bits, and write the result back.
        /// </summary>
        unsafe public void SetFormsMask(int index, uint setting)
        {
            int hr = _FormsMask(_tableProperties, index, setting, false);
            if (hr < 0)
            {
                throw new InvalidOperationException(string.Format("Set table properties forms mask failed. HR = {0:X}", hr));
            }
        }

        /// <summary>
        /// The managed GeoDbLineStyle and global::GeoDbLineStyle are distinct types with the same
        /// name. The global:: prefix in the setter selects the native one, and the two are linked
        /// only by cast.
        /// </summary>
        unsafe public GeoDbLineStyle LineStyle
        {
            get
            {
                return (GeoDbLineStyle)_LineStyle(_tableProperties);
            }
            set
            {
                int hr = _LineStyle(_tableProperties, (global::GeoDbLineStyle)value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties line style failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// The width is passed as an int with no managed range check.
        /// </summary>
        unsafe public int DisplayWidth
        {
            get
            {
                return _DisplayWidth(_tableProperties);
            }
            set
            {
                int hr = _DisplayWidth(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties display width failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public Color DisplayColor
        {
            get
            {
                // The native side stores colors as OLE color values. FromOle maps them back to a
                // System.Drawing.Color.
                return ColorTranslator.FromOle((int)_DisplayColor(_tableProperties));
            }
            set
            {
                // ToOle turns a known system color into its OLE system-color form, not into plain
                // RGB. The cast to uint keeps the bit pattern as it is.
                uint color = (uint)ColorTranslator.ToOle(value);
                // The native setter receives the OLE bit pattern.
                int hr = _DisplayColor(_tableProperties, color, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties display color failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// FillPolygons and PolygonFillColor are separate native settings, and this wrapper does
        /// not link them.
        /// </summary>
        unsafe public bool FillPolygons
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _FillPolygons(_tableProperties);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int hr = _FillPolygons(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties fill polygons failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public Color PolygonFillColor
        {
            get
            {
                // The native uint is reinterpreted as int before FromOle, matching the conversion
                // DisplayColor uses.
                return ColorTranslator.FromOle((int)_PolygonFillColor(_tableProperties));
            }
            set
            {
                // Uses the same OLE color conversion as DisplayColor.
                uint color = (uint)ColorTranslator.ToOle(value);
                int hr = _PolygonFillColor(_tableProperties, color, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties polygon fill color failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// ZoomThreshold and ZoomLowerThreshold are separate native values, and nothing here checks
        /// their order against each other.
        /// </summary>
        unsafe public int ZoomThreshold
        {
            get
            {
                return _ZoomThreshold(_tableProperties);
            }
            set
            {
                int hr = _ZoomThreshold(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties zoom threshold failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public int ZoomLowerThreshold
        {
            get
            {
                return _ZoomLowerThreshold(_tableProperties);
            }
            set
            {
                int hr = _ZoomLowerThreshold(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties zoom lower threshold failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Read-only here, with no setter.
        /// </summary>
        unsafe public int IconIndex
        {
            get
            {
                return _IconIndex(_tableProperties);
            }
        }
        
        /// <summary>
        /// The label attribute is passed as a plain string. This wrapper does not check it against
        /// the table's attributes.
        /// </summary>
        unsafe public string LabelAttribute
        {
            get
            {
                return new string(_LabelAttribute(_tableProperties));
            }
            set
            {
                int hr = _LabelAttribute(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties label attribute failed. HR = {0:X}", hr));
                }
            }
        }
        
        unsafe public int LabelThreshold
        {
            get
            {
                return _LabelThreshold(_tableProperties);
            }
            set
            {
                int hr = _LabelThreshold(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties zoom threshold failed. HR = {0:X}", hr));
                }
            }
        }
        
        /// <summary>
        /// MemoID and AttachmentID are read-only here and come straight from the native object as
        /// ints.
        /// </summary>
        unsafe public int MemoID
        {
            get
            {
                return _MemoID(_tableProperties);
            }
        }

        unsafe public int AttachmentID
        {
            get
            {
                return _AttachmentID(_tableProperties);
            }
        }

        /// <summary>
        /// Writes the current property values through the native persist call. A negative HRESULT
        /// throws.
        /// </summary>
        unsafe public void Persist()
        {
            // None of the setters call Persist, so a caller that wants the values saved calls it
            // after the changes. Its result uses the same negative-HRESULT rule as the setters.
            int hr = _PersistTableProperties(_tableProperties);
            if (hr < 0)
            {
                throw new InvalidOperationException(string.Format("Persist table properties failed. HR = {0:X}", hr));
            }
        }

        /// <summary>
        /// SymbolsEnabled and UseCustomSymbolFont are single-byte native booleans that are set
        /// independently of each other.
        /// </summary>
        unsafe public bool SymbolsEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _SymbolsEnabled(_tableProperties);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int hr = _SymbolsEnabled(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols enabled failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public bool UseCustomSymbolFont
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _UseCustomSymbolFont(_tableProperties);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int hr = _UseCustomSymbolFont(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties Use Custom Symbol Font failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// The symbol code is a ushort, so values from 0 to 65535 can be passed. The range is
        /// enforced by the type, not by a check.
        /// </summary>
        unsafe public ushort DefaultSymbolCode
        {
            get
            {
                return _DefaultSymbolCode(_tableProperties);
            }
            set
            {
                int hr = _DefaultSymbolCode(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols default symbol code failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// The font size is also a ushort and goes to the native side unchanged.
        /// </summary>
        unsafe public ushort SymbolFontSize
        {
            get
            {
                return _SymbolFontSize(_tableProperties);
            }
            set
            {
                int hr = _SymbolFontSize(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols font size failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// SymbolFontFile and SymbolFaceName are separate native strings, and this wrapper does not
        /// check that they match.
        /// </summary>
        unsafe public string SymbolFontFile
        {
            get
            {
                return new string(_SymbolFontFile(_tableProperties));
            }
            set
            {
                int hr = _SymbolFontFile(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols font file failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public string SymbolFaceName
        {
            get
            {
                return new string(_SymbolFaceName(_tableProperties));
            }
            set
            {
                int hr = _SymbolFaceName(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols face name failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// The character set is passed as a plain int with no mapping.
        /// </summary>
        unsafe public int SymbolCharSet
        {
            get
            {
                return _SymbolCharSet(_tableProperties);
            }
            set
            {
                int hr = _SymbolCharSet(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols charater set failed. HR = {0:X}", hr));
                }
            }
        }

        unsafe public string SymbolAttribute
        {
            get
            {
                return new string(_SymbolAttribute(_tableProperties));
            }
            set
            {
                int hr = _SymbolAttribute(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols attribute failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Unlike the int zoom and label thresholds, this threshold is a uint, so it cannot be
        /// negative.
        /// </summary>
        unsafe public uint SymbolThreshold
        {
            get
            {
                return _SymbolThreshold(_tableProperties);
            }
            set
            {
                int hr = _SymbolThreshold(_tableProperties, value, false);
                if (hr < 0)
                {
                    throw new InvalidOperationException(string.Format("Set table properties symbols threshold failed. HR = {0:X}", hr));
                }
            }
        }

        /// <summary>
        /// Releases the native properties object on both the Dispose and the finalizer path, since
        /// disposing is ignored. Calling Dispose twice passes the same pointer to the native side
        /// twice.
        /// </summary>
        unsafe protected virtual void Dispose(bool disposing)
        {
            _Dispose(_tableProperties);
        }

        public void Dispose()
        {
            Dispose( true );
            // Stops a finalizer from releasing the native object a second time after Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
