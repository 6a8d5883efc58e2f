using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GARRALIA.FieldServer.MapViewer
{
    /// <summary>
    /// None means no team configuration is set.
    /// </summary>
    public enum TeamConfigType
    {
        None,
        Polygon,
        Attribute,
        // Other names the parts use for the same three kinds.
        Disabled = None,
        Boundary = Polygon,
        TeamPolygon = Polygon,
        AssignedFeatures = Attribute,
    }
}
