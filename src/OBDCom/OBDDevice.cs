/*
 * Base type for an OBD adapter. Subclasses supply the link, pairing and OBD access, and report
 * link changes through OnDeviceConnectionChange, which raises DeviceConnectionChange. Devices are
 * equal when their DeviceAddress strings match, and ConnectionType is not compared. As a result,
 * an object from a later search round equals the earlier one for the same address.
 * ConnectEventArgs maps its own ConnectionStatus onto eDeviceStatus for that event.
 */
using System;

namespace OBDCom
{
    /// <summary>
    /// An OBD adapter or dongle reached over one link; the public properties are what the found
    /// devices grid shows.
    /// </summary>
    public abstract class OBDDevice
    {
        public enum eProtocols
        {
            Automatic,
            SAE_J1850_PWM,
            SAE_J1850_VPW,
            ISO_9141,
            ISO_14230,
            ISO_15765_CAN,
            SAE_J1939,
        }

        public enum eConnectionTypes
        {
            BT,
            FTDI,
        }

        public enum eDeviceStatus
        {
            Connected,
            Disconnected,
        }

        public event EventHandler<ConnectEventArgs> DeviceConnectionChange;

        public string DeviceAddress { get; set; }

        public eConnectionTypes ConnectionType { get; set; }

        public bool Paired { get; set; }

        public bool AutoConnectDevice { get; set; }

        public bool ListenerActive { get; set; }

        public abstract bool ConnectedToDevice { get; }

        public abstract bool ConnectedToOBD { get; }

        public abstract bool Pair();

        public abstract bool Forget();

        public abstract string WriteRead(string modePid, int timeToWait);

        public abstract eProtocols GetProtocol();

        public abstract bool StartAutoConnect();

        public abstract bool StopAutoConnect();

        public abstract bool ConnectToOBD();

        protected void OnDeviceConnectionChange(ConnectEventArgs e)
        {
            // With no subscribers nothing happens; handlers run on the caller's thread, such as a
            // subclass's worker.
            DeviceConnectionChange?.Invoke(this, e);
        }

        /// <summary>
        /// A device found again is the same device: devices compare by address.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not an OBDDevice is unequal. Two devices with null addresses are
            // equal, and a Bluetooth and an FTDI device with the same address string are equal
            // too.
            return obj is OBDDevice other && other.DeviceAddress == DeviceAddress;
        }

        public override int GetHashCode()
        {
            // A null address hashes like an empty string, so two devices that Equals matches
            // always share a hash code.
            return (DeviceAddress ?? "").GetHashCode();
        }
    }

    public class OBDStatus
    {
        public int Connected { get; set; }
    }

    public class ConnectEventArgs : EventArgs
    {
        public enum ConnectionStatus
        {
            Connected,
            Disconnected,
        }

        public ConnectEventArgs(ConnectionStatus status, OBDDevice device)
        {
            // ConnectionStatus.Connected maps to eDeviceStatus.Connected, and any other value maps
            // to Disconnected.
            Status = status == ConnectionStatus.Connected ? OBDDevice.eDeviceStatus.Connected : OBDDevice.eDeviceStatus.Disconnected;
            Device = device;
        }

        public OBDDevice.eDeviceStatus Status { get; }

        public OBDDevice Device { get; }
    }
}
