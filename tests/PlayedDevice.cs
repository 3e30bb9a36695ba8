/*
 * Plays one device per instance: a TcpListener on a free loopback port, written into an
 * environment variable as NAME=PORT, the form LoopbackDevices.List parses. The assembly attribute
 * runs tests one at a time, since the environment variables and the current directory that tests
 * change are shared by the whole process.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays a device on a loopback port and lists it in the stand-in's variable.
    /// </summary>
    internal sealed class PlayedDevice : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; the constructor reads it back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        public Socket Link;

        public PlayedDevice(string variable, string name)
        {
            m_listener.Start();
            // Writing NAME=PORT replaces the variable's whole value, so only one device per
            // variable is listed at a time.
            Environment.SetEnvironmentVariable(variable, name + "=" + ((IPEndPoint)m_listener.LocalEndpoint).Port);
        }

        public void Accept()
        {
            // Blocks until the code under test connects; the 5-second ReceiveTimeout makes Receive
            // throw instead of waiting forever.
            Link = m_listener.AcceptSocket();
            Link.ReceiveTimeout = 5000;
        }

        public string Receive()
        {
            byte[] buffer = new byte[256];
            // Returns the bytes of a single Receive call, at most 256, so a command is expected to
            // arrive in one read.
            return Encoding.ASCII.GetString(buffer, 0, Link.Receive(buffer));
        }

        public void Send(string text)
        {
            Link.Send(Encoding.ASCII.GetBytes(text));
        }

        public void Dispose()
        {
            // Link is still null when Accept never ran.
            Link?.Close();
            m_listener.Stop();
        }
    }
}
