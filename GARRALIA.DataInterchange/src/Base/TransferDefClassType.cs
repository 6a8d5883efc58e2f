/*
 * Selects which family of transfer definition class is used.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum TransferDefClassType
    {
        OleDb = 0,
        Arc = 1
    }
}
