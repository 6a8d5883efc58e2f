/*
 * Wraps a CDBTable pointer and, when it is built through the internal constructor, the DBase that
 * owns it. The bit properties read single bits of the word from _Flags, and they and the
 * layer-kind tests return true when the pointer is null. The remaining members pass the pointer
 * straight to their underscore calls. Backup copies the native table into a new wrapper with no
 * database, and Dispose hands the pointer to _Dispose.
 */
namespace GARRALIA.GeoDb
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    public partial class DbTable : IDisposable
    {
        bool _closeTable = false;
        /// <summary>
        /// May be null. Only the bit and layer-kind properties test for that before using it.
        /// </summary>
        unsafe internal CDBTable* _dbTable;
        /// <summary>
        /// Set only by the internal two-argument constructor. It stays null for tables built from a
        /// raw pointer or an int, and for tables made by Backup.
        /// </summary>
        internal DBase _dbase;

        unsafe public DbTable(int oh_dbtable)
        {
            // The integer is read directly as the table address.
            _dbTable = (CDBTable*)oh_dbtable;
        }

        unsafe public DbTable(CDBTable* dbtable)
        {
            _dbTable = dbtable;
        }

        unsafe internal DbTable( DBase dbase, CDBTable* dbtable )
        {
            _dbase = dbase;
            _dbTable = dbtable;
        }

        internal DbTable() {}

        unsafe public bool TableIsNull
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (_dbTable == null);
            }
        }

        unsafe public bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A missing table reports read-only. Every bit test below also returns true for a
                // null pointer.
                if (_dbTable == null)
                {
                    return true;
                }
                // Bit 1 of the flags word. For 0x12, shifting gives 0x9 and 0x9 & 1 is 1, so the
                // result is true. For 0x10, shifting gives 0x8, so the result is false.
                return (((uint)_Flags(_dbTable) >> 1) & 0x01) != 0;
            }
        }

        unsafe public bool IsSpatialReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (_dbTable == null)
                {
                    return true;
                }
                // Bit 6 of the flags word, so a value of 0x40 gives true.
                return (((uint)_Flags(_dbTable) >> 6) & 0x01) != 0;
            }
        }

        unsafe public bool IsPointLayer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The layer-kind tests also answer true for a null table, so with no table
                // IsPointLayer, IsLineLayer, IsPolygonLayer and IsMultipointLayer are all true at
                // once.
                if (_dbTable == null)
                {
                    return true;
                }
                return _IsPointLayer(_dbTable);
            }
        }

        unsafe public bool IsLineLayer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (_dbTable == null)
                {
                    return true;
                }
                return _IsLineLayer(_dbTable);
            }
        }

        unsafe public bool IsPolygonLayer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (_dbTable == null)
                {
                    return true;
                }
                return _IsPolygonLayer(_dbTable);
            }
        }

        unsafe public bool IsMultipointLayer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (_dbTable == null)
                {
                    return true;
                }
                return _IsMultipointLayer(_dbTable);
            }
        }

        unsafe public bool IsVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (_dbTable == null)
                {
                    return true;
                }
                // Bit 4 of the flags word, so 0x10 gives true and 0x08 gives false.
                return (((uint)_Flags(_dbTable) >> 4) & 0x01) != 0;
            }
        }

        unsafe public bool AutoCalcMeasure
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (_dbTable == null)
                {
                    return true;
                }
                // Bit 20 of the flags word, so 0x100000 gives true and 0x80000 gives false.
                return ((uint)((uint)_Flags(_dbTable) >> 20) & 0x01) != 0;
            }
        }

        unsafe public GeoDbTableType Type
        {
            get
            {
                // From here on, the members pass the pointer through without a null test.
                return (GeoDbTableType)_Type(_dbTable);
            }
        }

        unsafe public bool HasM
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _HasM(_dbTable);
            }
        }

        unsafe public string TypeName
        {
            get
            {
                return new string(_TypeName(_dbTable));
            }
        }

        unsafe public IntPtr NativePtr
        {
            get
            {
                return (IntPtr)_dbTable;
            }
        }

        public static EsriShapeType GeoDbToEsriType(GeoDbTableType type)
        {
            // Converts by passing the enum's integer value through _GeoDbTableTypeToESRIShapeType.
            // EsriToGeoDbType does the reverse with _ESRIShapeTypeToGeoDbTableType.
            return (EsriShapeType)_GeoDbTableTypeToESRIShapeType((int)type);
        }

        public static GeoDbTableType EsriToGeoDbType(EsriShapeType type)
        {
            return (GeoDbTableType)_ESRIShapeTypeToGeoDbTableType((int)type);
        }

        unsafe public bool Open
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _Open(_dbTable);
            }
        }

        unsafe public bool Modified
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _Modified(_dbTable);
            }
        }

        unsafe public long TableVersion
        {
            get
            {
                return _GetTableVersion(_dbTable);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsValidIndex(int index)
        {
            return _IsValidIndex(_dbTable, index);
        }

        public DBase Database
        {
            get
            {
                return _dbase;
            }
        }

        unsafe public string Directory
        {
            get
            {
                string rawDirectory = new string(_Directory(_dbTable));
                // Drops the first four characters when the raw text is longer than four, so a raw
                // value of seven characters returns its last three. A value of four characters or
                // fewer comes back unchanged.
                if (rawDirectory.Length > 4)
                {
                    return rawDirectory.Substring(4);
                }
                return rawDirectory;
            }
        }

        unsafe public string Name
        {
            get
            {
                return new string(_Name(_dbTable));
            }
        }

        unsafe public string QualifiedName
        {
            get
            {
                return new string(_QualifiedName(_dbTable));
            }
        }

        unsafe public string FriendlyName
        {
            get
            {
                return new string(_FriendlyName(_dbTable));
            }
        }

        unsafe public TableFlags Flags
        {
            get
            {
                // Exposes the whole flags word as TableFlags. The setter writes the value back as
                // a uint through the two-argument _Flags overload.
                return (TableFlags)_Flags(_dbTable);
            }
            set
            {
                _Flags(_dbTable, (uint)value);
            }
        }

        unsafe public TableProperties Properties
        {
            get
            {
                return new TableProperties(_TableProperties(_dbTable));
            }
        }

        unsafe public bool SchemaCheckPointed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _SchemaCheckPointed(_dbTable);
            }
        }

        unsafe public bool DataIsCheckPointed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True for any non-zero level, so level 2 gives true and level 0 gives false.
                return (_DataCheckPointLevel(_dbTable) != 0u);
            }
        }

        unsafe public int DataCheckPointLevel
        {
            get
            {
                return (int)_DataCheckPointLevel(_dbTable);
            }
        }

        unsafe public bool MergingData
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _MergingData(_dbTable);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _MergingData(_dbTable, value);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsNull(int index, int attribute)
        {
            return _IsNull(_dbTable, index, attribute);
        }

        unsafe public AttributeList Attributes
        {
            get
            {
                return new AttributeList(_Attributes(_dbTable));
            }
        }

        unsafe public int NumEntries
        {
            get
            {
                return _NumEntries(_dbTable);
            }
        }

        unsafe public int NumNonDeletedEntries
        {
            get
            {
                return _NumNonDeletedEntries(_dbTable);
            }
        }

        unsafe public bool IsDataOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _IsDataOnly(_dbTable);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool EntryDeleted(int index)
        {
            return _EntryDeleted(_dbTable, index);
        }

        unsafe public string HexDumpEntry(int index)
        {
            return new string(_HexDumpEntry(_dbTable, index));
        }

        unsafe public string CharDumpEntry(int index)
        {
            return new string(_HexDumpEntry(_dbTable, index));
        }

        public string GetBlobExtension(int index, string attributeName)
        {
            // The null name check comes first. A null cell then returns null, so GetBlobPath is
            // only reached for entries that hold a value.
            if (attributeName == null) throw new ArgumentNullException("Attribute name cannot be null.");
            if (IsNull(index, attributeName)) return null;
            // Path.GetExtension keeps the leading dot, so a path ending in photo.jpg gives .jpg. A
            // path with no extension gives an empty string.
            return Path.GetExtension(this.GetBlobPath(index, attributeName));
        }

        unsafe public DbTable Backup()
        {
            // _Copy produces a separate table, and a null result is turned into an exception.
            CDBTable* pTable = _Copy(_dbTable);
            if (pTable == null)
            {
                throw new InvalidOperationException("Could not copy table. Unknown error.");
            }
            // The copy is wrapped without a DBase, so its Database property is null.
            return new DbTable(pTable);
        }

        unsafe protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted, and the table pointer goes straight to
            // _Dispose.
            _Dispose(_dbTable); 
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize(this);
        }
    }
}
