/*
 * Calibrates the laser against the drawing. The user clicks two points on the current page, and
 * each accepted click asks the device for one measurement. Once two clicks and two measurements
 * have arrived, the two lines are compared to derive a rotation and a translation. Start must run
 * first: it turns the laser on, sets RedirectMeasurements and subscribes OnMeasurementReceived.
 * That handler, not ShouldPeformAction, triggers PerformAction, and every path through
 * PerformAction ends by clearing state, unsubscribing, turning the laser off and releasing the
 * action from the template.
 */
namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using BLL.UserHttpServices;
    using Entity;
    using Enumerations;
    using Interface;
    using ToolTip = System.Windows.Forms.ToolTip;

    class CalibrateLaserUserAction : TemplateUserAction
    {
        protected bool _actionPerformed = false;
        /// <summary>
        /// Page points snapped to by each accepted click, in click order; entries 0 and 1 form the
        /// reference line.
        /// </summary>
        protected List<TemplatePoint> _snapPoints = new List<TemplatePoint>();
        /// <summary>
        /// Device points in arrival order, paired with _snapPoints by index, so the first click is
        /// matched with the first measurement.
        /// </summary>
        protected List<TemplatePoint> _measuredPoints = new List<TemplatePoint>();

        public CalibrateLaserUserAction(List<SelectedTemplateObject> selectedObjects, Template template, ITemplate view)
            : base(selectedObjects, template, view, ActionMode.CalibrateLaser)
        {
        }

        public override bool DirtyWhenPerformAction { get { return false; } }

        public override void UserClick(double x, double y)
        {
            Console.WriteLine("User Clikc");
            // Snaps the click to a point on the current page; when none is found (null) the click
            // is ignored and no measurement is requested.
            TemplatePoint p = findClosestPoint(x, y, _template.TemplateData.CurrentPage);

            if (p == null) return;

            SelectedTemplateObject obj = new SelectedTemplateObject(p, x, y,true);

            // With one point already chosen, a second click that snaps to the very same point is
            // dropped, so the reference line cannot have zero length.
            if (_selectedObjects.Count == 1)
            {
                if (TemplatePoint.DistanceBetween(_selectedObjects[0].ClosestPoint(), obj.ClosestPoint()) == 0)
                    return;
            }

            _snapPoints.Add(p);

            // The requested measurement arrives later through OnMeasurementReceived, not as a
            // result of this call.
            _template.DeviceManager.TakeMeasurment();

            _selectedObjects.Add(obj);
        }

        /// <summary>
        /// Always false, because OnMeasurementReceived calls PerformAction itself once both lists
        /// hold two entries.
        /// </summary>
        public override bool ShouldPeformAction()
        {
            Console.WriteLine("Should Perform Action");
            return false;
        }

        public override void PerformAction()
        {

            try
            {
                Console.WriteLine("Enter Perform Action");
                // Reached when the two snap points have fewer than two measurements; the finally
                // block still resets everything, so calibration must be restarted.
                if (_measuredPoints.Count < 2)
                {
                    UserMessage.Display("Error Repositioning Laser",
                        "Two points were pressed on the screen, but only one measurement was received.  Please retry and ensure that the first measurement is received before positioning laser on the second snap point."
                        , MessageBoxButtons.OK, MessageBoxIcons.Error, true, true);
                    return;
                }

                TemplateLine original = new TemplateLine(_snapPoints[0], _snapPoints[1]);
                TemplateLine measured = new TemplateLine(_measuredPoints[0], _measuredPoints[1]);

                // Only the lengths are compared. Example: a 40 in reference line measured at 41 in
                // gives an error of 1 in and passes, while 42 in gives 2 in and is rejected.
                double error = Math.Abs(measured.Length - original.Length);

                if (EvneVan.PrecisionLaserTemplator.Utility.ConversionUtility.CommonToInches(error) > 1.5)
                {
                    Clear();
                    _snapPoints = new List<TemplatePoint>();
                    _measuredPoints = new List<TemplatePoint>();
                    UserMessage.Display("Invalid Calibration", "Calibration was off by more the 1.5 inches, please try again"
                        , MessageBoxButtons.OK, MessageBoxIcons.Error, false, true);
                    return;
                }

                CalibrationOffset offset = CalibrationOffset(original, measured, _measuredPoints);

                // Normal measurement handling is restored before the new offset is installed.
                _template.DeviceManager.RedirectMeasurements = false;

                _template.DeviceManager.CalibrationOffset = offset;

                _template.TemplateData.CurrentPage.RotatedAngle = 0;

                string success_title = "Reposition Laser - Success";
                string success = "Repositioning the laser was successful, please continue taking measurements.";

                // Each localized text replaces its English default only when the lookup returns a
                // non-empty string.
                string temp = EvneVan.PrecisionLaserTemplator.Utility.LanguageUtility.GetLocalizedText("SUCCESSFUL_REPOSITION_LASER_TITLE");
                if (!string.IsNullOrEmpty(temp)) success_title = temp;
                string temp2 = EvneVan.PrecisionLaserTemplator.Utility.LanguageUtility.GetLocalizedText("SUCCESSFUL_REPOSITION_LASER_MESSAGE");
                if (!string.IsNullOrEmpty(temp2)) success = temp2;

                Clear();

                _template.TemplateHistory.Clear();

                UserMessage.Display(success_title, success, MessageBoxButtons.OK, MessageBoxIcons.Checkmark, false, true);

            }
            catch (Exception e)
            {
                UserMessage.Display("Reposition", "Something went wrong repositioning the laser.  Please retry.", MessageBoxButtons.OK, MessageBoxIcons.Error, false, true, e);
            }
            finally
            {
                // Runs after success, after both early returns and after an exception, so each
                // attempt ends with the handler unsubscribed, the laser off and the action
                // released.
                Console.WriteLine("Finally in Perform Action");
                _selectedObjects.Clear();
                _measuredPoints.Clear();
                _snapPoints.Clear();

                _view.UserActionCompleted();

                _template.DeviceManager.MeasurementReceived -= OnMeasurementReceived;
                _template.DeviceManager.TurnLaserOff();

                _template.ClearUserAction();
            }
        }

        /// <summary>
        /// Finds the rotation that turns the measured line onto the snapped line, then the
        /// translation that moves the rotated measured points onto it. The rotation is computed for
        /// both directions of each line and the two results are averaged. Example: if LineAngle
        /// gives 90 and 60 forward and 270 and 240 reversed, both differences are 30, and so is the
        /// average.
        /// </summary>
        public static CalibrationOffset CalibrationOffset(TemplateLine snapLine, TemplateLine laserLine, List<TemplatePoint> measuredPoints)
        {
            double snapAngle = TemplateLine.LineAngle(snapLine);

            double laserAngle = TemplateLine.LineAngle(laserLine);

            TemplateLine snapLineInv = new TemplateLine(snapLine.Point2, snapLine.Point1);
            TemplateLine laserLineInv = new TemplateLine(laserLine.Point2, laserLine.Point1);

            double snapAngle2 = TemplateLine.LineAngle(snapLineInv);

            double laserAngle2 = TemplateLine.LineAngle(laserLineInv);

            double calcRot = snapAngle - laserAngle;
            double calcRot2 = snapAngle2 - laserAngle2;

			// Wraps each difference into 0 to 360; for example, 10 - 350 = -340 becomes 20.
			if (calcRot < 0) calcRot = calcRot + 360;
            if (calcRot > 360) calcRot = calcRot - 360;
            if (calcRot2 < 0) calcRot2 = calcRot2 + 360;
            if (calcRot2 > 360) calcRot2 = calcRot2 - 360;
            
            double calcRot3 = (calcRot + calcRot2) / 2;


            double cos = Math.Cos(MM.ToRadians(calcRot3));
            double sin = Math.Sin(MM.ToRadians(calcRot3));

            // Rotates the raw measured points about the origin with the standard 2D rotation; the
            // laserLine argument is only used for its angles.
            double lx1 = measuredPoints[0].X * cos - measuredPoints[0].Y * sin;
            double ly1 = measuredPoints[0].X * sin + measuredPoints[0].Y * cos;

            double lx2 = measuredPoints[1].X * cos - measuredPoints[1].Y * sin;
            double ly2 = measuredPoints[1].X * sin + measuredPoints[1].Y * cos;

            laserLine = new TemplateLine(new TemplatePoint(lx1, ly1), new TemplatePoint(lx2, ly2));


            double tx1 = snapLine.MidPoint().X - laserLine.MidPoint().X;
            double ty1 = snapLine.MidPoint().Y - laserLine.MidPoint().Y;

            double tx2 = snapLine.Point1.X - laserLine.Point1.X;
            double ty2 = snapLine.Point1.Y - laserLine.Point1.Y;

            double tx3 = snapLine.Point2.X - laserLine.Point2.X;
            double ty3 = snapLine.Point2.Y - laserLine.Point2.Y;
            
            // The translation is the mean of the offsets at the midpoint and at both endpoints.
            // Example: with snap (0,0)-(10,0) and rotated laser (1,1)-(11,1), both endpoint
            // offsets are (-1,-1).
            double transX = (tx1 + tx2 + tx3) / 3 ;
            double transY = (ty1 + ty2 + ty3) / 3 ;

            // The rotation is stored on the same 0 to 360 scale that was used when wrapping,
            // followed by the x and y translation.
            CalibrationOffset calOffset = new CalibrationOffset(calcRot3, transX, transY);

            return calOffset;
        }

        #region TemplateUserAction Members


        /// <summary>
        /// Always false; the action ends instead through ClearUserAction, in PerformAction's
        /// finally block or in the handler's catch.
        /// </summary>
        public override bool ActionComplete()
        {
            Console.WriteLine("Action Complete");
            return false;
        }

        /// <summary>
        /// Must run before any clicks, or the measurements they request would not reach
        /// OnMeasurementReceived.
        /// </summary>
        public override void Start()
        {
            Console.WriteLine("Start");
            _snapPoints = new List<TemplatePoint>();
            _measuredPoints = new List<TemplatePoint>();
            _template.DeviceManager.TurnLaserOn();

            _template.DeviceManager.RedirectMeasurements = true;

            _template.DeviceManager.MeasurementReceived += OnMeasurementReceived;
        }

        private void OnMeasurementReceived(object sender, EvneVan.PrecisionLaserTemplator.EventArgument.MeasurementReceivedArgs e)
        {
            try
            {
                Console.WriteLine("Measurement Received");
                // From the second measurement on, a reading at exactly the same X and Y as the
                // first is treated as a repeat and dropped.
                if (_measuredPoints.Count > 0)
                {
                    TemplatorMeasurement measurement1 = new TemplatorMeasurement(e.XValue, e.YValue);

                    // When the event marks its values as converted, the raw event values overwrite
                    // whatever the TemplatorMeasurement constructor produced.
                    if (e.Converted)
                    {
                        measurement1.X = e.XValue;
                        measurement1.Y = e.YValue;
                        measurement1.Z = e.ZValue;
                    }

                    if (_measuredPoints[0].DistanceFrom(new TemplatePoint(measurement1.X, measurement1.Y)) == 0) return;
                }

                TemplatorMeasurement measurement = new TemplatorMeasurement(e.XValue, e.YValue);
                measurement.Z = e.ZValue;

                _measuredPoints.Add(new TemplatePoint(measurement.X, measurement.Y, measurement.Z));

                if (e.Converted)
                {
                    _measuredPoints[_measuredPoints.Count - 1].X = e.XValue;
                    _measuredPoints[_measuredPoints.Count - 1].Y = e.YValue;
                }

                // Calibration runs only once both clicks and both measurements exist; otherwise
                // the laser is turned back on for the next point.
                if (_measuredPoints.Count == 2 && _snapPoints.Count == 2)
                {
                    PerformAction();
                }
                else
                    _template.DeviceManager.TurnLaserOn();
            }
            catch (Exception ex)
            {
                // Performs the same teardown as PerformAction's finally block, and additionally
                // calls Clear.
                UserMessage.Display("Reposition", "Something went wrong repositioning the laser.  Please retry.", MessageBoxButtons.OK, MessageBoxIcons.Error, false, true, ex);

                _selectedObjects.Clear();
                _measuredPoints.Clear();
                _snapPoints.Clear();

                _view.UserActionCompleted();

                _template.DeviceManager.MeasurementReceived -= OnMeasurementReceived;
                _template.DeviceManager.TurnLaserOff();

                _template.ClearUserAction();

                Clear();
            }
        }

        public override bool AddHistory { get { return false; } }

        /// <summary>
        /// Stops redirection and unsubscribes before the base clear; PerformAction calls this
        /// before its finally block unsubscribes again.
        /// </summary>
        public override void Clear()
        {
            _template.DeviceManager.RedirectMeasurements = false;
            _template.DeviceManager.MeasurementReceived -= OnMeasurementReceived;

            base.Clear();
        }

        public override void PerformDrawing(Graphics graphics, double scale, float panX, float panY)
        {
            base.PerformDrawing(graphics, scale, panX, panY);

            if (_measuredPoints == null || _measuredPoints.Count == 0)
            {
            }
        }

        #endregion
    }
}
