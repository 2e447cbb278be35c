/*
 * Tests FilletManager.PerformFillet for line–line, line–arc and arc–arc pairs in sharp-corner,
 * chamfer and radius modes. The Fillet helper pairs each object with a click position. Results are
 * read by index, and where the new cut or arc appears in the returned list differs by pairing.
 * Ends and AssertTangent check that the trimmed objects end where the new piece starts and that a
 * fillet arc is truly tangent to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Presenter;
using Xunit;
using static LaserTemplator.Tests.Templator.GeometryTests;

namespace LaserTemplator.Tests.Templator
{
    public class FilletTests
    {
        public FilletTests()
        {
            // PresenterContext is static, so each test installs fresh default settings.
            PresenterContext.UserSettings = new UserSettings();
        }

        private static List<TemplateObject> Fillet(TemplateObject first, TemplateObject second, double distance, FilletMode mode, params double[] clicks)
        {
            // Exactly four click values are read: x,y for the first object, then x,y for the
            // second.
            return FilletManager.PerformFillet(new List<SelectedTemplateObject> { new SelectedTemplateObject(first, clicks[0], clicks[1], true), new SelectedTemplateObject(second, clicks[2], clicks[3], true) }, distance, mode);
        }

        private static bool Ends(TemplateObject item, TemplatePoint p)
        {
            // A match means one of the object's snap points lies within 1e-6 of p.
            return item.SnapPoints().Any(end => end.DistanceFrom(p) < 1e-6);
        }

        // The fillet arc is tangent to the object, and the object ends at the tangent point.
        private static void AssertTangent(TemplateArc fillet, TemplateObject item)
        {
            Assert.True(Ends(item, fillet.StartPoint) || Ends(item, fillet.EndPoint));
            TemplateLine line = item as TemplateLine;
            if (line != null)
            {
                // For a line, tangency means the fillet centre lies exactly one radius from the
                // infinite line through its two points.
                Assert.Equal(fillet.Radius, TemplateLine.DistanceFromLine(fillet.CenterPoint, line.Point1, line.Point2), 6);
                return;
            }
            TemplateArc arc = (TemplateArc)item;
            double d = fillet.CenterPoint.DistanceFrom(arc.CenterPoint);
            // For an arc, the distance between centres must equal the sum of the radii (fillet
            // outside the arc) or their difference (fillet inside it).
            Assert.True(Math.Abs(d - arc.Radius - fillet.Radius) < 1e-6 || Math.Abs(d - arc.Radius + fillet.Radius) < 1e-6);
        }

        [Fact]
        public void TwoLinesMeetOrAreJoinedByACutOrATangentArc()
        {
            // The segments, (0,0)-(10,0) and (12,2)-(12,10), do not touch, but extended they meet
            // at (12,0); the clicks at (5,0) and (12,5) fall on each segment.
            List<TemplateObject> TwoLines(double d, FilletMode m) => Fillet(Line(0, 0, 10, 0), Line(12, 2, 12, 10), d, m, 5, 0, 12, 5);
            var sharp = TwoLines(0, FilletMode.SharpCorner);
            Assert.Equal(2, sharp.Count);
            Assert.All(sharp, l => Assert.True(Ends(l, new TemplatePoint(12, 0))));

            var chamfer = TwoLines(2, FilletMode.Chamfer);
            // A chamfer of 2 cuts each line back 2 from (12,0), so the cut runs from (10,0) to
            // (12,2) and is returned first.
            var cut = (TemplateLine)chamfer[0];
            AssertPoint(10, 0, cut.Point1);
            AssertPoint(12, 2, cut.Point2);
            Assert.True(Ends(chamfer[1], cut.Point1) && Ends(chamfer[2], cut.Point2));

            var radius = TwoLines(2, FilletMode.Radius);
            TemplateArc fillet = (TemplateArc)radius[0];
            Assert.Equal(2, fillet.Radius);
            // The centre (10,2) is 2 from both y = 0 and x = 12.
            AssertPoint(10, 2, fillet.CenterPoint);
            AssertTangent(fillet, radius[1]);
            AssertTangent(fillet, radius[2]);
        }

        [Fact]
        public void LineAndArcMeetOrAreJoinedByACutOrATangentArc()
        {
            // The arc has radius 10 and spans 0°–120°, and the line is x = 5. They meet where y =
            // √(100 − 25) = √75, at 60° on the arc, so the sharp corner trims the arc's end to
            // 60°.
            List<TemplateObject> LineAndArc(double d, FilletMode m) => Fillet(new TemplateArc(0, 0, 10, 0, 120), Line(5, 20, 5, 0), d, m, 9.4, 3.4, 5, 15);
            var sharp = LineAndArc(0, FilletMode.SharpCorner);
            TemplatePoint corner = new TemplatePoint(5, Math.Sqrt(75));
            Assert.All(sharp, o => Assert.True(Ends(o, corner)));
            Assert.Equal(60, ((TemplateArc)sharp[1]).EndAngle, 6);

            var chamfer = LineAndArc(2, FilletMode.Chamfer);
            var cut = (TemplateLine)chamfer[2];
            Assert.Equal(2, cut.Point1.DistanceFrom(corner), 6);
            Assert.True(Ends(chamfer[0], cut.Point1) && Ends(chamfer[1], cut.Point2));
            // Cutting 2 along the arc removes 2/10 radian, about 11.46°, so the arc ends near
            // 48.54°.
            Assert.Equal(60 - 2 / 10.0 * 180 / Math.PI, ((TemplateArc)chamfer[1]).EndAngle, 6);

            // Outside the arc (the line leaves the circle) and inside it.
            var outside = LineAndArc(2, FilletMode.Radius);
            // Here the line runs from y = 1 upward and the click at (5,3) is below the corner, so
            // the fillet falls inside the circle.
            var inside = Fillet(new TemplateArc(0, 0, 10, 0, 120), Line(5, 1, 5, 20), 2, FilletMode.Radius, 9.4, 3.4, 5, 3);
            // Worked check: (7,√95) is √(49 + 95) = 12 = 10 + 2 from the origin, and (7,√15) is
            // √(49 + 15) = 8 = 10 − 2.
            AssertPoint(7, Math.Sqrt(95), ((TemplateArc)outside[2]).CenterPoint);
            AssertPoint(7, Math.Sqrt(15), ((TemplateArc)inside[2]).CenterPoint);
            foreach (var result in new[] { outside, inside })
            {
                AssertTangent((TemplateArc)result[2], result[0]);
                AssertTangent((TemplateArc)result[2], result[1]);
            }
        }

        [Fact]
        public void TwoArcsAcrossZeroMeetOrAreJoinedByATangentArcButAreNotChamfered()
        {
            // The first arc spans 270°–450° across 0°, and the second has centre (10,10) and spans
            // 180°–270°. They meet at (0,10) and at (10,0); the clicks, at about 60° on the first
            // arc and 210° on the second, pick (0,10). Sharp mode ignores the distance of 2.
            List<TemplateObject> TwoArcs(double d, FilletMode m) => Fillet(new TemplateArc(0, 0, 10, 270, 450), new TemplateArc(10, 10, 10, 180, 270), d, m, 5, 8.66, 1.34, 5);
            var sharp = TwoArcs(2, FilletMode.SharpCorner);
            Assert.Equal(2, sharp.Count);
            Assert.All(sharp, o => Assert.True(Ends(o, new TemplatePoint(0, 10))));

            var radius = TwoArcs(2, FilletMode.Radius);
            TemplateArc fillet = (TemplateArc)radius[2];
            Assert.Equal(2, fillet.Radius);
            AssertTangent(fillet, radius[0]);
            AssertTangent(fillet, radius[1]);
            // The far ends of both arcs, at 270°, must stay as they were; only the ends near the
            // corner are trimmed.
            Assert.Equal(270, ((TemplateArc)radius[0]).StartAngle);
            Assert.Equal(270, TemplateArc.Normalize(((TemplateArc)radius[1]).EndAngle), 6);
            Assert.True(fillet.Sweep < 180);

            // Assert.Throws requires the exact type Exception, not a subclass.
            Assert.Throws<Exception>(() => TwoArcs(2, FilletMode.Chamfer));
        }
    }
}
