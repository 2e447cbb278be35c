// Stand-in for the laser measuring device: starts MeasuringDeviceServer.
// Usage: MeasuringDevice.exe PORT X,Y[,Z] ...  (PORT 0 picks a free port; points in drawing units)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace MeasuringDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            List<double[]> points = args.Skip(1)
                .Select(a => a.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
            MeasuringDeviceServer server = new MeasuringDeviceServer(int.Parse(args[0]), points);
            server.Start();
            Console.WriteLine("Measuring device listening on 127.0.0.1:{0} with {1} points", server.Port, points.Count);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
