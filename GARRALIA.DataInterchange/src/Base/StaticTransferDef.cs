namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// Instructs GARRALIA on which tables/attributes build a network from.
    /// </summary>
    public class StaticTransferDef : TransferDef
    {
        /// <summary>
        /// Creates a new TransferDef, for a project with the given name.
        /// </summary>
        /// <param name="projectName">The name of the project used to construct the unique Database Name.</param>
        public StaticTransferDef(string projectName)
        {
            _projectName = projectName;
        }

        /// <summary>
        /// Creates a new StaticDatabase, adds it to the TransferDef, and returns a reference.
        /// </summary>
        /// <param name="databaseName">The name of the StaticDatabase to create.</param>
        public StaticDatabase AddDatabase(string databaseName)
        {
            // _databases is a table-style collection, so this duplicate check ignores case;
            // "Roads" and "ROADS" collide.
            if (_databases.Contains(databaseName))
                throw new System.ArgumentException("Database already exists.");
            // The new database receives this definition as its owner both here and again through
            // the public overload below.
            StaticDatabase database = new StaticDatabase(this, databaseName);
            AddDatabase(database);
            return database;
        }

        /// <summary>
        /// Allows the user to add a StaticDatabase that was already created.
        /// </summary>
        /// <param name="database">StaticDatabase to add to the TransferDef.</param>
        public void AddDatabase(StaticDatabase database)
        {
            base.AddDatabase(database);
            // Setting the back-reference after the base add means a throw from base.AddDatabase
            // leaves the database unattached.
            database.StaticTransferDef = this;
        }

        /// <summary>
        /// The "$" prefix is kept by GetCPAllowedName, so this attribute name passes through name
        /// conversion unchanged.
        /// </summary>
        public const string ERROR_ATTRIBUTE_NAME = "$_MERGE_ERROR";

        /// <summary>
        /// Example: project "Main" gives "Static: Main".
        /// </summary>
        public override string Name { get { return "Static: " + _projectName; } }
    }
}
