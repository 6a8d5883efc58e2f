// Stand-in for DirectShowLib, which is not served; only the members this project calls.
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    /// <summary>A DirectShow device: its friendly name and the moniker that opens it.</summary>
    public class DsDevice
    {
        public DsDevice(IMoniker mon, string name)
        {
            Mon = mon;
            Name = name;
        }

        public IMoniker Mon { get; private set; }

        public string Name { get; private set; }
    }
}
