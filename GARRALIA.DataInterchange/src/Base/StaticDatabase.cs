/*
 * Provides a database with no capabilities whose tables are StaticTable copies of other tables,
 * made and registered by CloneTable. FindOrCloneErrorTable reuses a copy by name or makes one with
 * an added merge-error column. When a transfer set is built, each export table becomes one
 * transfer list, crop-by layers are ignored, and validation reports base findings only as
 * warnings.
 */
using System;
using System.Collections.Generic;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange.Base
{
    public class StaticDatabase : Database
    {
        #region Constructors
        public StaticDatabase(StaticTransferDef transferDef, string name) :
            base(name, transferDef, DatabaseCapabilities.None)
        {
            // The CP name is derived from the given name rather than taken as is.
            _cpName = CustomConversions.GetCPAllowedName(name);
        }
        #endregion
        #region Properties
        internal StaticTransferDef StaticTransferDef
        {
            // The setter only accepts a StaticTransferDef, so the cast matches what it stores.
            get { return (StaticTransferDef)_transferDef; }
            set { _transferDef = value; }
        }
        public override DatabaseClass Architecture
        {
            get { return DatabaseClass.Unknown; }
        }
        public override bool SupportsTableCaching
        {
            get
            {
                return false;
            }
        }
        public override string ConnectionString
        {
            get
            {
                return "STATIC DB";
            }
            // Assignments are discarded, so the connection string always reads the fixed value.
            set { }
        }
        #endregion
        #region Methods
        #region Operators
        /// <summary>
        /// Declared with new, so a call made through a Database reference runs the base CloneTable,
        /// not this one.
        /// </summary>
        public new StaticTable CloneTable(ITable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table cannot be null.");
            }
            StaticTable clone = new StaticTable(table, this);
            // Registering the clone here lets later name lookups in Tables find it.
            AddTable(clone);
            return clone;
        }
        public new StaticTable FindOrCloneErrorTable(ITable table)
        {
            // Matching by name means repeated calls for the same table return the first clone, so
            // the extra column is added only once.
            if (Tables.Contains(table.Name))
            {
                return (StaticTable)Tables[table.Name];
            }
            else
            {
                StaticTable clone = CloneTable(table);
                clone.AddAttribute("$_MERGE_ERROR", typeof(string), int.MaxValue, 0, GeoDbKeyType.None);
                return clone;
            }
        }

        #endregion
        #region Internal Methods
        protected internal override TransferSet BuildTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers)
        {
            TransferSet retSet = new TransferSet();
            foreach (ITable table in ExportTables)
            {
                // The handle, args and cropByLayers are not used; each export table becomes one
                // list keyed on its own key attribute.
                retSet.Add(new TableTransferList(table, table.KeyAttribute, null));
            }
            return retSet;
        }
        protected internal override void AddCropByLayersToTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers, TransferSet transferSet)
        {
        }
        #endregion
        #endregion
        #region Overrides
        public override string Provider
        {
            get { return "Static"; }
        }
        public override int MaxIdentifierLength
        {
            get { return 1024; }
        }
        public override bool SupportsCustomGuidCase
        {
            get { return false; }
        }
        public override TableList AvailableRootLevelTables
        {
            get
            {
                // A new list is built on each read from the names of the tables currently held.
                TableList list = new TableList();
                foreach (ITable table in Tables)
                {
                    list.Add(new TableListItem(table.Name));
                }
                return list;
            }
        }
        public override ValidationResult Validate()
        {
            ValidationResult defaultSettings = base.Validate();
            ValidationResult result = new ValidationResult();
            foreach (ValidationStepResult r in defaultSettings.ValidationStepResults)
            {
                // Each base step result is copied as a warning with its message, property name and
                // object.
                result.AddWarning(r.Message, r.PropertyName, r.Object);
            }
            return result;
        }
        #endregion
    }
}
