using System;
using System.IO;
using FTD2XX_NET;

namespace OBDCom
{
    /// <summary>
    /// Serial link to a device on an FTDI USB chip, found by its serial number.
    /// </summary>
    internal class RS232LowCom : ILowCom
    {
        private readonly string m_serialNumber;
        private FTDI m_ftdi;

        public RS232LowCom(string serialNumber)
        {
            m_serialNumber = serialNumber;
        }

        public bool Connected
        {
            get { return m_ftdi != null && m_ftdi.IsOpen; }
        }

        /// <summary>
        /// Opens the link; returns 0 on success and -1 when the device is not attached.
        /// </summary>
        public int Open(bool listen)
        {
            Close();
            m_ftdi = new FTDI();
            FTDI.FT_STATUS status = m_ftdi.OpenBySerialNumber(m_serialNumber);
            if (status == FTDI.FT_STATUS.FT_OK)
            {
                return 0;
            }
            Log.Instance.Debug("FTDI link to " + m_serialNumber + " not opened: " + status);
            Close();
            return -1;
        }

        public void Close()
        {
            m_ftdi?.Close();
            m_ftdi = null;
        }

        /// <summary>
        /// Writes count bytes; throws when the link is not open or the write fails.
        /// </summary>
        public void Write(byte[] data, int count)
        {
            uint written = 0;
            if (!Connected || m_ftdi.Write(data, count, ref written) != FTDI.FT_STATUS.FT_OK)
            {
                Close();
                throw new IOException("The FTDI link is not open.");
            }
        }

        /// <summary>
        /// Reads one byte, waiting up to waitMs for it. Throws when nothing arrives in time or
        /// when the link fails (the link is then closed here, so Connected turns false).
        /// </summary>
        public int ReadByte(ref byte data, ref int bytesRead, int waitMs)
        {
            bytesRead = 0;
            byte[] buffer = new byte[1];
            uint read = 0;
            if (!Connected || m_ftdi.SetTimeouts((uint)waitMs, (uint)waitMs) != FTDI.FT_STATUS.FT_OK || m_ftdi.Read(buffer, 1, ref read) != FTDI.FT_STATUS.FT_OK)
            {
                Close();
                throw new IOException("The FTDI link is not open.");
            }
            if (read == 0)
            {
                throw new TimeoutException("Nothing arrived within " + waitMs + " ms.");
            }
            data = buffer[0];
            bytesRead = 1;
            return bytesRead;
        }
    }
}
