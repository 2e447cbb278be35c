// Stand-in for the laser measuring device that the templator's DeviceManager reaches over TCP.
// It listens on 127.0.0.1 and answers one CR LF ended command line at a time: "o" turns the laser
// on, "b" turns it off, "g" measures the next of the points it was given (in order, then from the
// first again) and replies "distance angle height" (horizontal distance, angle in degrees
// counter-clockwise from the X axis, height). Any other command gets "?".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MeasuringDevice
{
    public class MeasuringDeviceServer
    {
        private readonly TcpListener _listener;
        private readonly List<double[]> _points;
        private readonly List<string> _commands = new List<string>();
        private int _next;

        public MeasuringDeviceServer(int port, List<double[]> points)
        {
            _points = points;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get; private set; }

        public bool LaserOn { get; private set; }

        /// <summary>
        /// The commands received so far, in order.
        /// </summary>
        public List<string> Commands
        {
            get { lock (_commands) return new List<string>(_commands); }
        }

        public void Start()
        {
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Thread thread = new Thread(AcceptClients);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    Thread thread = new Thread(() => Serve(client));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() ends the listener.
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            {
                try
                {
                    string command;
                    while ((command = reader.ReadLine()) != null)
                    {
                        command = command.Trim();
                        lock (_commands) _commands.Add(command);
                        Console.WriteLine("command {0}", command);
                        byte[] reply = Encoding.ASCII.GetBytes(Answer(command) + "\r\n");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                    // The templator dropped the connection.
                }
            }
        }

        private string Answer(string command)
        {
            switch (command)
            {
                case "o":
                    LaserOn = true;
                    return "o";
                case "b":
                    LaserOn = false;
                    return "b";
                case "g":
                    if (_points.Count == 0) return "?";
                    double[] p = _points[_next];
                    _next = (_next + 1) % _points.Count;
                    double distance = Math.Sqrt(p[0] * p[0] + p[1] * p[1]);
                    double angle = Math.Atan2(p[1], p[0]) * 180 / Math.PI;
                    return string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######}", distance, angle, p.Length > 2 ? p[2] : 0);
                default:
                    return "?";
            }
        }
    }
}
