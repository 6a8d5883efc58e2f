/*
 * Common contract for transferable items: names, CP name and transfer settings.
 * TransferConfiguration is also exposed as a string and a uint. Items sort via IComparable, with
 * ComparableParent giving their owner.
 */
using System;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange
{
    public interface ITransferMergeItem : IComparable
    {
        string Name { get; }

        string QueryName { get; }
        string QualifiedQueryName { get; }
        string CPName { get; set; }

        TransferMergeItem.TransferFlags TransferConfiguration { get; set; }
        bool Export { get; set; }
        bool Merge { get; set; }

        string TransferConfigurationString { get; set; }
        uint TransferConfigurationUint { get; set; }

        bool IsChangedFromAutoScan { get; }

        IComparable ComparableParent { get; }
    }
}
