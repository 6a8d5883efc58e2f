/*
 * Returns a transfer definition on demand when invoked.
 */
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange
{
    public delegate TransferDef RetrieveTransferDefDelegate();
}
