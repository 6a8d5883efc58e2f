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
        Date = 2,
        Text = String,
        Numeric = Number
    }

    public enum EsriServicePermission
    {
        View = 0,
        Edit = 1,
        // Other names the parts use: viewing (read-only, primary attributes) and editing the data.
        ViewAttributes = View,
        ReadOnly = View,
        PrimaryAttributes = View,
        EditAttributes = Edit,
        EditData = Edit,
        Editable = Edit,
        SecondaryAttributes = Edit
    }

    public enum EsriServiceType
    {
        Static = 0,
        Dynamic = 1
    }

    public enum CredentialType
    {
        UsernameAndPassword = 0,
        Integrated = 1,
        // Other names the parts use: a name and password checked by the server (database, stored,
        // or a named Windows account), and the caller's own Windows identity.
        Database = UsernameAndPassword,
        Stored = UsernameAndPassword,
        WindowsAccount = UsernameAndPassword,
        Windows = Integrated,
        WindowsDomain = Integrated,
        CurrentUser = Integrated
    }
}
