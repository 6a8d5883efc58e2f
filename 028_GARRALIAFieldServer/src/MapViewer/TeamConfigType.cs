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
    }
}
