/*
 * Checks the geometric primitives: line and circle intersections, arcs that cross 0°, offsetting,
 * millimetre-to-inch conversion and the angle picker control. AssertPoint and Line are internal
 * static so that FilletTests can reuse them through `using static`.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.View;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class GeometryTests
    {
        /// <summary>
        /// Both coordinates are compared to 6 decimal places.
        /// </summary>
        internal static void AssertPoint(double x, double y, TemplatePoint p)
        {
            Assert.Equal(x, p.X, 6);
            Assert.Equal(y, p.Y, 6);
        }

        internal static TemplateLine Line(double x1, double y1, double x2, double y2)
        {
            return new TemplateLine(new TemplatePoint(x1, y1), new TemplatePoint(x2, y2));
        }

        [Fact]
        public void LinesCrossAsEndlessLinesAndParallelLinesDoNot()
        {
            TemplateLine horizontal = Line(0, 0, 10, 0);
            // Intersect treats both segments as endless lines, so it reports (15,0) even though
            // that point is off the horizontal segment, which ContainsPoint confirms.
            Assert.True(TemplateLine.Intersect(horizontal, Line(15, 2, 15, 8), out TemplatePoint crossing));
            AssertPoint(15, 0, crossing);
            Assert.False(horizontal.ContainsPoint(crossing));
            // The perpendicular foot from (12,3) is (12,0), past the segment's end, so the
            // nullable version returns null while the NoNull version returns the foot anyway.
            Assert.Null(TemplateLine.IntersectionBetweenPointAndLine(new TemplatePoint(12, 3), horizontal.Point1, horizontal.Point2));
            AssertPoint(12, 0, TemplateLine.IntersectionBetweenPointAndLineNoNull(new TemplatePoint(12, 3), horizontal.Point1, horizontal.Point2));
            Assert.False(TemplateLine.Intersect(horizontal, Line(0, 1, 10, 1), out crossing));
        }

        [Fact]
        public void LineCrossesCircleTwiceTouchesOnceOrMisses()
        {
            TemplateCircle circle = new TemplateCircle(0, 0, 5);
            // On y = 3 the crossings are x = ±√(25 − 9) = ±4, and the test expects them in the
            // order −4, then 4.
            var two = circle.LineIntersections(Line(-10, 3, 10, 3));
            Assert.Equal(2, two.Count);
            AssertPoint(-4, 3, two[0]);
            AssertPoint(4, 3, two[1]);
            // y = 5 only touches the circle, and y = 6 misses it.
            Assert.Single(circle.LineIntersections(Line(-10, 5, 10, 5)));
            Assert.Empty(circle.LineIntersections(Line(-10, 6, 10, 6)));
        }

        [Fact]
        public void ArcAcrossZeroDegreesContainsItsSpanOnly()
        {
            // The span runs from 350° to 10°. ContainsPoint accepts (3,0) although it is off the
            // circle, so it checks the angle, whereas ContainsRealPoint rejects (12,0) at 0°, so
            // it also checks the radius.
            TemplateArc arc = new TemplateArc(0, 0, 10, 350, 10);
            Assert.True(arc.ContainsPoint(new TemplatePoint(3, 0)));
            Assert.False(arc.ContainsPoint(new TemplatePoint(-3, 0)));
            Assert.True(arc.ContainsRealPoint(arc.CreatePoint(5)));
            Assert.False(arc.ContainsRealPoint(new TemplatePoint(12, 0)));
            AssertPoint(10, 0, arc.MidPoint);
            AssertPoint(10, 0, new TemplateArc(0, 0, 10, 350, 370).MidPoint);

            // Moving the centre needs ResetPoints before StartPoint shows it; 350° is −π/18,
            // giving (5 + 10·cos(π/18), −10·sin(π/18)).
            arc.CenterX += 5;
            arc.ResetPoints();
            AssertPoint(5 + 10 * Math.Cos(Math.PI / 18), -10 * Math.Sin(Math.PI / 18), arc.StartPoint);
        }

        [Fact]
        public void OffsetMovesEachTypeTowardTheClickAndRefusesOthers()
        {
            // The click at (3,5) is above the line, so the line moves up 2.
            var line = (TemplateLine)OffsetUtility.Offset(Line(0, 0, 10, 0), new TemplatePoint(3, 5), 2);
            AssertPoint(0, 2, line.Point1);
            AssertPoint(10, 2, line.Point2);

            TemplateArc arc = new TemplateArc(0, 0, 10, 0, 90);
            // A click outside the curve grows the radius by the distance, and one inside shrinks
            // it: 10 becomes 12 or 8, and 5 becomes 7 or 3.
            Assert.Equal(12, ((TemplateArc)OffsetUtility.Offset(arc, new TemplatePoint(9, 9), 2)).Radius, 6);
            Assert.Equal(8, ((TemplateArc)OffsetUtility.Offset(arc, new TemplatePoint(-9, -9), 2)).Radius, 6);

            TemplateCircle circle = new TemplateCircle(0, 0, 5);
            Assert.Equal(3, ((TemplateCircle)OffsetUtility.Offset(circle, new TemplatePoint(1, 1), 2)).Radius, 6);
            Assert.Equal(7, ((TemplateCircle)OffsetUtility.Offset(circle, new TemplatePoint(6, 1), 2)).Radius, 6);

            // The point (1,1) moves 3 to (1,−2), straight down, not along the direction of the
            // click at (2,−5).
            AssertPoint(1, -2, (TemplatePoint)OffsetUtility.Offset(new TemplatePoint(1, 1), new TemplatePoint(2, -5), 3));

            Assert.Throws<Exception>(() => OffsetUtility.Offset(new TemplateText("A", new TemplatePoint(0, 0)), new TemplatePoint(1, 1), 1));
        }

        [Fact]
        public void ConvertToNewCommonTurnsMillimetresIntoInchesOnce()
        {
            TemplateData data = new TemplateData { CommonInInches = false };
            data.AddItem(Line(0, 25.4, 50.8, 0));
            data.AddItem(new TemplateCircle(25.4, 25.4, 12.7));
            Page page = new Page("2");
            data.Pages.Add(page);
            page.MeasuredPoints.Add(new TemplatePoint(254, 0));

            // The second call must change nothing, since CommonInInches is already true; measured
            // points on an added page are converted too, 254 becoming 10.
            data.ConvertToNewCommon();
            data.ConvertToNewCommon();

            Assert.True(data.CommonInInches);
            AssertPoint(10, 0, page.MeasuredPoints[0]);
            AssertPoint(2, 0, data.Lines[0].Point2);
            Assert.Equal(0.5, data.Circles[0].Radius, 6);
            AssertPoint(1, 1, data.Circles[0].CenterPoint);
        }

        /// <summary>
        /// Exposes the protected paint and click handlers. A paint into an off-screen bitmap runs
        /// before each click, so the click is handled after a paint, as it would be on screen.
        /// </summary>
        private class ClickableAngleCtrl : AngleCtrl
        {
            public void ClickAt(int x, int y)
            {
                using (Bitmap bitmap = new Bitmap(Width, Height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    OnPaint(new PaintEventArgs(graphics, ClientRectangle));
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        [Fact]
        public void AngleCtrlTakesTheSpokeNearestTheClick()
        {
            using (ClickableAngleCtrl control = new ClickableAngleCtrl { Width = 100, Height = 100 })
            {
                string changed = null;
                control.PropertyChanged += (s, e) => changed = e.PropertyName;
                // On a 100×100 control the click is up and to the right of the centre (50,50), and
                // it must set CurrentAngle to 45 and report that property's name.
                control.ClickAt(70, 10);
                Assert.Equal(45, control.CurrentAngle);
                Assert.Equal("CurrentAngle", changed);
            }
        }
    }
}
