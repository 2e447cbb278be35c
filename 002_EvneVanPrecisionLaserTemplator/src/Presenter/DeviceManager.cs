namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    using System;
    using System.Globalization;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using Devices;
    using Entity;
    using Enumerations;

    /// <summary>
    /// Talks to the measuring device over TCP, at the address in the user settings, with the
    /// SocketCommandWriter commands: "o" turns the laser on, "b" turns it off and "g" takes a
    /// reading. The connection is made by the first command, not by the constructor.
    /// </summary>
    public class DeviceManager
    {
        private readonly Template _template;
        private TcpClient _client;

        public DeviceManager(Template template)
        {
            _template = template;
        }

        /// <summary>
        /// While set, readings are only raised as MeasurementReceived and not added to the page.
        /// </summary>
        public bool RedirectMeasurements { get; set; }

        public CalibrationOffset CalibrationOffset { get; set; }

        public event EventHandler<EvneVan.PrecisionLaserTemplator.EventArgument.MeasurementReceivedArgs> MeasurementReceived;

        /// <summary>
        /// False when the device did not answer; the user has been told.
        /// </summary>
        public bool TurnLaserOn()
        {
            return SendCommand("o") != null;
        }

        public void TurnLaserOff()
        {
            SendCommand("b");
        }

        /// <summary>
        /// The reply to "g" is "distance angle height": the horizontal distance, the horizontal
        /// angle in degrees and the height. "?" or no reply means the device could not measure.
        /// </summary>
        public void TakeMeasurment()
        {
            string reply = SendCommand("g");
            if (string.IsNullOrEmpty(reply) || reply == "?") return;

            string[] values = reply.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var args = new EvneVan.PrecisionLaserTemplator.EventArgument.MeasurementReceivedArgs(
                double.Parse(values[0], CultureInfo.InvariantCulture),
                double.Parse(values[1], CultureInfo.InvariantCulture),
                double.Parse(values[2], CultureInfo.InvariantCulture), false);

            if (!RedirectMeasurements) AddMeasuredPoint(args);

            if (MeasurementReceived != null) MeasurementReceived(this, args);
        }

        /// <summary>
        /// The reading goes on the current page as a measured point, moved by the calibration
        /// offset when there is one.
        /// </summary>
        private void AddMeasuredPoint(EvneVan.PrecisionLaserTemplator.EventArgument.MeasurementReceivedArgs e)
        {
            TemplatorMeasurement measurement = new TemplatorMeasurement(e.XValue, e.YValue);
            TemplatePoint point = CalibrationOffset == null
                ? new TemplatePoint(measurement.X, measurement.Y)
                : CalibrationOffset.Apply(measurement.X, measurement.Y);
            point.Z = e.ZValue;
            point.Type = PointType.Measured;
            _template.TemplateData.AddItem(point);
            _template.PushDataToView(false);
        }

        /// <summary>
        /// Connects on first use; a failed exchange drops the connection so the next command
        /// connects again, and tells the user.
        /// </summary>
        private string SendCommand(string command)
        {
            try
            {
                if (_client == null)
                {
                    UserSettings settings = PresenterContext.UserSettings;
                    _client = new TcpClient(settings.DeviceAddress, settings.DevicePort);
                }
                return SocketCommandWriter.Create(command).SendCommand(command, _client.GetStream());
            }
            catch (Exception e)
            {
                if (_client != null) _client.Close();
                _client = null;
                UserMessage.Display("Measuring Device", "The measuring device did not answer.  Please check that it is on and connected.",
                    MessageBoxButtons.OK, MessageBoxIcons.Error, false, true, e);
                return null;
            }
        }
    }
}
