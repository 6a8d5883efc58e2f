using System;
using System.Xml.Serialization;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// The explicit numbers are the stored values; renumbering changes how saved data reads back.
    /// </summary>
    public enum ColumnType
    {
        String = 0,
        Number = 1,
        Date = 2
    }

    public enum EsriServicePermission
    {
        View = 0,
        Edit = 1
    }

    public enum EsriServiceType
    {
        Static = 0,
        Dynamic = 1
    }

    public enum CredentialType
    {
        UsernameAndPassword = 0,
        Integrated = 1
    }
}
