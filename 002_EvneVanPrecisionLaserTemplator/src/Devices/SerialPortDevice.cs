/*
 * Plain data holder that describes a serial port device by its port name and three identifier
 * strings.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.Devices
{
    public class SerialPortDevice
    {
        public SerialPortDevice() { }

        public string Port { get; set; }

        public string RawId { get; set; }

        public string Guid { get; set; }

        public string DeviceId { get; set; }
    }

}
