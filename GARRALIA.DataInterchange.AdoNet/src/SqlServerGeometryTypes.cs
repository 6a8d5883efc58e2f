/*
 * Declares empty SQL Server geography and geometry classes with no members.
 */
using System.Data.SqlTypes;

namespace GARRALIA.DataInterchange.AdoNet
{
    public class SqlServerGeography { }
 
    public class SqlServerGeometry { }
   
}
