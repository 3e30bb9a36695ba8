using System.Collections.Generic;

namespace OBDCom
{
    /// <summary>
    /// The ids of the device settings, as the first byte of each entry.
    /// </summary>
    public enum eSetting
    {
        S_WORKING_MODE = 0x04,
        S_LANGUAGE_ID = 0x05,
        S_MEAS_STANDARD = 0x07,
    }

    /// <summary>
    /// One device setting: the raw bytes it was built from and its id.
    /// </summary>
    public abstract class sSetting
    {
        public List<byte> rawBytes { get; } = new List<byte>();

        public eSetting setting { get; set; }

        public abstract string ToLongString();
    }
}
