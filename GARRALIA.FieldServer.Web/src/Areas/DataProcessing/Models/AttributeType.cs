/*
 * Enumerates the four kinds of value an attribute can hold.
 */
using System.Web;

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    public enum AttributeType
    {
        Numeric,
        Text,
        Domain,
        Date
    }
}
