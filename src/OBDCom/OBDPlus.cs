using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;

namespace OBDCom
{
    /// <summary>
    /// The OBD+ dongle, over Bluetooth or FTDI USB. While connected and listening it receives the
    /// OBFCM reports the dongle sends, each framed as STX (0x02), the payload length (two bytes,
    /// high byte first), the payload (the tags and their fields) and CR LF; each report is answered
    /// with SendOBFCMAckNack: ACK (0x06) or NACK (0x15).
    /// </summary>
    public class OBDPlus : OBDDevice
    {
        private const byte FrameStart = 0x02;
        private const byte Ack = 0x06;
        private const byte Nack = 0x15;
        private const string NoObdCommands = "The OBD+ sends reports and takes no OBD commands.";
        private readonly ILowCom m_lowCom;
        private readonly BackgroundWorker bkgConnect;

        public event EventHandler<OBFCMEventArgs> OBFCMReceived;

        /// <summary>
        /// Whether the dongle was set up for encrypted communication; kept for the caller.
        /// </summary>
        public bool EncryptedCom { get; }

        public override bool ConnectedToDevice
        {
            get { return m_lowCom.Connected; }
        }

        /// <summary>
        /// The dongle sits on the vehicle's OBD port, so its link is the OBD connection.
        /// </summary>
        public override bool ConnectedToOBD
        {
            get { return ConnectedToDevice; }
        }

        public OBDPlus(string address, eConnectionTypes type, bool encryptedCom)
        {
            DeviceAddress = address;
            ConnectionType = type;
            EncryptedCom = encryptedCom;
            m_lowCom = type == eConnectionTypes.BT ? (ILowCom)new btLowCom(address) : new RS232LowCom(address);
            bkgConnect = new BackgroundWorker { WorkerSupportsCancellation = true };
            bkgConnect.DoWork += bkgConnect_DoWork;
        }

        /// <summary>
        /// Pairs over Bluetooth; an FTDI device is attached, with no pairing step.
        /// </summary>
        public override bool Pair()
        {
            if (ConnectionType == eConnectionTypes.FTDI)
            {
                return true;
            }
            Paired = BluetoothSecurity.PairRequest(new BluetoothAddress(long.Parse(DeviceAddress, NumberStyles.AllowHexSpecifier)), "1234");
            return Paired;
        }

        public override bool Forget()
        {
            if (ConnectionType == eConnectionTypes.FTDI)
            {
                return false;
            }
            bool forgotten = BluetoothSecurity.RemoveDevice(new BluetoothAddress(long.Parse(DeviceAddress, NumberStyles.AllowHexSpecifier)));
            if (forgotten)
            {
                Paired = false;
            }
            return forgotten;
        }

        public override string WriteRead(string modePid, int timeToWait)
        {
            throw new NotSupportedException(NoObdCommands);
        }

        public override eProtocols GetProtocol()
        {
            throw new NotSupportedException(NoObdCommands);
        }

        public override bool ConnectToOBD()
        {
            throw new NotSupportedException(NoObdCommands);
        }

        public override bool StartAutoConnect()
        {
            if (bkgConnect.IsBusy)
            {
                return false;
            }
            AutoConnectDevice = true;
            bkgConnect.RunWorkerAsync();
            return true;
        }

        /// <summary>
        /// Stops connecting and listening; the link is closed.
        /// </summary>
        public override bool StopAutoConnect()
        {
            if (!AutoConnectDevice)
            {
                return false;
            }
            AutoConnectDevice = false;
            bkgConnect.CancelAsync();
            return true;
        }

        /// <summary>
        /// Answers the last report: ACK when it was taken, NACK when not.
        /// </summary>
        public void SendOBFCMAckNack(bool ack)
        {
            m_lowCom.Write(new[] { ack ? Ack : Nack }, 1);
        }

        private void bkgConnect_DoWork(object sender, DoWorkEventArgs e)
        {
            // Opens the link (retrying every second), then reads reports until it is lost, and
            // starts over, until auto-connect is stopped.
            List<byte> frame = new List<byte>();
            while (!bkgConnect.CancellationPending)
            {
                if (!m_lowCom.Connected)
                {
                    if (m_lowCom.Open(ListenerActive) == 0)
                    {
                        OnDeviceConnectionChange(new ConnectEventArgs(ConnectEventArgs.ConnectionStatus.Connected, this));
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    continue;
                }
                try
                {
                    byte value = 0;
                    int bytesRead = 0;
                    m_lowCom.ReadByte(ref value, ref bytesRead, 500);
                    // Bytes outside a frame are skipped until the next frame start.
                    if (frame.Count > 0 || value == FrameStart)
                    {
                        frame.Add(value);
                    }
                    if (frame.Count > 2 && frame.Count == frame[1] * 256 + frame[2] + 5)
                    {
                        if (ListenerActive)
                        {
                            OBFCMReceived?.Invoke(this, new OBFCMEventArgs(new OBFCM(frame), DateTime.Now));
                        }
                        frame = new List<byte>();
                    }
                }
                catch (TimeoutException)
                {
                    // A frame that stops half way is dropped.
                    frame.Clear();
                }
                catch (Exception ex)
                {
                    Log.Instance.Info("Link to " + DeviceAddress + " lost: " + ex.Message);
                    frame.Clear();
                    m_lowCom.Close();
                    OnDeviceConnectionChange(new ConnectEventArgs(ConnectEventArgs.ConnectionStatus.Disconnected, this));
                }
            }
            m_lowCom.Close();
        }
    }

    public class OBFCMEventArgs : EventArgs
    {
        public OBFCMEventArgs(OBFCM data, DateTime timeReached)
        {
            Data = data;
            TimeReached = timeReached;
        }

        public OBFCM Data { get; }

        public DateTime TimeReached { get; }
    }
}
