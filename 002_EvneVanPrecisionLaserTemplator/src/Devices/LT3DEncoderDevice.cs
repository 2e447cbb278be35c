/*
 * Adapts an encoder on a serial port to the base encoder device. It supplies one-character
 * commands to request and clear counts, and parses replies into x and y ticks. It records
 * connection state in user settings, and before orientation closes the splash screen and shows a
 * lock-horizontal view over the main form. A subclass shows that view only once until it is reset,
 * and a small class holds a pair of angles.
 */
using System;
using EvneVan.PrecisionLaserTemplator.Device;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;

namespace EvneVan.PrecisionLaserTemplator.Devices
{
    public class LT3DEncoderDevice : AbstractEncoderDevice
    {
        public LT3DEncoderDevice(WrappedSerialPort port)
            : base(port)
        {
            port.ClearBuffers();
        }

        public override Action<bool> SetConnected
        {
            get { return b => { PresenterContext.UserSettings.LT3DEncoderConnected = b; }; }
        }

        public override string RequestTicksCommandString
        {
            get { return "B"; }
        }

        public override LTTicks CreateLTTicks(string result)
        {
            // The reply is split on colons: field 0 holds the x count and field 2 the y count, so
            // "12:a:34:b:c" gives x from "12" and y from "34". Other fields are ignored, and a
            // reply with fewer than three fields throws.
            string xTick = result.Split(':')[0];
            double xPositions = TranslateNumberOfXTicks(xTick, "x");

            string yTick = result.Split(':')[2];
            double yPositions = TranslateNumberOfYTicks(yTick, "y");
            return new LTTicks(xPositions, yPositions);
        }

        public override string ClearCountCommandString
        {
            get { return "!"; }
        }

        public override int SplitResultLength
        {
            get { return 5; }
        }


        public override void PreOrientate()
        {
            // Without a view provider, nothing is closed or shown.
            if (PresenterContext.ViewProvider == null) return;
            PresenterContext.ViewProvider.CloseSplashScreen();

            HostedView<ILockHorizonalControl> lh =
                PresenterContext.ViewProvider.ProvideViewEx<ILockHorizonalControl>
                    (typeof (ILockHorizonalControl));

            lh.Show(PresenterContext.MainForm);
        }
    }

    public class Lt3DEncoderDeviceNoLock : LT3DEncoderDevice
    {
        private bool _intialized = false;
        public Lt3DEncoderDeviceNoLock(WrappedSerialPort port)
            : base(port)
        {
        }

        public override void PreOrientate()
        {
            // The flag is set before the base call, so it stays set even if the base returns
            // early. Later calls do nothing until ClearOrientated runs.
            if (_intialized) return;
            _intialized = true;
            base.PreOrientate();
        }

        public void ClearOrientated()
        {
            // The next PreOrientate will show the lock view again.
            _intialized = false;
        }
    }

    public class LTAngles
    {
        public double XAngle { get; protected set; }

        public double YAngle { get; protected set; }

        public LTAngles(double xAngle, double yAngle)
        {
            XAngle = xAngle;          
            YAngle = yAngle; 
        }
    }
}
