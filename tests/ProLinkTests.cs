/*
 * Checks ProLink's text command exchange and its pairing against a Bluetooth device played on a
 * loopback port. The played side queues each answer with Send before the ProLink call that reads
 * it, then Receive shows the exact command that was written. The connect test runs as one sequence
 * because the link state carries over from step to step.
 */
using System.Collections.Concurrent;
using OBDCom;
using Xunit;

namespace Tests
{
    public class ProLinkTests
    {
        private const string Address = "00112233AABB";

        [Fact]
        public void ConnectsTalksAndReportsALostLink()
        {
            using (PlayedDevice device = new PlayedDevice("OBD_BLUETOOTH_DEVICES", Address))
            {
                ProLink proLink = new ProLink(Address);
                BlockingCollection<OBDDevice.eDeviceStatus> events = new BlockingCollection<OBDDevice.eDeviceStatus>();
                proLink.DeviceConnectionChange += (s, e) => events.Add(e.Status);

                // StartAutoConnect returns true at once; the Connected event follows only after
                // Accept takes the link.
                Assert.True(proLink.StartAutoConnect());
                device.Accept();
                Assert.True(events.TryTake(out var status, 5000));
                Assert.Equal(OBDDevice.eDeviceStatus.Connected, status);
                Assert.True(proLink.ConnectedToDevice);

                // WriteRead drops the spaces, CR and LF and keeps the '>' prompt, so "41 00 BE
                // 3F\r\n\r\n>" comes back as "4100BE3F>".
                device.Send("41 00 BE 3F\r\n\r\n>");
                Assert.Equal("4100BE3F>", proLink.WriteRead("0100\r", 2000));
                Assert.Equal("0100\r", device.Receive());

                // GetProtocol sends ATDP; the answer "AUTO, PRO6" maps to ISO_15765_CAN and also
                // leaves ConnectedToOBD true.
                device.Send("AUTO, PRO6\r>");
                Assert.Equal(OBDDevice.eProtocols.ISO_15765_CAN, proLink.GetProtocol());
                Assert.Equal("ATDP\r", device.Receive());
                Assert.True(proLink.ConnectedToOBD);

                // Both "?" and "AUTO,SP0" are answers that make ConnectToOBD return false.
                device.Send("?\r>");
                Assert.False(proLink.ConnectToOBD());

                device.Send("AUTO,SP0\r>");
                Assert.False(proLink.ConnectToOBD());

                // Nothing arrives: the read ends at the wait instead of spinning.
                Assert.Equal("", proLink.WriteRead("0100\r", 300));
                // An empty read does not count as a lost link.
                Assert.True(proLink.ConnectedToDevice);

                proLink.StopAutoConnect();
                device.Link.Close();
                // Two writes follow the close, since a first send to a closed TCP peer can still
                // succeed; a later failing write is what raises Disconnected.
                proLink.WriteRead("0100\r", 1000);
                proLink.WriteRead("0100\r", 1000);
                Assert.True(events.TryTake(out status, 5000));
                Assert.Equal(OBDDevice.eDeviceStatus.Disconnected, status);
                Assert.False(proLink.ConnectedToDevice);
            }
        }

        [Fact]
        public void PairsAndForgetsAListedDevice()
        {
            using (new PlayedDevice("OBD_BLUETOOTH_DEVICES", Address))
            {
                // An address missing from the variable cannot be paired, and a second Forget fails
                // once the device is no longer paired.
                Assert.False(new ProLink("0000000000FF").Pair());
                ProLink proLink = new ProLink(Address);
                Assert.True(proLink.Pair());
                Assert.True(proLink.Forget());
                Assert.False(proLink.Forget());
            }
        }
    }
}
