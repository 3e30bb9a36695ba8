/*
 * Tests OBD+ device discovery, connection, report reception and reconnection against devices
 * played on loopback TCP ports by PlayedDevice. Each test lists its played device in the
 * environment variable that LoopbackDevices reads, starts the code under test, then calls Accept
 * so the played side takes the incoming connection. Events raised on background work reach the
 * test thread through BlockingCollection queues. Each wait uses a 5-second TryTake, so a missing
 * event fails the assertion instead of hanging the run.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using OBDCom;
using Xunit;

namespace Tests
{
    public class OBDPlusTests
    {
        [Fact]
        public void FindsBluetoothAndFtdiDevicesUntilStopped()
        {
            // Each connection type has its own variable, because a PlayedDevice replaces the whole
            // value of the variable it writes.
            using (new PlayedDevice("OBD_BLUETOOTH_DEVICES", "00112233AABB"))
            using (new PlayedDevice("OBD_FTDI_DEVICES", "FT123456"))
            {
                // The finder covers both connection types; the second argument is passed as true.
                DeviceFinder finder = new DeviceFinder(new List<OBDDevice.eConnectionTypes> { OBDDevice.eConnectionTypes.BT, OBDDevice.eConnectionTypes.FTDI }, true);
                BlockingCollection<List<OBDDevice>> rounds = new BlockingCollection<List<OBDDevice>>();
                // The handler runs off the test thread and queues the device list of each
                // discovery round.
                finder.DevicesDiscovered += (s, e) => rounds.Add(e.Devices);
                finder.StartSearching();

                Assert.True(rounds.TryTake(out var first, 5000));
                // A second round arriving before StopSearching shows that searching repeats on its
                // own until it is stopped.
                Assert.True(rounds.TryTake(out var second, 5000));
                finder.StopSearching();

                OBDDevice bluetooth = first.Single(d => d.ConnectionType == OBDDevice.eConnectionTypes.BT);
                Assert.Equal("00112233AABB", bluetooth.DeviceAddress);
                // The Bluetooth device starts unpaired, while the FTDI device reports Paired as
                // true at once.
                Assert.False(bluetooth.Paired);
                OBDDevice ftdi = first.Single(d => d.ConnectionType == OBDDevice.eConnectionTypes.FTDI);
                Assert.Equal("FT123456", ftdi.DeviceAddress);
                Assert.True(ftdi.Paired);
                // The second round still holds a device equal to the Bluetooth one from the first
                // round.
                Assert.Contains(bluetooth, second);

                // Pair and Forget each return true here and flip Paired between them.
                Assert.True(bluetooth.Pair());
                Assert.True(bluetooth.Paired);
                Assert.True(bluetooth.Forget());
                Assert.False(bluetooth.Paired);
            }
        }

        [Fact]
        public void ReceivesAReportAndAnswersIt()
        {
            using (PlayedDevice device = new PlayedDevice("OBD_FTDI_DEVICES", "FT123456"))
            {
                OBDPlus dongle = new OBDPlus("FT123456", OBDDevice.eConnectionTypes.FTDI, false);
                BlockingCollection<OBDDevice.eDeviceStatus> events = new BlockingCollection<OBDDevice.eDeviceStatus>();
                BlockingCollection<OBFCMEventArgs> reports = new BlockingCollection<OBFCMEventArgs>();
                // ListenerActive is switched on inside the connection event, so it is already set
                // before any frame is sent.
                dongle.DeviceConnectionChange += (s, e) => { dongle.ListenerActive = true; events.Add(e.Status); };
                // Each report is acknowledged through the sender; the played device reads this
                // back as the single ASCII ACK byte checked below.
                dongle.OBFCMReceived += (s, e) => { reports.Add(e); ((OBDPlus)s).SendOBFCMAckNack(true); };

                dongle.StartAutoConnect();
                // Accept blocks until auto-connect dials the port, so it must come after
                // StartAutoConnect.
                device.Accept();
                Assert.True(events.TryTake(out var status, 5000));
                Assert.Equal(OBDDevice.eDeviceStatus.Connected, status);

                List<byte> frame = ReportTests.Report();
                // A stray CR LF first, then the frame cut after 20 bytes, so the dongle must skip
                // line ends and join a report that arrives in pieces.
                device.Link.Send(new byte[] { 0x0D, 0x0A });
                device.Link.Send(frame.Take(20).ToArray());
                device.Link.Send(frame.Skip(20).ToArray());

                Assert.True(reports.TryTake(out var report, 5000));
                Assert.Equal("WVWZZZ1JZXW000001", report.Data.VIN);
                Assert.Equal("\u0006", device.Receive());
                dongle.StopAutoConnect();
            }
        }

        [Fact]
        public void ReconnectsAfterTheDeviceDropsTheLink()
        {
            using (PlayedDevice device = new PlayedDevice("OBD_BLUETOOTH_DEVICES", "00112233AABB"))
            {
                OBDPlus dongle = new OBDPlus("00112233AABB", OBDDevice.eConnectionTypes.BT, false);
                BlockingCollection<OBDDevice.eDeviceStatus> events = new BlockingCollection<OBDDevice.eDeviceStatus>();
                dongle.DeviceConnectionChange += (s, e) => events.Add(e.Status);

                dongle.StartAutoConnect();
                device.Accept();
                Assert.True(events.TryTake(out var status, 5000));
                // Closing the played side's socket is what the dongle sees as the dropped link.
                device.Link.Close();
                Assert.True(events.TryTake(out status, 5000));
                Assert.Equal(OBDDevice.eDeviceStatus.Disconnected, status);

                // No new call is made on the dongle: auto-connect dials again by itself and Accept
                // takes the new link.
                device.Accept();
                Assert.True(events.TryTake(out status, 5000));
                Assert.Equal(OBDDevice.eDeviceStatus.Connected, status);
                Assert.True(dongle.ConnectedToDevice);
                dongle.StopAutoConnect();
            }
        }
    }
}
