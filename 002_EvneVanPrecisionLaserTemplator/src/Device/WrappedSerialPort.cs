using System.IO.Ports;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Device
{
    /// <summary>
    /// A serial port that exchanges one CR LF ended line per command.
    /// </summary>
    public class WrappedSerialPort
    {
        private readonly SerialPort _port;

        public WrappedSerialPort(string portName, int baudRate)
        {
            _port = new SerialPort(SerialPortUtility.GetRealPortString(portName), baudRate);
            _port.NewLine = "\r\n";
            _port.ReadTimeout = 2000;
            _port.WriteTimeout = 2000;
        }

        public bool IsOpen
        {
            get { return _port.IsOpen; }
        }

        public void Open()
        {
            _port.Open();
        }

        public void Close()
        {
            _port.Close();
        }

        /// <summary>
        /// Drops unread and unsent bytes; a closed port has none.
        /// </summary>
        public void ClearBuffers()
        {
            if (!_port.IsOpen) return;
            _port.DiscardInBuffer();
            _port.DiscardOutBuffer();
        }

        public string SendCommand(string command)
        {
            _port.WriteLine(command);
            return _port.ReadLine().Trim();
        }
    }
}
