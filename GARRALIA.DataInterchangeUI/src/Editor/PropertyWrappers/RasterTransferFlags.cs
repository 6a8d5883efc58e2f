/*
 * Defines unsigned 32-bit transfer flags, where zero means None and one means Export.
 */
using System.Reflection.Emit;
using System.Windows.Forms;
using GARRALIA.DataInterchangeUI.FieldCast;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    public enum RasterTransferFlags : uint
    {
        None = 0,
        Export = 1,
    }
}
