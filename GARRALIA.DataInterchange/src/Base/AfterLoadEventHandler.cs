/*
 * Signature for handlers called with the transfer definition after it loads.
 */
namespace GARRALIA.DataInterchange.Base
{
    public delegate void AfterLoadEventHandler(TransferDef transferDef);
}
