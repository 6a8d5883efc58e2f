/*
 * Wraps a pointer to a CDBase together with the Project that owns it. Each property passes that
 * pointer to the matching underscore-prefixed call, and any returned character pointer is copied
 * into a new managed string. Tables and layers come back as new DbTable wrappers linked to this
 * DBase, so a caller can go from a table to Database and then to Parent.
 */
namespace GARRALIA.GeoDb
{
    using System;
    using System.Runtime.InteropServices;

    public partial class DBase
    {
        /// <summary>
        /// Set only by the constructor and passed unchanged to every underscore call.
        /// </summary>
        unsafe private CDBase* _dbase;
        private Project _parent;

        unsafe public DBase(CDBase* dbase, Project parent)
        {
            _dbase = dbase;
            _parent = parent;
        }

        unsafe public bool Open
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _Open(_dbase);
            }
        }

        unsafe public string Name
        {
            get
            {
                return new string(_Name(_dbase));
            }
        }

        unsafe public string Directory
        {
            get
            {
                return new string(_Directory(_dbase));
            }
        }

        unsafe public string ContentDirectory
        {
            get
            {
                return new string(_ContentDir(_dbase));
            }
        }

        unsafe public void ResetModifiedFlags()
        {
            // The count is read again on every pass. Each table gets a short-lived DbTable wrapper
            // that is used only to reset its flags.
            for (int index = 0; index < _NumTables(_dbase); index++)
            {
                new DbTable(this, _GetTable(_dbase, index)).ResetModifiedFlags();
            }
        }

        public Project Parent
        {
            get
            {
                return _parent;
            }
        }

        unsafe public int NumTables
        {
            get
            {
                return _NumTables(_dbase);
            }
        }

        unsafe public DbTable GetTable(int index)
        {
            CDBTable* pTable = _GetTable(_dbase, index);
            // A null pointer gives a null result instead of a wrapper. GetLayer does the same.
            if (pTable == null)
            {
                return null;
            }
            return new DbTable(this, pTable);
        }

        unsafe public DbTable GetLayer(int index)
        {
            CDBTable* pTable = _GetLayer(_dbase, index);
            if (pTable == null)
            {
                return null;
            }
            return new DbTable(this, pTable);
        }

        unsafe public int NumLayersInDatabase
        {
            get
            {
                return _NumLayersInDatabase(_dbase);
            }
        }

        unsafe public DbTable TablesTable
        {
            get
            {
                // Unlike GetTable, this does not test for null, so a null pointer still gives a
                // wrapper whose TableIsNull is true.
                return new DbTable(this, _TablesTable(_dbase));
            }
        }

        unsafe public IntPtr NativePtr
        {
            get
            {
                return (IntPtr)_dbase;
            }
        }

    }
}
