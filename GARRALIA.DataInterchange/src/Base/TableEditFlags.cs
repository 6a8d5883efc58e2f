/*
 * Per-table edit and behaviour flags, combined with bitwise OR. No member is zero, so a value of 0
 * means no flags are set.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
    [Flags]
    public enum TableEditFlags : uint
    {
        CanModifyReadOnly = 1,
        SupportsCaching = 2,
        CanModifyMerge = 4,
        CanScanRelatedTables = 8,
        IsAlwaysReadOnly = 16,
        CanModifyTypeAndGeometry = 32
    }
}
