// Stand-in for FTDI's D2XX wrapper (FTD2XX_NET), which no registry here serves; no machine here has
// an FTDI chip. Only the members OBDCom calls. Attached devices are listed by the OBD_FTDI_DEVICES
// variable (SERIALNUMBER=PORT;...) and each answers on that 127.0.0.1 port.
using System;
using System.Linq;
using System.Net.Sockets;
using Stubs;

namespace FTD2XX_NET
{
    public class FTDI
    {
        private const string DevicesVariable = "OBD_FTDI_DEVICES";
        private TcpClient m_client;
        private uint m_readTimeout;

        /// <summary>
        /// Only four statuses here, numbered 0 to 3. In FTD2XX_NET, FT_INVALID_HANDLE sits between
        /// FT_OK and FT_DEVICE_NOT_FOUND, so the numeric values differ.
        /// </summary>
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
        }

        /// <summary>
        /// Holds only SerialNumber. The FTD2XX_NET node also carries flags, type, ID, location,
        /// description and handle.
        /// </summary>
        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
        }

        public bool IsOpen
        {
            get { return m_client != null && m_client.Connected; }
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)LoopbackDevices.List(DevicesVariable).Count;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Fills the given nodes with the attached devices; the array must hold them all.
        /// </summary>
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            string[] serials = LoopbackDevices.List(DevicesVariable).Keys.ToArray();
            for (int i = 0; i < serials.Length && i < devicelist.Length; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE { SerialNumber = serials[i] };
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            try
            {
                m_client = LoopbackDevices.Connect(DevicesVariable, serialnumber);
                return FT_STATUS.FT_OK;
            }
            catch (SocketException)
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
        }

        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout)
        {
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            m_readTimeout = ReadTimeout;
            m_client.SendTimeout = (int)WriteTimeout;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Waits up to the read timeout for the bytes; what came in time is returned with FT_OK.
        /// </summary>
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            try
            {
                DateTime deadline = DateTime.Now.AddMilliseconds(m_readTimeout);
                while (numBytesRead < numBytesToRead && m_client.Client.Poll((int)Math.Max(0, (deadline - DateTime.Now).TotalMilliseconds) * 1000, SelectMode.SelectRead))
                {
                    int count = m_client.Client.Receive(dataBuffer, (int)numBytesRead, (int)(numBytesToRead - numBytesRead), SocketFlags.None);
                    if (count == 0)
                    {
                        Close();
                        return FT_STATUS.FT_IO_ERROR;
                    }
                    numBytesRead += (uint)count;
                }
                return FT_STATUS.FT_OK;
            }
            catch (SocketException)
            {
                Close();
                return FT_STATUS.FT_IO_ERROR;
            }
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            try
            {
                numBytesWritten = (uint)m_client.Client.Send(dataBuffer, 0, numBytesToWrite, SocketFlags.None);
                return FT_STATUS.FT_OK;
            }
            catch (SocketException)
            {
                Close();
                return FT_STATUS.FT_IO_ERROR;
            }
        }

        public FT_STATUS Close()
        {
            m_client?.Close();
            m_client = null;
            return FT_STATUS.FT_OK;
        }
    }
}
