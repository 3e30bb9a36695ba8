/*
 * Finds OBD+ devices on a BackgroundWorker thread. StartSearching runs bkgSearch_DoWork, which
 * walks ConnectionTypes in order, takes Bluetooth devices from FindBluetooth and every other type
 * from FindFtdi, then raises DevicesDiscovered with that round's list and sleeps one second. A
 * type whose search throws is logged and adds nothing that round, while the other types still
 * report. StopSearching only asks for cancellation, which is checked before each round, so a round
 * in progress still finishes, raises its event and sleeps before the loop ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FTD2XX_NET;
using InTheHand.Net.Sockets;

namespace OBDCom
{
    /// <summary>
    /// Searches the given connection types in the background, round after round until stopped,
    /// and raises DevicesDiscovered with the OBD+ devices each round finds.
    /// </summary>
    public class DeviceFinder
    {
        private readonly BackgroundWorker bkgSearch;
        private readonly bool m_activeSearch;

        public event EventHandler<DiscoveryEventArgs> DevicesDiscovered;

        public List<OBDDevice.eConnectionTypes> ConnectionTypes { get; }

        /// <summary>
        /// An active search also finds Bluetooth devices that are not paired yet.
        /// </summary>
        public DeviceFinder(List<OBDDevice.eConnectionTypes> connectionTypes, bool activeSearch)
        {
            ConnectionTypes = connectionTypes;
            m_activeSearch = activeSearch;
            // CancelAsync throws unless WorkerSupportsCancellation is set, so StopSearching
            // depends on this setting.
            bkgSearch = new BackgroundWorker { WorkerSupportsCancellation = true };
            bkgSearch.DoWork += bkgSearch_DoWork;
        }

        public void StartSearching()
        {
            // RunWorkerAsync throws while the worker runs, so a second start is ignored here. That
            // includes a start made after StopSearching but before the running round ends.
            if (!bkgSearch.IsBusy)
            {
                bkgSearch.RunWorkerAsync();
            }
        }

        public void StopSearching()
        {
            bkgSearch.CancelAsync();
        }

        private void bkgSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!bkgSearch.CancellationPending)
            {
                List<OBDDevice> found = new List<OBDDevice>();
                foreach (OBDDevice.eConnectionTypes type in ConnectionTypes)
                {
                    try
                    {
                        found.AddRange(type == OBDDevice.eConnectionTypes.BT ? FindBluetooth() : FindFtdi());
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.Error("Searching " + type + " failed: " + ex.Message);
                    }
                }
                // Raised every round, even with an empty list, and on the worker's thread. Each
                // round holds new OBDPlus objects, which equal earlier ones when their addresses
                // match.
                DevicesDiscovered?.Invoke(this, new DiscoveryEventArgs(found));
                System.Threading.Thread.Sleep(1000);
            }
        }

        private List<OBDDevice> FindBluetooth()
        {
            List<OBDDevice> devices = new List<OBDDevice>();
            // Asks for paired and remembered devices, and for unpaired ones only in an active
            // search, with at most 255 devices.
            foreach (BluetoothDeviceInfo info in new BluetoothClient().DiscoverDevices(255, true, true, m_activeSearch))
            {
                devices.Add(new OBDPlus(info.DeviceAddress.ToString(), OBDDevice.eConnectionTypes.BT, false) { Paired = info.Authenticated });
            }
            return devices;
        }

        /// <summary>
        /// Attached FTDI devices need no pairing, so they count as paired.
        /// </summary>
        private List<OBDDevice> FindFtdi()
        {
            List<OBDDevice> devices = new List<OBDDevice>();
            FTDI ftdi = new FTDI();
            uint count = 0;
            ftdi.GetNumberOfDevices(ref count);
            // The count sizes the nodes array; with no devices the array is empty and nothing is
            // added.
            FTDI.FT_DEVICE_INFO_NODE[] nodes = new FTDI.FT_DEVICE_INFO_NODE[count];
            ftdi.GetDeviceList(nodes);
            foreach (FTDI.FT_DEVICE_INFO_NODE node in nodes)
            {
                devices.Add(new OBDPlus(node.SerialNumber, OBDDevice.eConnectionTypes.FTDI, false) { Paired = true });
            }
            return devices;
        }
    }

    public class DiscoveryEventArgs : EventArgs
    {
        public DiscoveryEventArgs(List<OBDDevice> devices)
        {
            Devices = devices;
        }

        public List<OBDDevice> Devices { get; }
    }
}
