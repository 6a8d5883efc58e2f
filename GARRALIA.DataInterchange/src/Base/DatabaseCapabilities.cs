/*
 * Capability bits a database reports, combined with bitwise OR. Each member is a distinct power of
 * two, so SupportsMergeSql | SupportsNamedParameters gives 96.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// Test a bit with HasFlag or a mask, because combined values match no single named member.
    /// </summary>
    [Flags]
    public enum DatabaseCapabilities : uint
    {
        None = 0,
        SupportsSpatialSelection = 1,
        SupportsVersioning = 2,
        ConnectionStringEditable = 4,
        SupportsKeySelection = 8,
        SupportsMerging = 16,
        SupportsMergeSql = 32,
        SupportsNamedParameters = 64,
        /// <summary>Parameters are bound by position ("?"), as OleDb does.</summary>
        HasPositionalParameters = 128
    }
}
