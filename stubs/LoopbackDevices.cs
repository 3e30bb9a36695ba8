// Stand-in helper shared by the 32feet.NET and FTD2XX_NET stand-ins: no machine here has Bluetooth
// or an FTDI chip, so each device is played on a loopback TCP port. An environment variable lists
// the devices as NAME=PORT pairs separated by ';', e.g. OBD_BLUETOOTH_DEVICES="00112233AABB=35000".
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Stubs
{
    internal static class LoopbackDevices
    {
        /// <summary>
        /// The devices the variable lists, by name (address or serial number), with their ports.
        /// </summary>
        public static Dictionary<string, int> List(string variable)
        {
            Dictionary<string, int> devices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (string entry in (Environment.GetEnvironmentVariable(variable) ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('=');
                devices[parts[0].Trim()] = int.Parse(parts[1].Trim());
            }
            return devices;
        }

        /// <summary>
        /// Opens the link to a listed device; throws SocketException when it does not answer.
        /// </summary>
        public static TcpClient Connect(string variable, string name)
        {
            int port;
            if (!List(variable).TryGetValue(name, out port))
            {
                throw new SocketException((int)SocketError.HostNotFound);
            }
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            return client;
        }
    }
}
