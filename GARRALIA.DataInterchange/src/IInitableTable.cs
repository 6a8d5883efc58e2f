/*
 * Lets table initialisation record whether the user cancelled it.
 */
namespace GARRALIA.DataInterchange
{
    public interface IInitableTable
    {
        bool InitTransfercancelled { get; set; }
    }
}
