/*
 * Builds an OBD+ report frame byte by byte and checks how OBFCM parses each tag, how a cut-off
 * field is handled, and how Readiness.ReadinessData turns three status bytes into monitor states.
 * Report is also used by the OBDPlus and reporter tests, so its bytes fix the values asserted
 * there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBDCom;
using Xunit;

namespace Tests
{
    public class ReportTests
    {
        /// <summary>
        /// A report as the OBD+ sends it: three bytes before the first tag, two after the last field.
        /// </summary>
        internal static List<byte> Report(bool complete = true)
        {
            // A 0x02 lead byte, then two length bytes that are filled in once the frame is
            // complete.
            List<byte> bytes = new List<byte> { 0x02, 0x00, 0x00 };
            // This text yields MILOn true, stored DTCs P0100 and P0200, and temporary DTC U0001,
            // as ParsesEveryTag asserts.
            bytes.AddRange(Encoding.ASCII.GetBytes("m1r0l2P0100P0200s1U0001h"));
            // These three bytes after 'h' give the readiness whose supported string is
            // "10100000101".
            bytes.AddRange(new byte[] { 0x35, 0x05, 0x01 });
            bytes.Add((byte)'g');
            // Switch count 7, then three big-endian 16-bit values: 0x012C = 300 high, 0x0064 = 100
            // last, 0x000A = 10 low.
            bytes.AddRange(new byte[] { 7, 0x01, 0x2C, 0x00, 0x64, 0x00, 0x0A });
            bytes.Add((byte)'f');
            // Two big-endian four-byte values 0x00003039 = 12345, read as distance 1234.5 in
            // tenths and fuel 123.45 in hundredths.
            bytes.AddRange(new byte[] { 0xF8, 0x17, 0, 0, 0x30, 0x39, 0, 0, 0x30, 0x39 });
            // The values 10, 20 and 30 in tenths give the charge-depleting and charge-increasing
            // distances 1, 2 and 3.
            bytes.AddRange(new byte[] { 0xF8, 0x1A, 0, 0, 0, 10, 0, 0, 0, 20, 0, 0, 0, 30 });
            // 0x00000100 = 256 and 0x00000200 = 512 in hundredths give fuel 2.56 and 5.12.
            bytes.AddRange(new byte[] { 0xF8, 0x1B, 0, 0, 1, 0, 0, 0, 2, 0 });
            // The value 55 in tenths gives grid energy 5.5.
            bytes.AddRange(new byte[] { 0xF8, 0x1C, 0, 0, 0, 55 });
            // The VIN field is left out when complete is false, so a test can append a cut-off
            // one.
            if (complete)
            {
                bytes.AddRange(Encoding.ASCII.GetBytes("ivWVWZZZ1JZXW000001"));
            }
            bytes.AddRange(new byte[] { 0x0D, 0x0A });
            // The length counts all bytes except the three lead bytes and the closing CR LF: the
            // full 100-byte frame stores 95 as 0x00, 0x5F.
            bytes[1] = (byte)((bytes.Count - 5) >> 8);
            bytes[2] = (byte)(bytes.Count - 5);
            return bytes;
        }

        [Fact]
        public void ParsesEveryTag()
        {
            OBFCM report = new OBFCM(Report());

            Assert.True(report.MILOn);
            Assert.Equal(new[] { "P0100", "P0200" }, report.DTCs);
            Assert.Equal(2, report.DTCCount);
            Assert.Equal(new[] { "U0001" }, report.TempDTCs);
            Assert.Equal("10100000101", report.GetReadiness.SupportedToBinaryString());
            Assert.Equal(7, report.LambdaIntegrator.SwitchCount);
            Assert.Equal(300, report.LambdaIntegrator.HighValue);
            Assert.Equal(100, report.LambdaIntegrator.LastValue);
            Assert.Equal(10, report.LambdaIntegrator.LowValue);
            Assert.Equal(1234.5, report.TotalDistanceTravelled);
            Assert.Equal(123.45, report.TotalFuelConsumed);
            Assert.Equal(1, report.TotalDistanceTravelledInChargeDepletingOperationWithEngineOff);
            Assert.Equal(2, report.TotalDistanceTravelledInChargeDepletingOperationWithEngineOn);
            Assert.Equal(3, report.TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation);
            Assert.Equal(2.56, report.TotalFuelConsumedInChargeDepletingOperation);
            Assert.Equal(5.12, report.TotalFuelConsumedInDriverSelectableChargeIncreasingOperation);
            Assert.Equal(5.5, report.TotalGridEnergyIntoBattery);
            Assert.Equal("WVWZZZ1JZXW000001", report.VIN);

            // ToString writes each value as Name=value plus CR LF, but leaves out GetReadiness and
            // the lambda integrator's type name.
            string text = report.ToString();
            Assert.Contains("VIN=WVWZZZ1JZXW000001\r\n", text);
            Assert.Contains("MILOn=True\r\n", text);
            Assert.DoesNotContain("GetReadiness", text);
            Assert.DoesNotContain("OBDCom.LambdaIntegratorData", text);
        }

        [Fact]
        public void ATruncatedFieldKeepsWhatWasParsedBefore()
        {
            List<byte> bytes = Report(false);
            // The VIN is cut after three characters, so parsing stops there but keeps every field
            // read before it.
            bytes.InsertRange(bytes.Count - 2, Encoding.ASCII.GetBytes("vWVW"));

            OBFCM report = new OBFCM(bytes);

            Assert.Equal(5.5, report.TotalGridEnergyIntoBattery);
            Assert.Null(report.VIN);
        }

        [Fact]
        public void ReadinessMonitorsAndStatus()
        {
            // B: misfire and fuel system supported, misfire not ready; C/D: catalyst supported and
            // ready, EGR supported and not ready.
            Readiness.ReadinessData data = new Readiness.ReadinessData(0x13, 0x81, 0x80);

            // ToString states supported-and-incomplete and unsupported monitors with ": not ...",
            // but complete ones without the colon.
            Assert.Equal("Misfire Monitoring: not complete", data.MisFireMonitoring.ToString());
            Assert.Equal("Fuel System Monitoring complete.", data.FuelSystemMonitoring.ToString());
            Assert.Equal("Comprehensive Component Monitoring: not supported", data.ComprehensiveComponentMonitoring.ToString());
            Assert.True(data.CatalystMonitoring.Complete);
            Assert.False(data.EGRSystemMonitoring.Complete);
            Assert.Equal("EGR System Monitoring not complete", data.EGRSystemMonitoring.ToBinaryString());
            // With true, ToBinaryString gives " not supported" for an unsupported monitor and an
            // empty string for a complete one.
            Assert.Equal(" not supported", data.HeatedCatalystMonitoring.ToBinaryString(true));
            Assert.Equal("", data.CatalystMonitoring.ToBinaryString(true));
            // Each string holds one character per monitor.
            Assert.Equal("01110000001", data.SupportedToBinaryString());
            Assert.Equal("00110000000", data.ReadyToBinaryString());
            Assert.Equal(Readiness.ReadinessData.eReadinessStatus.NOT_ALLTESTS_COMPLETE, data.ReadinessStatus);

            // Two more byte sets pick the other two statuses, so all three are covered.
            Assert.Equal(Readiness.ReadinessData.eReadinessStatus.ALL_TESTS_COMPLETE, new Readiness.ReadinessData(0x03, 0x01, 0x00).ReadinessStatus);
            Assert.Equal(Readiness.ReadinessData.eReadinessStatus.NO_SUPPORTED, new Readiness.ReadinessData(0x00, 0x00, 0xFF).ReadinessStatus);
        }
    }
}
