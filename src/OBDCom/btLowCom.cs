using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace OBDCom
{
    /// <summary>
    /// Serial link to a Bluetooth device over its serial port profile.
    /// </summary>
    internal class btLowCom : ILowCom
    {
        private readonly string m_address;
        private BluetoothClient m_client;
        private NetworkStream m_stream;

        public btLowCom(string address)
        {
            m_address = address;
        }

        public bool Connected
        {
            get { return m_client != null && m_client.Connected; }
        }

        /// <summary>
        /// Opens the link; returns 0 on success and -1 when the device does not answer.
        /// </summary>
        public int Open(bool listen)
        {
            try
            {
                Close();
                m_client = new BluetoothClient();
                m_client.Connect(new BluetoothAddress(long.Parse(m_address, NumberStyles.AllowHexSpecifier)), BluetoothService.SerialPort);
                m_stream = m_client.GetStream();
                return 0;
            }
            catch (Exception ex)
            {
                Log.Instance.Debug("Bluetooth link to " + m_address + " not opened: " + ex.Message);
                Close();
                return -1;
            }
        }

        public void Close()
        {
            m_client?.Close();
            m_client = null;
            m_stream = null;
        }

        /// <summary>
        /// Writes count bytes; throws when the link is not open.
        /// </summary>
        public void Write(byte[] data, int count)
        {
            if (!Connected)
            {
                throw new IOException("The Bluetooth link is not open.");
            }
            m_stream.Write(data, 0, count);
        }

        /// <summary>
        /// Reads one byte, waiting up to waitMs for it. Throws when nothing arrives in time or
        /// when the link is closed (the link is then closed here, so Connected turns false).
        /// </summary>
        public int ReadByte(ref byte data, ref int bytesRead, int waitMs)
        {
            bytesRead = 0;
            if (!Connected)
            {
                throw new IOException("The Bluetooth link is not open.");
            }
            m_stream.ReadTimeout = waitMs;
            int value;
            try
            {
                value = m_stream.ReadByte();
            }
            catch (IOException ex) when (ex.InnerException is SocketException se && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
            {
                throw new TimeoutException("Nothing arrived within " + waitMs + " ms.", ex);
            }
            catch (Exception)
            {
                Close();
                throw;
            }
            if (value == -1)
            {
                Close();
                throw new IOException("The Bluetooth link was closed by the device.");
            }
            data = (byte)value;
            bytesRead = 1;
            return bytesRead;
        }
    }
}
