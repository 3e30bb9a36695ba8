/*
 * Checks the OBD+ setting types. Each is built either from raw bytes (first the setting id, then
 * its value) or from a typed value, and is read back through setting, ToLongString, ToString,
 * rawBytes and ToBytes. The three tests cover enumerated settings, on/off flags, and numeric
 * values and lists.
 */
using OBDCom;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void EnumSettingsParseRebuildAndDescribe()
        {
            // Id 0x04 with value 0x00 reads as the RDW working mode.
            sWorkingMode mode = new sWorkingMode(new byte[] { 0x04, 0x00 });
            Assert.Equal(eSetting.S_WORKING_MODE, mode.setting);
            Assert.Equal("Workmode: RDW", mode.ToLongString());
            Assert.Equal(new byte[] { 0x04, 0x00 }, mode.ToBytes());
            // A typed value builds the bytes itself: Normal becomes 0x01 after the id.
            Assert.Equal(new byte[] { 0x04, 0x01 }, new sWorkingMode(sWorkingMode.eWorkingMode.Normal).ToBytes());

            sLanguageId language = new sLanguageId(new byte[] { 0x05, 0x03 });
            Assert.Equal("ID: German", language.ToLongString());
            // Finnish is written as value 0x05 after the language id 0x05.
            Assert.Equal(new byte[] { 0x05, 0x05 }, new sLanguageId(sLanguageId.eLanguageId.Finnish).ToBytes());

            sMeasuringUnits units = new sMeasuringUnits(sMeasuringUnits.eMeasuringUnits.Imperial);
            Assert.Equal(new byte[] { 0x07, 0x01 }, units.rawBytes);
            Assert.Equal("Units: Imperial", units.ToLongString());
            // ToString gives only the value name, without the label that ToLongString adds.
            Assert.Equal("SI", new sMeasuringUnits(new byte[] { 0x07, 0x00 }).ToString());

            // Too short: the bytes are kept, the fields stay at their defaults.
            sWorkingMode shortMode = new sWorkingMode(new byte[] { 0x04 });
            Assert.Equal(new byte[] { 0x04 }, shortMode.rawBytes);
            // With no value byte, even setting is left at 0.
            Assert.Equal((eSetting)0, shortMode.setting);
        }

        [Fact]
        public void FlagSettingsReadTheirOwnOnValue()
        {
            // Each flag type compares against its own on value: 0x07 for SIM, 0xAA for Bluetooth
            // config and 0x02 for SGA400 read true, 0x01 reads false for RPMit, and 0x00 reads
            // true for encrypted com.
            Assert.Equal("SIM used: True", new sSimUsed(new byte[] { 0x10, 0x07 }).ToLongString());
            Assert.Equal("Configured: True", new sBtConfig(new byte[] { 0x11, 0xAA }).ToLongString());
            Assert.Equal(new byte[] { 0x11, 0xAA }, new sBtConfig(new byte[] { 0x11, 0xAA }).ToBytes());
            Assert.Equal("RPMit enabled: False", new sRPMit(new byte[] { 0x12, 0x01 }).ToLongString());
            // ToBytes gives back the original value byte, here 0x55, whatever it reads as.
            Assert.Equal(new byte[] { 0x12, 0x55 }, new sRPMit(new byte[] { 0x12, 0x55 }).ToBytes());
            Assert.Equal("Encrypted com: True", new sEncryptedCom(new byte[] { 0x13, 0x00 }).ToLongString());
            Assert.Equal(new byte[] { 0x13, 0x00 }, new sEncryptedCom(new byte[] { 0x13, 0x00 }).ToBytes());
            Assert.Equal("SGA400 simulation: True", new sSGA400(new byte[] { 0x14, 0x02 }).ToLongString());
            Assert.Equal(new byte[] { 0x14, 0x02 }, new sSGA400(new byte[] { 0x14, 0x02 }).ToBytes());

            sDebugFlags debug = new sDebugFlags(new byte[] { 0x15, 0x05 });
            // Value 0x05 gives "Send every PID" with "Enabled" on the next line, while 0x01 ends
            // in "Disabled".
            Assert.Equal("Debug: Send every PID\r\nEnabled", debug.ToLongString());
            Assert.Equal(new byte[] { 0x15, 0x05 }, debug.ToBytes());
            Assert.EndsWith("Disabled", new sDebugFlags(new byte[] { 0x15, 0x01 }).ToString());
        }

        [Fact]
        public void ValueAndListSettingsRoundTrip()
        {
            sSoftwareVersion version = new sSoftwareVersion(new byte[] { 0x16, 0x01, 0x31 });
            // 0x01, 0x31 form 0x0131 = 305, shown as 3.05; 3.05.ToString() is used so the decimal
            // separator follows the current culture.
            Assert.Equal("Software ver: " + 3.05.ToString(), version.ToLongString());
            Assert.Equal(new byte[] { 0x16, 0x01, 0x31 }, version.ToBytes());

            sO2Levels levels = new sO2Levels(new byte[] { 0x17, 10, 200 });
            Assert.Equal("O2 levels: low: 10, high: 200", levels.ToLongString());
            Assert.Equal(new byte[] { 0x17, 10, 200 }, levels.ToBytes());

            // A count of 2, then big-endian 16-bit entries 0x010C = 268 and 0x000D = 13, each
            // printed with a trailing ';'.
            sMainMenuOrder order = new sMainMenuOrder(new byte[] { 0x18, 2, 0x01, 0x0C, 0x00, 0x0D });
            Assert.Equal(2, order.Count);
            Assert.Equal("Main menu order: 268;13;", order.ToLongString());
            Assert.Equal(new byte[] { 0x18, 2, 0x01, 0x0C, 0x00, 0x0D }, order.ToBytes());

            // A count of 3, then one byte per entry.
            sWishList wishes = new sWishList(new byte[] { 0x19, 3, 0x0C, 0x0D, 0x05 });
            Assert.Equal("Wish list: 12;13;5;", wishes.ToLongString());
            Assert.Equal(new byte[] { 0x19, 3, 0x0C, 0x0D, 0x05 }, wishes.ToBytes());
            // A list with only its id byte has Count 0.
            Assert.Equal(0, new sWishList(new byte[] { 0x19 }).Count);
        }
    }
}
