/*
 * Runs the templator's laser measuring flow against MeasuringDeviceServer on a loopback port. A
 * test gives the device its points, shows MainForm with UserSettings.DevicePort set to that port
 * and clicks the toolbar. It then checks both the commands the device logged and what landed in
 * the template: its measured points or the DeviceManager's calibration offset. Dialogs raised
 * during an action are answered through ModalWatcher.Run with the named button and checked by
 * caption, other tests drive SocketCommandWriter over raw sockets and the LT3D encoder devices'
 * parsing and lock view, and Dispose tears down each test's window and device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Device;
using EvneVan.PrecisionLaserTemplator.Devices;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.View;
using MeasuringDevice;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class DeviceTests : IDisposable
    {
        private MeasuringDeviceServer _device;
        private MainForm _form;

        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so every test
        /// closes its own window and stops its own device; either field stays null when a test
        /// never made it.
        /// </summary>
        public void Dispose()
        {
            if (_form != null) _form.Dispose();
            if (_device != null) _device.Stop();
        }

        /// <summary>
        /// Port 0 lets the server take a free port; its real number is known only after Start,
        /// which is why callers read _device.Port afterwards.
        /// </summary>
        private void StartDevice(params double[][] points)
        {
            _device = new MeasuringDeviceServer(0, points.ToList());
            _device.Start();
        }

        // Snap points (0,0) and (40,0) on the page; the device sees them as (-5,10) and (-5,-30), from a
        // laser turned by -90 degrees and moved.
        private Template StartMainWindow(params double[][] points)
        {
            StartDevice(points);
            ShowMainWindow(_device.Port);
            Template template = PresenterContext.MainTemplate;
            template.TemplateData.AddItem(new TemplatePoint(0, 0));
            template.TemplateData.AddItem(new TemplatePoint(40, 0));
            return template;
        }

        private void ShowMainWindow(int devicePort)
        {
            // The window dials the device at UserSettings.DevicePort, so settings and view
            // provider are in place before MainForm is built.
            PresenterContext.UserSettings = new UserSettings { DevicePort = devicePort };
            PresenterContext.ViewProvider = new ViewProvider();
            _form = new MainForm();
            _form.Show();
        }

        private void Measure()
        {
            // Single finds the one toolbar and the one button captioned Measure and throws if
            // either is missing or doubled, so a renamed button fails the test here instead of
            // clicking nothing.
            _form.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripButton>().Single(b => b.Text == "Measure").PerformClick();
        }

        private ModalWatcher Calibrate(Template template)
        {
            // Both clicks land near, not on, the snap points (0.2 and 0.1 off each), yet the
            // asserts expect the offset to map readings exactly onto (0,0) and (40,0), so
            // calibration must go by the snap points; OK answers the dialog it raises.
            return ModalWatcher.Run(() =>
            {
                _form.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripButton>()
                    .Single(b => ActionMode.CalibrateLaser.Equals(b.Tag)).PerformClick();
                template.UserClick(0.2, 0.1);
                template.UserClick(39.8, -0.1);
            }, "OK");
        }

        private static void AssertAt(double x, double y, TemplatePoint p)
        {
            // Precision 3 compares after rounding to three decimals, enough for values that went
            // through the device's six-decimal polar text and back.
            Assert.Equal(x, p.X, 3);
            Assert.Equal(y, p.Y, 3);
        }

        [Fact]
        public void CalibrateLaserSetsOffsetFromTwoSnapPointsAndReadingsThenReadingsLandOnTheTemplate()
        {
            Template template = StartMainWindow(new[] { -5.0, 10 }, new[] { -5.0, -30 });

            ModalWatcher watcher = Calibrate(template);

            Assert.Equal(new[] { LanguageUtility.GetLocalizedTextOrDefault("SUCCESSFUL_REPOSITION_LASER_TITLE", "Reposition Laser - Success") }, watcher.Captions);
            // Each calibration click asks for a reading with o then g, and b turns the laser off
            // once the second reading is in.
            Assert.Equal(new[] { "o", "g", "o", "g", "b" }, _device.Commands);
            CalibrationOffset offset = template.DeviceManager.CalibrationOffset;
            // Readings (0,-40) apart must map onto snap points (40,0) apart: turning by +90
            // degrees, (x,y) to (-y,x), then shifting by (10,5) does it, (-5,10) to (-10,-5) to
            // (0,0) and (-5,-30) to (30,-5) to (40,0).
            AssertAt(0, 0, offset.Apply(-5, 10));
            AssertAt(40, 0, offset.Apply(-5, -30));
            Assert.Null(template.CurrentUserAction);
            Assert.Empty(template.TemplateData.MeasuredPoints);

            // The device starts over at its first point, which now lands on the first snap point.
            Measure();
            AssertAt(0, 0, template.TemplateData.MeasuredPoints.Single());
        }

        [Fact]
        public void MeasureButtonTurnsTheLaserOnAndAddsEachReadingAsAMeasuredPoint()
        {
            StartDevice(new[] { -5.0, 10 }, new[] { 3.0, 4 });
            ShowMainWindow(_device.Port);

            Measure();
            Measure();

            // Each click turns the laser on and takes one reading; nothing here sends b.
            Assert.Equal(new[] { "o", "g", "o", "g" }, _device.Commands);
            List<TemplatePoint> points = PresenterContext.MainTemplate.TemplateData.MeasuredPoints;
            Assert.Equal(2, points.Count);
            AssertAt(-5, 10, points[0]);
            // With no calibration a reading comes through as the device's own point: (3,4) is sent
            // as 5 53.130102 0 and turned back into (3,4) within three decimals.
            AssertAt(3, 4, points[1]);
        }

        [Fact]
        public void CalibrateLaserRefusesReadingsOffByMoreThanOneAndAHalfInchesAndCanBeRetried()
        {
            // The first pair is 41.6 apart against 40 between the snap points, off by 1.6; the
            // retry reads the third and fourth points, 41.4 apart, off by 1.4, so only the second
            // pair is within 1.5.
            Template template = StartMainWindow(new[] { -5.0, 10 }, new[] { -5.0, -31.6 }, new[] { -5.0, 10 }, new[] { -5.0, -31.4 });

            ModalWatcher refused = Calibrate(template);

            Assert.Equal(new[] { "Invalid Calibration" }, refused.Captions);
            Assert.Null(template.DeviceManager.CalibrationOffset);
            Assert.Null(template.CurrentUserAction);
            // A refused calibration still turns the laser off.
            Assert.Equal("b", _device.Commands.Last());

            // The device's point index is not reset between runs, so this run reads its third and
            // fourth points.
            ModalWatcher retried = Calibrate(template);

            Assert.Single(retried.Captions);
            Assert.NotEqual("Invalid Calibration", retried.Captions[0]);
            Assert.NotNull(template.DeviceManager.CalibrationOffset);
        }

        [Fact]
        public void CalibrateLaserIgnoresASecondReadingAtTheSameSpot()
        {
            Template template = StartMainWindow(new[] { -5.0, 10 }, new[] { -5.0, 10 });

            ModalWatcher watcher = Calibrate(template);

            // Both readings sit 0 apart; unlike the refused case no dialog comes, the calibration
            // action stays current and no b is sent.
            Assert.Empty(watcher.Captions);
            Assert.Null(template.DeviceManager.CalibrationOffset);
            Assert.NotNull(template.CurrentUserAction);
            Assert.Equal(new[] { "o", "g", "o", "g" }, _device.Commands);
        }

        [Fact]
        public void MeasureTellsTheUserOnceAndRaisesNoReadingWhenTheDeviceDoesNotAnswer()
        {
            // ApplicationDataPath goes to a fresh temp folder that the finally block deletes
            // together with anything the failed measure writes there.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"))).FullName;
            FileUpdateCtrl.ApplicationDataPath = dir;
            // Starting and stopping a listener on port 0 yields a loopback port with no listener,
            // so connecting to it is refused unless something else takes the port meanwhile.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            try
            {
                ShowMainWindow(((IPEndPoint)closed.LocalEndpoint).Port);
                DeviceManager manager = PresenterContext.MainTemplate.DeviceManager;
                bool raised = false;
                // raised must stay false: a failed measure raises no MeasurementReceived.
                manager.MeasurementReceived += (sender, e) => raised = true;

                ModalWatcher watcher = ModalWatcher.Run(Measure, "OK");

                // A single Measuring Device dialog means the failure is reported once, not once
                // per attempt.
                Assert.Equal(new[] { "Measuring Device" }, watcher.Captions);
                Assert.False(raised);
                Assert.Empty(PresenterContext.MainTemplate.TemplateData.MeasuredPoints);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SendCommandExchangesCommandsAndOnlyBGivesQuestionMarkWhenNoReplyComes()
        {
            StartDevice();
            // This listener is started but never accepts, so connections still complete through
            // its backlog while nothing reads or replies.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                using (TcpClient device = new TcpClient("127.0.0.1", _device.Port))
                using (TcpClient mute = new TcpClient("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port))
                {
                    Assert.Equal("o", SocketCommandWriter.Create("o").SendCommand("o", device.GetStream()));
                    Assert.Equal("b", SocketCommandWriter.Create("b").SendCommand("b", device.GetStream()));
                    Assert.Equal(new[] { "o", "b" }, _device.Commands);

                    // With no reply b still gives ?, while o throws; b is the one command given
                    // this fallback.
                    Assert.Equal("?", SocketCommandWriter.Create("b").SendCommand("b", mute.GetStream()));
                    Assert.ThrowsAny<Exception>(() => SocketCommandWriter.Create("o").SendCommand("o", mute.GetStream()));
                }
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void LT3DEncoderDeviceMakesTicksFromFieldsZeroAndTwoAndThrowsOnFewerThanThreeFields()
        {
            LT3DEncoderDevice device = new LT3DEncoderDevice(new WrappedSerialPort("COM1", 9600));

            // The text has five colon-separated fields; field 0, x120, gives X 120 and field 2,
            // y-40, gives Y -40, and only these two values are checked.
            LTTicks ticks = device.CreateLTTicks("x120:7:y-40:0:0");

            Assert.Equal(120, ticks.X);
            Assert.Equal(-40, ticks.Y);
            // 120:7 has only two fields, so reaching field 2 throws IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => device.CreateLTTicks("120:7"));
        }
    
        [Fact]
        public void PreOrientateClosesTheSplashAndShowsTheLockViewOverTheMainWindow()
        {
            // Port 0 is no device port; these tests need the main window only as owner of the lock
            // view.
            ShowMainWindow(0);
            new SplashScreen().Show();
            bool splashOpen = true;
            Form owner = null;

            // The third argument runs for each dialog seen and records, at that moment, whether a
            // splash screen is still open and which form owns the dialog.
            ModalWatcher watcher = ModalWatcher.Run(() => new LT3DEncoderDevice(new WrappedSerialPort("COM1", 9600)).PreOrientate(), "OK",
                f => { splashOpen = Application.OpenForms.OfType<SplashScreen>().Any(); owner = f.Owner; });

            Assert.IsAssignableFrom<ILockHorizonalControl>(watcher.Forms.Single());
            Assert.Same(_form, owner);
            Assert.False(splashOpen);
        }

        [Fact]
        public void Lt3DEncoderDeviceNoLockShowsTheLockViewOnceUntilClearOrientated()
        {
            ShowMainWindow(0);
            Lt3DEncoderDeviceNoLock device = new Lt3DEncoderDeviceNoLock(new WrappedSerialPort("COM1", 9600));

            // Two PreOrientate calls in a row show the lock view once; ClearOrientated lets the
            // next call show it again.
            ModalWatcher once = ModalWatcher.Run(() => { device.PreOrientate(); device.PreOrientate(); }, "OK");
            device.ClearOrientated();
            ModalWatcher again = ModalWatcher.Run(() => device.PreOrientate(), "OK");

            Assert.Single(once.Forms);
            Assert.Single(again.Forms);
        }
    }
}
