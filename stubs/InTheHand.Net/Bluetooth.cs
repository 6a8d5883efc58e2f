// Stand-in for InTheHand.Net (32feet.NET), which is not served; only the members this project calls.
// There is no Bluetooth radio here: discovery returns no devices.
using System;

namespace InTheHand.Net
{
    public sealed class BluetoothAddress
    {
        private readonly long m_lAddress;
        public BluetoothAddress(long address) { m_lAddress = address; }
        public long ToInt64() { return m_lAddress; }
        public override string ToString() { return m_lAddress.ToString("X12"); }
        public override bool Equals(object obj) { return obj is BluetoothAddress && ((BluetoothAddress)obj).m_lAddress == m_lAddress; }
        public override int GetHashCode() { return m_lAddress.GetHashCode(); }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public sealed class ClassOfDevice
    {
        public ClassOfDevice(int value) { ValueAsInt32 = value; }
        public int ValueAsInt32 { get; private set; }
    }

    public sealed class ServiceRecord
    {
    }
}

namespace InTheHand.Net.Bluetooth.Factory
{
    public interface IBluetoothDeviceInfo
    {
        string DeviceName { get; }
    }
}

namespace InTheHand.Net.Sockets
{
    using InTheHand.Net.Bluetooth;
    using InTheHand.Net.Bluetooth.Factory;

    public class BluetoothDeviceInfo : IBluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address)
        {
            DeviceAddress = address;
            DeviceName = address.ToString();
            ClassOfDevice = new ClassOfDevice(0);
        }

        public BluetoothAddress DeviceAddress { get; private set; }
        public string DeviceName { get; set; }
        public ClassOfDevice ClassOfDevice { get; private set; }

        /// <summary>
        /// This always returns an empty array and sends no service discovery query, unlike the
        /// library, which asks the device for its records of that service.
        /// </summary>
        public ServiceRecord[] GetServiceRecords(Guid service) { return new ServiceRecord[0]; }

        public void SetServiceState(Guid service, bool state)
        {
            // This always throws, where the library turns the service on or off for the device.
            throw new PlatformNotSupportedException("No Bluetooth radio");
        }
    }

    public class BluetoothClient : IDisposable
    {
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices) { return new BluetoothDeviceInfo[0]; }
        public void Dispose() { }
    }
}
