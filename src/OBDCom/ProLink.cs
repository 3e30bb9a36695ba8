/*
 * Talks to an OBD adapter that it pairs with over Bluetooth, sending text commands and reading
 * replies up to a '>' prompt. WriteRead and GetProtocol follow one pattern: write the command,
 * then collect bytes until the prompt or a timeout. On any other failure they mark the OBD link
 * lost, restart the connect worker when auto-connect is on and raise a Disconnected event.
 * GetProtocol's reply also sets m_obdStatus.Connected, which ConnectToOBD and ConnectedToOBD read.
 * StartAutoConnect and StopAutoConnect attach and detach the worker that retries opening the link
 * once a second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;

namespace OBDCom
{
    public class ProLink : OBDDevice
    {
        private enum eProLinkProtocols
        {
            Automatic = 0,
            SAE_J1850_PWM = 1,
            SAE_J1850_VPW = 2,
            ISO_9141 = 3,
            ISO_14230_KWP_5BAUD = 4,
            ISO_14230_KWP_FAST = 5,
            ISO_15765_CAN_11_500 = 6,
            ISO_15765_CAN_29_500 = 7,
            ISO_15765_CAN_11_250 = 8,
            ISO_15765_CAN_29_250 = 9,
            SAE_J1939_CAN_29_250 = 10,
            USER1_CAN_11_125 = 11,
            USER2_CAN_11_50 = 12,
            SIMULATOR = 13,
            WWH_OBD = 14,
        }
        /// <summary>
        /// Only the address constructor creates this. With the parameterless one it stays null, so
        /// ConnectedToDevice reports false and the writes in WriteRead and GetProtocol throw into
        /// their catch blocks.
        /// </summary>
        private btLowCom m_lowCom;
        private BackgroundWorker bkgConnect;
        /// <summary>
        /// Connected becomes nonzero only after GetProtocol recognises a protocol.
        /// </summary>
        private OBDStatus m_obdStatus;
        
        public override bool ConnectedToDevice
        {
            get { return (m_lowCom != null ? m_lowCom.Connected : false); }
        }
        public override bool ConnectedToOBD
        {
            get
            {
                // Reading this property has a side effect: a lost device link clears the OBD flag.
                // After the device reconnects, OBD is not reported as connected until GetProtocol
                // succeeds again.
                if (!ConnectedToDevice)
                {
                    m_obdStatus.Connected = 0;
                }
                return m_obdStatus.Connected != 0;
            }
        }

        public ProLink(String address)
        {
            bkgConnect = new BackgroundWorker();
            m_obdStatus = new OBDStatus();
            DeviceAddress = address;
            m_lowCom = new btLowCom(DeviceAddress);
        }
        public ProLink()
        {
            bkgConnect = new BackgroundWorker();
            m_obdStatus = new OBDStatus();
        }

        #region "Functions"

        public override bool Pair()
        {
            // DeviceAddress must be plain hex digits with no separators or prefix, since
            // AllowHexSpecifier accepts nothing else; a bad address makes long.Parse throw out of
            // Pair. Forget parses it the same way.
            return BluetoothSecurity.PairRequest(new BluetoothAddress(long.Parse(DeviceAddress, NumberStyles.AllowHexSpecifier)), "1234");
        }

        public override bool Forget()
        {
            return BluetoothSecurity.RemoveDevice(new BluetoothAddress(Int64.Parse(DeviceAddress, NumberStyles.AllowHexSpecifier)));
        }

        public override string WriteRead(string modePid, int timeToWait)
        {
            Byte tmpByte = 0;
            String result = "";
            int BytesRead = 0;
            Byte[] command;
            List<Byte> receivedBytes;
            // The first byte may take up to timeToWait. Once any byte arrives, the wait drops to
            // 50 ms, so the read ends soon after the adapter stops sending.
            int iWaitTime = timeToWait;

            command = Encoding.UTF8.GetBytes(modePid);
            try
            {
                m_lowCom.Write(command, command.Length);
                receivedBytes = new List<byte>();
                try
                {
                    // Reading stops at the '>' prompt (62); a timeout also ends it, and whatever
                    // arrived is kept.
                    do
                    {
                        tmpByte = 0;
                        m_lowCom.ReadByte(ref tmpByte, ref BytesRead, iWaitTime);
                        if (BytesRead > 0)
                        {
                            receivedBytes.Add(tmpByte);
                            iWaitTime = 50;
                        }
                    }
                    while (tmpByte != 62);
                }
                catch (TimeoutException)
                {
                }
                // Line breaks and spaces are removed but the prompt stays: the reply "41 0C 1A
                // F8", with its CRs and '>', becomes "410C1AF8>".
                result = Encoding.UTF8.GetString(receivedBytes.ToArray());
                result = result.Replace("\n", "");
                result = result.Replace("\r", "");
                result = result.Replace(" ", "");
            }
            catch (Exception)
            {
                // A write or read failure marks the link as lost, restarts auto-connect if enabled
                // and raises a disconnect event.
                m_obdStatus.Connected = 0;
                // IsBusy is checked first because RunWorkerAsync throws while the worker is
                // already running.
                if (AutoConnectDevice && (bkgConnect.IsBusy == false))
                {
                    bkgConnect.RunWorkerAsync();
                }
                ConnectEventArgs e = new ConnectEventArgs(ConnectEventArgs.ConnectionStatus.Disconnected, this);
                OnDeviceConnectionChange(e);
            }
            // An empty string means the exchange failed or nothing arrived before the timeout.
            return result;
        }

        public override eProtocols GetProtocol()
        {
            Byte tmpByte = 0;
            string result = "";
            int BytesRead = 0;
            Byte[] command;
            List<Byte> receivedBytes;
            eProtocols tmpProtocol = eProtocols.Automatic;
            int dataLength = 0;


            command = Encoding.UTF8.GetBytes("ATDP\r");
            try
            {
                m_lowCom.Write(command, command.Length);
                receivedBytes = new List<byte>();
                try
                {
                    do
                    {
                        tmpByte = 0;
                        // Each byte may take up to 2000 ms, and the loop also stops when ReadByte
                        // returns -1.
                        dataLength = m_lowCom.ReadByte(ref tmpByte, ref BytesRead, 2000);
                        if (BytesRead > 0)
                        {
                            receivedBytes.Add(tmpByte);
                        }
                    }
                    while ((tmpByte != 62) && (dataLength != -1));
                }
                catch (TimeoutException)
                {
                    
                }
                // The checks below run in order and the first match wins. SP4 and SP5 both give
                // ISO_14230, and PRO6 to PRO9 all give ISO_15765_CAN; text that matches none of
                // them leaves the protocol Automatic.
                result = Encoding.UTF8.GetString(receivedBytes.ToArray());
                // "AUTO,SP0" means no protocol has been found yet: the protocol stays Automatic,
                // so the OBD link counts as not connected.
                if (result.Contains("AUTO,SP0"))
                {
                    tmpProtocol = eProtocols.Automatic;
                }
                else if (result.Contains("SP1"))
                {
                    tmpProtocol = eProtocols.SAE_J1850_PWM;
                }
                else if (result.Contains("SP2"))
                {
                    tmpProtocol = eProtocols.SAE_J1850_VPW;
                }
                else if (result.Contains("SP3"))
                {
                    tmpProtocol = eProtocols.ISO_9141;
                }
                else if (result.Contains("SP4"))
                {
                    tmpProtocol = eProtocols.ISO_14230;
                }
                else if (result.Contains("SP5"))
                {
                    tmpProtocol = eProtocols.ISO_14230;
                }
                else if (result.Contains("PRO6"))
                {
                    tmpProtocol = eProtocols.ISO_15765_CAN;
                }
                else if (result.Contains("PRO7"))
                {
                    tmpProtocol = eProtocols.ISO_15765_CAN;
                }
                else if (result.Contains("PRO8"))
                {
                    tmpProtocol = eProtocols.ISO_15765_CAN;
                }
                else if (result.Contains("PRO9"))
                {
                    tmpProtocol = eProtocols.ISO_15765_CAN;
                }
                else if (result.Contains("PROA"))
                {
                    tmpProtocol = eProtocols.SAE_J1939;
                }
                // Only a recognised protocol counts as an OBD connection.
                m_obdStatus.Connected = (tmpProtocol != eProtocols.Automatic) ? 1 : 0;


            }
            catch (Exception)
            {
                // Same failure handling as in WriteRead; the method then returns Automatic.
                m_obdStatus.Connected = 0;
                if (AutoConnectDevice && (bkgConnect.IsBusy == false))
                {
                    bkgConnect.RunWorkerAsync();
                }
                ConnectEventArgs e = new ConnectEventArgs(ConnectEventArgs.ConnectionStatus.Disconnected, this);
                OnDeviceConnectionChange(e);
            }
            return tmpProtocol;
        }

        public override bool StartAutoConnect()
        {
            Boolean bSuccess = false;
            if (bkgConnect.IsBusy == false)
            {
                // This must be set before the worker runs, because DoWork ends its own loop by
                // calling CancelAsync, which throws unless cancellation is supported.
                bkgConnect.WorkerSupportsCancellation = true;
                // The handler is attached on each start and removed in StopAutoConnect, so the two
                // calls must be paired for it to stay attached only once.
                bkgConnect.DoWork += new DoWorkEventHandler(bkgConnect_DoWork);
                bkgConnect.RunWorkerAsync();
                bSuccess = true;
                AutoConnectDevice = true;
            }
            return bSuccess;
        }

        public override bool StopAutoConnect()
        {
            Boolean bSuccess = false;
            if (AutoConnectDevice)
            {
                if (bkgConnect.IsBusy)
                {
                    // CancelAsync only requests a stop, and the loop sees the request at its next
                    // check, so an Open already under way finishes first.
                    bkgConnect.CancelAsync();
                }
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in StartAutoConnect.
                bkgConnect.DoWork -= new DoWorkEventHandler(bkgConnect_DoWork);
                bSuccess = true;
                AutoConnectDevice = false;
            }
            return bSuccess;
        }

        public override bool ConnectToOBD()
        {
            // Called only for its side effect on m_obdStatus; the returned protocol is dropped.
            GetProtocol();
            return m_obdStatus.Connected > 0;
        }

        private void bkgConnect_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!(bkgConnect.CancellationPending))
            {
                // A return of 0 means the link opened; any other value retries after one second.
                if (m_lowCom.Open(ListenerActive) == 0)
                {
                    ConnectEventArgs btEvent = new ConnectEventArgs(ConnectEventArgs.ConnectionStatus.Connected, this);
                    OnDeviceConnectionChange(btEvent);
                    // The worker cancels itself, so the loop ends after one successful open.
                    bkgConnect.CancelAsync();
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
        #endregion
    }
}
