using System;
using System.Globalization;

namespace EvneVan.PrecisionLaserTemplator.Device
{
    /// <summary>
    /// An angle encoder on a serial port. Each device gives its commands, the number of ':'
    /// separated fields in a tick reply and how a reply becomes LTTicks.
    /// </summary>
    public abstract class AbstractEncoderDevice
    {
        protected readonly WrappedSerialPort _port;

        protected AbstractEncoderDevice(WrappedSerialPort port)
        {
            _port = port;
        }

        public abstract Action<bool> SetConnected { get; }

        public abstract string RequestTicksCommandString { get; }

        public abstract LTTicks CreateLTTicks(string result);

        public abstract string ClearCountCommandString { get; }

        public abstract int SplitResultLength { get; }

        public abstract void PreOrientate();

        /// <summary>
        /// Opens the port and reports whether that worked.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (!_port.IsOpen) _port.Open();
                SetConnected(true);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Encoder connect exc = {0}", e);
                SetConnected(false);
                return false;
            }
        }

        /// <summary>
        /// Null when the reply does not have SplitResultLength fields; a failed exchange reports the
        /// encoder as disconnected.
        /// </summary>
        public LTTicks RequestTicks()
        {
            string result;
            try
            {
                result = _port.SendCommand(RequestTicksCommandString);
            }
            catch (Exception e)
            {
                Console.WriteLine("Encoder request ticks exc = {0}", e);
                SetConnected(false);
                return null;
            }

            if (result.Split(':').Length != SplitResultLength) return null;
            return CreateLTTicks(result);
        }

        /// <summary>
        /// Lets the device prepare (e.g. the user locks the laser level), then zeroes the counts so
        /// the current position becomes the origin.
        /// </summary>
        public void Orientate()
        {
            PreOrientate();
            _port.ClearBuffers();
            _port.SendCommand(ClearCountCommandString);
        }

        /// <summary>
        /// A tick field is a signed count, optionally led by its axis letter, e.g. "x-120".
        /// </summary>
        public virtual double TranslateNumberOfXTicks(string tick, string axis)
        {
            return ParseTicks(tick, axis);
        }

        public virtual double TranslateNumberOfYTicks(string tick, string axis)
        {
            return ParseTicks(tick, axis);
        }

        private static double ParseTicks(string tick, string axis)
        {
            string value = tick.Trim();
            if (value.StartsWith(axis, StringComparison.OrdinalIgnoreCase)) value = value.Substring(axis.Length);
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
