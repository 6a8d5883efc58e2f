/*
 * Wraps a pointer to a native Project and rejects a null pointer when it is constructed. Most
 * members forward that pointer to an underscore call and convert the results: unsigned counts
 * become int, and character pointers become managed strings. Databases and tables are returned as
 * new DBase and DbTable wrappers built on each call, with this Project as their parent, so two
 * calls never return the same wrapper object. Dispose releases the pointer through _Dispose only
 * once.
 */
namespace GARRALIA.GeoDb
{
    using System;
    using System.Runtime.InteropServices;

    unsafe public partial class Project : IDisposable
    {
        /// <summary>
        /// Native project pointer. It is checked for null in the constructors and in Dispose.
        /// </summary>
        unsafe private global::Project* _project;

        internal Project(global::Project* project)
        {
            if (project == null) throw new ArgumentNullException( "Project cannot be null.");
            _project = project;
        }

        public Project(IntPtr project)
        {
            if (project == IntPtr.Zero) throw new ArgumentNullException( "Project cannot be null.");
            // ToPointer keeps the full address in both 32-bit and 64-bit processes.
            _project = (global::Project*)project.ToPointer();
        }

        unsafe public IntPtr NativePtr
        {
            get
            {
                return (IntPtr)_project;
            }
        }

        unsafe public bool IsOpen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _IsOpen(_project);
            }
        }

        unsafe public string Name
        {
            get
            {
                return new string(_Name(_project));
            }
        }

        unsafe public string UserName
        {
            get
            {
                return new string(_UserName(_project));
            }
            set
            {
                // The managed string is passed directly to _UserName.
                _UserName(_project, value);
            }
        }

        unsafe public string Directory
        {
            get
            {
                return new string(_Directory(_project));
            }
        }

        unsafe public int DefaultUtmZone
        {
            get
            {
                return _DefaultUtmZone(_project);
            }
        }

        public void Export(string filePath, int zone)
        {
            throw new InvalidOperationException("Not Implemented");
        }

        unsafe public void Close()
        {
            // Close leaves _project set, so later calls still pass the same pointer. Only Dispose
            // clears it.
            _CloseProject(_project);
        }

        unsafe public void ResetModifiedFlags()
        {
            // Each database gets a new DBase wrapper whose parent is this Project. The unsigned
            // count is read again and cast to int on every pass.
            for (int index = 0; index < (int)_NumDatabases(_project); index++)
            {
                new DBase(_GetDatabase(_project, (uint)index), this).ResetModifiedFlags();
            }
        }

        unsafe public int NumDatabases
        {
            get
            {
                return (int)_NumDatabases(_project);
            }
        }

        unsafe public DBase GetDatabase(int index)
        {
            // The index is cast to uint, so -1 becomes 4294967295. A null result gives null
            // instead of a wrapper.
            CDBase* pDb = _GetDatabase(_project, (uint)index);
            if (pDb == null) 
            {
                return null;
            }
            return new DBase(pDb, this);
        }

        unsafe public int NumTables
        {
            get
            {
                return (int)_NumTables(_project);
            }
        }

        unsafe public int NumLayers
        {
            get
            {
                return (int)_NumLayers(_project);
            }
        }

        unsafe public DbTable GetTableByZOrder(int zOrder)
        {
            // The owning database is looked up from the table pointer through _PtrToDBase, so the
            // returned table's Database has this Project as its Parent.
            CDBTable* table = _GetTableByZOrder(_project, (uint)zOrder);
            if (table == null)
            {
                return null;
            }
            return new DbTable(new DBase(_PtrToDBase(table), this), table);
        }

        unsafe public DbTable GetTableByReverseZOrder(int zOrder)
        {
            // Wraps the result in the same way as GetTableByZOrder, but gets the table from
            // _GetTableByReverseZOrder.
            CDBTable* table = _GetTableByReverseZOrder(_project, (uint)zOrder);
            if (table == null)
            {
                return null;
            }
            return new DbTable(new DBase(_PtrToDBase(table), this), table);
        }

        unsafe public bool DataCheckPointed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _DataCheckPointed(_project);
            }
        }

        unsafe public int DataCheckPointLevel
        {
            get
            {
                return (int)_DataCheckPointLevel(_project);
            }
        }

        unsafe public bool DataHasChanged
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _DataHasChangedSinceCommit(_project);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Because the pointer is cleared after release, a second Dispose skips _Dispose
            // entirely.
            if (_project != null)
            {
                _Dispose( _project ); 
                _project = null;
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize(this);
        }
    }
}
