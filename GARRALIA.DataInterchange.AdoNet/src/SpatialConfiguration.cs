namespace GARRALIA.DataInterchange.AdoNet
{
    /// <summary>
    /// Indicates the type of native formatting desired.
    /// </summary>
    /// <remarks>
    /// Set in <see cref="AdoNetDatabase.Project.Config.AddSpatialFunctionConfig"/>.
    /// </remarks>
    public enum NativeFormat
    {
        /// <summary>
        /// Native formatting using WKB format.
        /// </summary>
        WKB,

        /// <summary>
        /// Native formatting using WKT format.
        /// </summary>
        WKT
    }

    /// <summary>
    /// Indicates a spatial function needed for conversion.
    /// </summary>
    /// <remarks>
    /// <b>SQL Server</b>
    /// <ul>
    /// <li><see cref="GeometryAsWKBorT"/>, used in the following methods:  
    /// <ul>
    /// <li><see cref="SqlServerDatabase.Table.BuildSqlSyntax"/></li>
    /// </ul>
    /// </li>
    /// <li><see cref="GeometryFromWKBorT"/>, used in the following methods:  
    /// <ul>
    /// <li><see cref="SqlServerGeography.ParameterExpectedDataType"/></li>
    /// <li><see cref="SqlServerGeometry.ParameterExpectedDataType"/></li>
    /// </ul>
    /// </li>
    /// <li><see cref="IntersectsWhereClause"/>, used in the following methods:  
    /// <ul>
    /// <li><see cref="SqlServerDatabase.Table.BuildSqlSyntax"/>.</li>
    /// </ul>
    /// </li>
    /// </ul>
    /// </remarks>
    public enum SpatialFunction
    {
        /// <summary>
        /// Takes an attribute and returns a Well-Known-Text or Well-Known-Binary
        /// from that attribute.
        /// </summary>
        /// <seealso cref="NativeFormat"/>
        GeometryAsWKBorT,
        /// <summary>
        /// Takes a startTableName and endTableName, returns the condition on how to determine whether a record 
        /// in one table spatially intersects another record in another table.
        /// </summary>
        IntersectsWhereClause,

        /// <summary>
        /// Takes in an attribute as a parameter and returns a column.  This parameter therfore requires a 
        /// set method to describe the parameter attributes.
        /// </summary>
        /// <seealso cref="NativeFormat"/>
        /// <seealso cref="AdoNetDatabase.Project.Query.AdditionalParameters"/>
        GeometryFromWKBorT,

        /// <summary>
        /// To aggregate all passed in geometries and return one normalized geometry.
        /// </summary>
        AggregateGeometry,

        /// <summary>
        /// To check whether a geometry is valid (closed shapes, proper shape type...) returns a boolean condition.
        /// </summary>
        GeometryIsValid,
    }
}
