/*
 * Sends a new primary key value for the row with the given record ID.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
    public delegate void UpdatePrimaryKeyDelegate(Guid recordID, object newValue);
}
