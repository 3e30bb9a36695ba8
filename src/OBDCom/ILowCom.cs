namespace OBDCom
{
    /// <summary>
    /// A serial link to a device (Bluetooth or FTDI USB), as OBDPlus uses either.
    /// </summary>
    internal interface ILowCom
    {
        bool Connected { get; }

        int Open(bool listen);

        void Close();

        void Write(byte[] data, int count);

        int ReadByte(ref byte data, ref int bytesRead, int waitMs);
    }
}
