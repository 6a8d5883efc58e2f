using System;

namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// A collection to hold your databases. 
    /// </summary>
    /// <remarks>
    /// Database names must be unique (ignoring case) within the collection.
    /// </remarks>
    internal class DatabaseCollection : IDatabaseCollectionInternal
    {
        private System.Collections.Generic.List<Database> _internalList = new System.Collections.Generic.List<Database>();

        /// <summary>
        /// Finds the first instance matching the provided name.
        /// </summary>
        /// <param name="name">The database name to search for.</param>
        /// <returns>The found database.</returns>
        public Database this[string name]
        {
            get
            {
                foreach (Database database in _internalList)
                {
                    if (database.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return database;
                    }
                }
                // A missing name gives null here and does not throw. Callers such as
                // Role.Databases check Contains first.
                return null;
            }
        }

        /// <summary>
        /// Database at index.
        /// </summary>
        /// <param name="index">The index to the database.</param>
        /// <returns></returns>
        public Database this[int index]
        {
            get
            {
                return _internalList[index];
            }
        }

        /// <summary>
        /// Simple check to see if the database is added by name.
        /// </summary>
        /// <param name="databaseName">The name of the database to check.</param>
        /// <returns>True if the database name is found inside this collection.</returns>
        public bool Contains(string databaseName)
        {
            foreach (Database database in _internalList)
            {
                if (database.Name.Equals(databaseName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check to see if your database is in the collection.
        /// </summary>
        /// <param name="database">The database you are looking for.</param>
        /// <returns>True if the database is found in the collection.</returns>
        public bool Contains(Database database)
        {
            // This checks reference equality through List.Contains. A different Database object
            // with the same name returns false.
            return _internalList.Contains(database);
        }
        /// <summary>
        /// Return true if a database with the specified CPName is found in the collection.
        /// </summary>
        /// <param name="cpDatabaseName">Name of the database to look for.</param>
        /// <returns>True if the database was found.</returns>
        public bool ContainsCP(string cpDatabaseName)
        {
            foreach (Database database in _internalList)
            {
                if (database.CPName.Equals(cpDatabaseName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;        
        }
        /// <summary>
        /// Find all Database objects in a collection that have the specified CPName
        /// </summary>
        /// <param name="cpDatabaseName">Database to look for.</param>
        /// <returns>The collection of databases that were found.</returns>
        public IDatabaseCollection Find(string cpDatabaseName)
        {
            // Add refuses duplicate names, so if two databases had the same name only the first
            // would fit; names are already unique by Add.
            IDatabaseCollectionInternal newlist = new DatabaseCollection();
            foreach (Database database in _internalList)
            {
                if (database.CPName.Equals(cpDatabaseName, StringComparison.InvariantCultureIgnoreCase))
                {
                    newlist.Add(database);
                }
            }
            return newlist;
        }
        /// <summary>
        /// Count of the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return _internalList.Count; }
        }
        #region IEnumerable Members
        public System.Collections.Generic.IEnumerator<Database> GetEnumerator()
        {
            return _internalList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _internalList.GetEnumerator();
        }

        #endregion

        void IDatabaseCollectionInternal.Add(Database database)
        {
            // Only the name is compared, ignoring case. CPName may be shared by several databases,
            // which is why Find returns a collection.
            if (Contains(database.Name))
            {
                throw new ArgumentException("Duplicate database name. Please re-name one of your databases named " +
                    database.Name + " before adding it to your transfer definition");
            }
            _internalList.Add(database);
        }
        /// <summary>
        /// Remove a database from the collection of databases.
        /// </summary>
        /// <param name="name">Name of the database you are looking for.</param>
        void IDatabaseCollectionInternal.Remove(string name)
        {
            // A missing name is ignored, not reported.
            if (Contains(name))
            {
                _internalList.Remove(this[name]);
            }
        }

    }
}
