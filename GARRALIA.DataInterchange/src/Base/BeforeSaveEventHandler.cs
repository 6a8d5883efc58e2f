/*
 * Signature for handlers called with the transfer definition before it saves.
 */
namespace GARRALIA.DataInterchange.Base
{
    public delegate void BeforeSaveEventHandler(TransferDef transferDef);
}
