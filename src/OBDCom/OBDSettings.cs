/*
 * Each class wraps one device setting as a short byte record and converts it in both directions.
 * The first byte is the setting code, stored in the inherited setting field, and the following
 * bytes carry that setting's value. The byte-array constructors append the whole input to the
 * inherited rawBytes and decode the fields only when the array is long enough; otherwise the
 * fields keep their type defaults. ToBytes rebuilds the record from the current properties rather
 * than from rawBytes, so a property changed after construction appears in ToBytes but not in
 * rawBytes. ToString renders just the value, and ToLongString puts a label in front of it.
 */
using System;
using System.Collections.Generic;

namespace OBDCom
{
    public class sWorkingMode : sSetting
    {
        eWorkingMode _mode;

        public eWorkingMode mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        /// <summary>
        /// Members are the byte values used in the second position of the record, so the default
        /// value 0 of an unset field reads as Dutch.
        /// </summary>
        public enum eWorkingMode
        {
            Normal = 0x01,
            Dutch = 0x00,
        }

        /// <summary>
        /// raw[0] is taken as the setting code and raw[1] as the mode; with fewer than two bytes,
        /// mode stays at 0 (Dutch) and setting at its default.
        /// </summary>
        public sWorkingMode(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // The cast does not check the byte, so for example 0x07 becomes an unnamed
                // eWorkingMode value and ToString returns an empty string.
                mode = (eWorkingMode)(raw[1]);
            }
        }

        /// <summary>
        /// Builds a new record from a value; rawBytes receives the same two bytes that ToBytes
        /// would produce straight after construction.
        /// </summary>
        public sWorkingMode(eWorkingMode modeIn)
        {
            rawBytes.Add((byte)eSetting.S_WORKING_MODE);
            rawBytes.Add((byte)modeIn);
            setting = eSetting.S_WORKING_MODE;
            mode = modeIn;
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add((byte)mode);
            return tmpBytes.ToArray();
        }

        /// <summary>
        /// Dutch is shown as "RDW", and any value without a case leaves the result empty.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            switch (mode)
            {
                case (eWorkingMode.Dutch):
                    result = "RDW";
                    break;
                case (eWorkingMode.Normal):
                    result = "Normal";
                    break;
            }
            return result;
        }

        public override string ToLongString()
        {
            return "Workmode: " + ToString();
        }
    }

    public class sLanguageId : sSetting
    {
        eLanguageId _id;

        public eLanguageId id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Only English is given a value; the rest count up from it, so Dutch is 0x02, German 0x03,
        /// Norvegian 0x04 and Finnish 0x05, and the default 0 has no name.
        /// </summary>
        public enum eLanguageId
        {
            English = 0x01,
            Dutch,
            German,
            Norvegian,
            Finnish,
        }

        /// <summary>
        /// A raw array shorter than two bytes leaves id at 0, which matches no member, so ToString
        /// then returns an empty string.
        /// </summary>
        public sLanguageId(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                id = (eLanguageId)(raw[1]);
            }
        }

        public sLanguageId(eLanguageId idIn)
        {
            rawBytes.Add((byte)eSetting.S_LANGUAGE_ID);
            rawBytes.Add((byte)idIn);
            setting = eSetting.S_LANGUAGE_ID;
            id = idIn;
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add((byte)id);
            return tmpBytes.ToArray();
        }

        /// <summary>
        /// Unnamed ids, including 0, fall through every case and give an empty string.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            switch (id)
            {
                case (sLanguageId.eLanguageId.English):
                    result = "English";
                    break;
                case (sLanguageId.eLanguageId.Dutch):
                    result = "Dutch";
                    break;
                case (sLanguageId.eLanguageId.German):
                    result = "German";
                    break;
                case (sLanguageId.eLanguageId.Norvegian):
                    result = "Norvegian";
                    break;
                case (sLanguageId.eLanguageId.Finnish):
                    result = "Finnish";
                    break;
            }
            return result;
        }

        public override string ToLongString()
        {
            return "ID: " + ToString();
        }
    }

    public class sMeasuringUnits : sSetting
    {
        eMeasuringUnits _units;

        public eMeasuringUnits units
        {
            get
            {
                return _units;
            }
            set
            {
                _units = value;
            }
        }

        /// <summary>
        /// SI is 0x00 and Imperial follows as 0x01, so an unset instance reads as SI.
        /// </summary>
        public enum eMeasuringUnits
        {
            SI = 0x00,
            Imperial,
        }

        public sMeasuringUnits(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                units = (eMeasuringUnits)(raw[1]);
            }
        }

        /// <summary>
        /// The record is tagged with S_MEAS_STANDARD, the code this class pairs with measuring
        /// units.
        /// </summary>
        public sMeasuringUnits(eMeasuringUnits unitIn)
        {
            rawBytes.Add((byte)eSetting.S_MEAS_STANDARD);
            rawBytes.Add((byte)unitIn);
            setting = eSetting.S_MEAS_STANDARD;
            units = unitIn;
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add((byte)units);
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            switch (units)
            {
                case (eMeasuringUnits.SI):
                    result = "SI";
                    break;
                case (eMeasuringUnits.Imperial):
                    result = "Imperial";
                    break;
            }
            return result;
        }

        public override string ToLongString()
        {
            return "Units: " + ToString();
        }
    }

    /// <summary>
    /// There is no constructor from a value, so instances are only created by decoding a received
    /// record.
    /// </summary>
    public class sSimUsed : sSetting
    {
        bool _value;

        public bool value
        {
            get { return _value; }
            set { _value = value; }
        }

        public sSimUsed(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // Any non-zero payload byte reads as true, not only 0x01.
                value = raw[1] > 0x00;
            }
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            // Convert.ToByte writes 1 for true and 0 for false, so a payload of 0x05 comes back
            // from ToBytes as 0x01.
            tmpBytes.Add(Convert.ToByte(value));
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public override string ToLongString()
        {
            return "SIM used: " + ToString();
        }
    }

    public class sBtConfig : sSetting
    {
        bool _configured;

        public bool configured
        {
            get { return _configured; }
            set { _configured = value; }
        }

        public sBtConfig(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // Only 0xAA counts as configured; ToBytes writes 0xAA for true.
                configured = raw[1] == 0xAA;
            }
        }

        /// <summary>
        /// Any payload other than 0xAA, such as 0x01, was read as false and is therefore written
        /// back as 0x00.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add((byte)(configured ? 0xAA : 0x00));
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            return configured.ToString();
        }

        public override string ToLongString()
        {
            return "Configured: " + ToString();
        }
    }

    public class sDebugFlags : sSetting
    {
        /// <summary>
        /// Holds the whole flag byte; of its bits, only 0x04 is read by ToString.
        /// </summary>
        byte _mode;

        public byte mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public enum eDebugFlags
        {
            EveryModePid = 0x04,
        }

        public sDebugFlags(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                mode = raw[1];
            }
        }

        /// <summary>
        /// Writes the flag byte back as it is, keeping bits that ToString does not interpret.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add(mode);
            return tmpBytes.ToArray();
        }

        /// <summary>
        /// The label and state are separated by CRLF, so ToLongString spans two lines; for example
        /// mode 0x06 has the 0x04 bit set and gives "Enabled".
        /// </summary>
        public override string ToString()
        {
            string result = "";
            result = "Send every PID\r\n";
            if ((mode & (byte)eDebugFlags.EveryModePid) > 0)
            {
                result += "Enabled";
            }
            else
            {
                result += "Disabled";
            }
            return result;
        }

        public override string ToLongString()
        {
            return "Debug: " + ToString();
        }
    }

    public class sRPMit : sSetting
    {
        bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        public sRPMit(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // Only 0x55 means on; ToBytes writes 0x55 for on.
                isOn = raw[1] == 0x55;
            }
        }

        /// <summary>
        /// Payloads other than 0x55 were read as off and are normalized to 0x00 here.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add((byte)(isOn ? 0x55 : 0x00));
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            result += isOn.ToString();
            return result;
        }

        public override string ToLongString()
        {
            return "RPMit enabled: " + ToString();
        }
    }

    public class sSoftwareVersion : sSetting
    {
        string _version;

        public string version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// The version comes as a big-endian 16-bit count of hundredths in raw[1] and raw[2]; for
        /// example 0x00, 0x7B gives 123 / 100 = "1.23", and 0x01, 0x2C gives 300 / 100 = "3".
        /// </summary>
        public sSoftwareVersion(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // Double.ToString and the Double.Parse in ToBytes both use the current culture, so
                // the text round-trips on the same machine.
                version = ((raw[1] * 256 + raw[2]) / 100D).ToString();
            }
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            // Reverses the constructor: "1.23" times 100 rounds to 123, written as high byte 0x00
            // and low byte 0x7B; the masks keep only the low 16 bits of the number.
            int versionValue = (int)Math.Round(Double.Parse(version) * 100);
            tmpBytes.Add((byte)((versionValue >> 8) & 0xFF));
            tmpBytes.Add((byte)(versionValue & 0xFF));

            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            result += version;
            return result;
        }

        public override string ToLongString()
        {
            return "Software ver: " + ToString();
        }
    }

    public class sEncryptedCom : sSetting
    {
        bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        public sEncryptedCom(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // The sense is inverted: 0x00 reads as on, and ToBytes writes 0x00 for on.
                isOn = raw[1] == 0x00;
            }
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            // Off is written as 0x01, while any non-zero payload was read as off.
            tmpBytes.Add((byte)(isOn ? 0x00 : 0x01));
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            result += isOn.ToString();
            return result;
        }

        public override string ToLongString()
        {
            return "Encrypted com: " + ToString();
        }
    }

    public class sSGA400 : sSetting
    {
        bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        public sSGA400(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                // Only 0x02 means on; ToBytes writes 0x02 for on.
                isOn = raw[1] == 0x02;
            }
        }

        /// <summary>
        /// Payloads other than 0x02 were read as off and are normalized to 0x00 here.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add((byte)(isOn ? 0x02 : 0x00));
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            result += isOn.ToString();
            return result;
        }

        public override string ToLongString()
        {
            return "SGA400 simulation: " + ToString();
        }
    }

    public class sO2Levels : sSetting
    {
        byte _low;
        byte _high;

        public byte low
        {
            get { return _low; }
            set { _low = value; }
        }

        public byte high
        {
            get { return _high; }
            set { _high = value; }
        }

        /// <summary>
        /// This record needs at least three bytes: code, low and high; with fewer, both limits stay
        /// at 0.
        /// </summary>
        public sO2Levels(byte[] raw)
        {
            rawBytes.AddRange(raw);
            if (raw.Length > 2)
            {
                setting = (eSetting)(raw[0]);
                low = raw[1];
                high = raw[2];
            }
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            tmpBytes.Add(low);
            tmpBytes.Add(high);
            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            // For low 10 and high 200 this produces "low: 10, high: 200".
            result += "low: " + low.ToString() + ", ";
            result += "high: " + high.ToString();
            return result;
        }

        public override string ToLongString()
        {
            return "O2 levels: " + ToString();
        }
    }

    /// <summary>
    /// Holds a list of 16-bit values, each stored in the record as two bytes.
    /// </summary>
    public class sMainMenuOrder : sSetting
    {
        List<int> _order;

        public List<int> order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// Reads through the order property, so it reflects any list assigned after construction.
        /// </summary>
        public int Count
        {
            get { return order.Count; }
        }

        /// <summary>
        /// Layout is raw[0] code, raw[1] entry count n, then n big-endian pairs; for example {code,
        /// 2, 0x01, 0x0C, 0x00, 0x0D} gives 268 and 13. The list is created first, so Count is 0
        /// instead of failing when the record is too short to decode.
        /// </summary>
        public sMainMenuOrder(byte[] raw)
        {
            _order = new List<int>();

            rawBytes.AddRange(raw);
            if (raw.Length > 2)
            {
                setting = (eSetting)(raw[0]);
                byte len = raw[1];

                // The loop follows the count in raw[1] to decide how many pairs to read.
                for (int i = 0; i < len; i++)
                {
                    int pid = raw[i * 2 + 2];
                    pid = pid << 8;
                    pid += raw[i * 2 + 3];
                    order.Add(pid);
                }
            }
        }

        public byte[] ToBytes()
        {
            List<byte> tmpBytes = new List<byte>();
            tmpBytes.Add((byte)setting);
            // The count is cast to one byte, so only its low 8 bits are written, and each value
            // contributes only its low 16 bits.
            tmpBytes.Add((byte)order.Count);

            foreach (int val in order)
            {
                tmpBytes.Add((byte)((val >> 8) & 0xFF));
                tmpBytes.Add((byte)(val & 0xFF));
            }
            return tmpBytes.ToArray();
        }

        /// <summary>
        /// Every value is followed by a semicolon, for example "268;13;", and an empty list gives
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            foreach (int val in order)
            {
                result = result + val.ToString() + ";";
            }
            return result;
        }

        public override string ToLongString()
        {
            return "Main menu order: " + ToString();
        }
    }

    public class sWishList : sSetting
    {
        /// <summary>
        /// Holds one byte per entry, unlike the two-byte values in sMainMenuOrder.
        /// </summary>
        List<byte> _pids;

        public List<byte> pids
        {
            get { return _pids; }
            set { _pids = value; }
        }

        public int Count
        {
            get { return pids.Count; }
        }

        /// <summary>
        /// Layout is raw[0] code, raw[1] count n, then n single bytes; for example {code, 3, 0x0C,
        /// 0x0D, 0x05} gives 12, 13 and 5. The list is created before the length check, so a short
        /// record leaves it empty.
        /// </summary>
        public sWishList(byte[] raw)
        {
            _pids = new List<byte>();

            rawBytes.AddRange(raw);
            if (raw.Length > 1)
            {
                setting = (eSetting)(raw[0]);
                byte len = raw[1];

                for (int i = 0; i < len; i++)
                {
                    byte pid = raw[2 + i];
                    pids.Add(pid);
                }
            }
        }

        public byte[] ToBytes()
        {
            // Writes the same layout the constructor reads: code, a one-byte count, then the bytes
            // themselves.
            List<byte> tmpBytes = new List<byte>() {
            (byte)setting,
            (byte)pids.Count
            };
            tmpBytes.AddRange(pids);

            return tmpBytes.ToArray();
        }

        public override string ToString()
        {
            string result = "";
            // Each byte is printed as a decimal number followed by a semicolon, for example
            // "12;13;5;".
            foreach (byte val in pids)
            {
                result = result + val.ToString() + ";";
            }
            return result;
        }

        public override string ToLongString()
        {
            return "Wish list: " + ToString();
        }
    }
}
