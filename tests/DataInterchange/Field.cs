using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.Tests.DataInterchange
{
    /// <summary>
    /// A small solution: database "Water" with the table "Valves" (key ID, Name, memo Notes) holding two rows,
    /// in the Default role as a loaded solution has it.
    /// </summary>
    static class Field
    {
        static readonly object _locker = new object();

        public static void Configure()
        {
            lock (_locker)
            {
                try
                {
                    if (!Configuration.Initialized)
                        Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
                }
                catch (System.InvalidOperationException)
                {
                    // Another area's test initialized it at the same moment.
                }
            }
        }

        public static StaticTransferDef NewSolution(string projectName)
        {
            Configure();
            var td = new StaticTransferDef(projectName);
            StaticDatabase db = td.AddDatabase("Water");
            var schema = new Database.StaticTable("Valves", db);
            schema.AddAttribute("ID", typeof(string), 8, 0, GeoDbKeyType.PrimaryKey);
            schema.AddAttribute("Name", typeof(string), 20, 0, GeoDbKeyType.None);
            schema.AddAttribute("Notes", typeof(string), 1000, 0, GeoDbKeyType.None);
            Database.StaticTable valves = db.CloneTable(schema);
            td.GetRole(GARRALIA.DataInterchange.Role.DEFAULT_NAME).Add(valves);
            foreach (var values in new[] { new[] { "V1", "North", "" }, new[] { "V2", "South", "Leaks at the flange" } })
            {
                var row = new TransferDefRow();
                row.AddNativeValue(valves.Attributes["ID"], values[0]);
                row.AddNativeValue(valves.Attributes["Name"], values[1]);
                row.AddNativeValue(valves.Attributes["Notes"], values[2]);
                valves.AddRow(row);
            }
            return td;
        }
    }
}
