/*
 * Transaction control: start with an isolation level, then either commit or revert.
 */
using System.Data;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    public interface IDatabaseTransactions
    {
        void StartTransaction(IsolationLevel isolationLevel);
        void RevertTransaction();
        void CommitTransaction();
    }
}
