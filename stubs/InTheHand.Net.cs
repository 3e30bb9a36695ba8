// Stand-in for 32feet.NET (InTheHand.Net), which no registry here serves; no machine here has
// Bluetooth. Only the members OBDCom calls. Devices are listed by the OBD_BLUETOOTH_DEVICES
// variable (ADDRESS=PORT;...) and each answers on that 127.0.0.1 port; pairing is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Stubs;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        private readonly long m_address;

        public BluetoothAddress(long address)
        {
            m_address = address;
        }

        /// <summary>
        /// Twelve hex digits without separators, e.g. 00112233AABB.
        /// </summary>
        public override string ToString()
        {
            return m_address.ToString("X12");
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }

    public static class BluetoothSecurity
    {
        internal const string DevicesVariable = "OBD_BLUETOOTH_DEVICES";
        internal static readonly HashSet<string> Paired = new HashSet<string>();

        /// <summary>
        /// Pairs a listed device; false for a device that is not there.
        /// </summary>
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            if (!LoopbackDevices.List(DevicesVariable).ContainsKey(device.ToString()))
            {
                return false;
            }
            lock (Paired)
            {
                Paired.Add(device.ToString());
            }
            return true;
        }

        /// <summary>
        /// Unpairs a device; false when it was not paired.
        /// </summary>
        public static bool RemoveDevice(BluetoothAddress device)
        {
            lock (Paired)
            {
                return Paired.Remove(device.ToString());
            }
        }
    }
}

namespace InTheHand.Net.Sockets
{
    using InTheHand.Net.Bluetooth;

    public class BluetoothDeviceInfo
    {
        public BluetoothAddress DeviceAddress { get; internal set; }

        /// <summary>
        /// True when the device is paired.
        /// </summary>
        public bool Authenticated { get; internal set; }
    }

    public class BluetoothClient
    {
        private TcpClient m_client;

        public bool Connected
        {
            get { return m_client != null && m_client.Connected; }
        }

        /// <summary>
        /// Lists the devices in range: paired ones when authenticated or remembered is asked for,
        /// unpaired ones when unknown is.
        /// </summary>
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown)
        {
            lock (BluetoothSecurity.Paired)
            {
                return LoopbackDevices.List(BluetoothSecurity.DevicesVariable).Keys
                    .Select(a => new BluetoothAddress(long.Parse(a, System.Globalization.NumberStyles.AllowHexSpecifier)))
                    .Select(a => new BluetoothDeviceInfo { DeviceAddress = a, Authenticated = BluetoothSecurity.Paired.Contains(a.ToString()) })
                    .Where(d => d.Authenticated ? (authenticated || remembered) : unknown)
                    .Take(maxDevices).ToArray();
            }
        }

        public void Connect(BluetoothAddress address, Guid service)
        {
            m_client = LoopbackDevices.Connect(BluetoothSecurity.DevicesVariable, address.ToString());
        }

        public NetworkStream GetStream()
        {
            return m_client.GetStream();
        }

        public void Close()
        {
            m_client?.Close();
        }
    }
}
