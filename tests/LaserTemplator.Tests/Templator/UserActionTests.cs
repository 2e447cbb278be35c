/*
 * Drives Template user actions through clicks given in drawing coordinates and checks the
 * resulting geometry. The View stub counts completed actions and reports red as the current
 * colour. NewTemplate adds the given items to a new template. Line and AssertPoint come from
 * GeometryTests through using static. Message boxes are answered with ModalWatcher, and their
 * captions and texts are checked.
 */
using System;
using System.Drawing;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using Xunit;
using static LaserTemplator.Tests.Templator.GeometryTests;

namespace LaserTemplator.Tests.Templator
{
    public class UserActionTests
    {
        private class View : ITemplate
        {
            /// <summary>
            /// Counts calls to UserActionCompleted, so a test can check that an action told the
            /// view it finished.
            /// </summary>
            public int Completed;
            public void UserActionCompleted() { Completed++; }
            public Color CurrentColor { get { return Color.Red; } }
            public void RefreshView(bool fitToPage) { }
        }

        private static Template NewTemplate(View view, params TemplateObject[] items)
        {
            Template template = new Template(view);
            foreach (TemplateObject item in items) template.TemplateData.AddItem(item);
            return template;
        }


        [Fact]
        public void LineJoinsTwoPickedPointsInTheCurrentColour()
        {
            Template template = NewTemplate(new View(), new TemplatePoint(0, 0, PointType.Measured), new TemplatePoint(10, 5, PointType.Measured),
                new TemplateText("label", new TemplatePoint(5, 5)));
            template.SetUserAction(ActionMode.Draw2PointLine);
            // The first two clicks both land near (0,0), and they make no line yet.
            template.UserClick(0.2, 0.1);
            template.UserClick(0.1, 0.3);
            Assert.Empty(template.TemplateData.Lines);
            // The click lands next to the text at (5,5), yet the line ends at the measured point
            // (10,5). The action stays active afterwards.
            template.UserClick(5.1, 4.9);

            TemplateLine line = template.TemplateData.Lines.Single();
            AssertPoint(0, 0, line.Point1);
            AssertPoint(10, 5, line.Point2);
            Assert.Equal(Color.Red, line.Color);
            Assert.NotNull(template.CurrentUserAction);
        }

        [Fact]
        public void ExtendMovesTheNearEndOfALineOrOfAnArcToTheFirstPickedObject()
        {
            TemplateLine line = Line(0, 0, 10, 0);
            Template template = NewTemplate(new View(), Line(15, -5, 15, 5), line);
            template.SetUserAction(ActionMode.Extend);
            // The first click picks the line at x = 15 as the boundary. The second picks the line
            // to extend, whose end at (10,0) moves to (15,0).
            template.UserClick(15.1, 3);
            template.UserClick(8, 0.1);
            AssertPoint(0, 0, line.Point1);
            AssertPoint(15, 0, line.Point2);

            TemplateArc arc = new TemplateArc(0, 0, 10, 0, 60);
            template = NewTemplate(new View(), Line(0, 0, 0, 20), arc);
            template.SetUserAction(ActionMode.Extend);
            // The boundary x = 0 meets the radius-10 circle at (0,10), so the arc's end goes from
            // 60° to 90° while its start stays at 0°.
            template.UserClick(0.1, 15);
            template.UserClick(8.66, 5);
            Assert.Equal(0, arc.StartAngle, 6);
            Assert.Equal(90, arc.EndAngle, 6);
            AssertPoint(0, 10, arc.EndPoint);

            // Gaps across 0/360: the end at 350 meets the crossing at 10; the start at 10 meets the crossing at 350.
            double x = 10 * Math.Cos(Math.PI / 18), y = 10 * Math.Sin(Math.PI / 18);
            arc = new TemplateArc(0, 0, 10, 200, 350);
            // The vertical line covers only the 10° crossing. Extending the end at 350° stores the
            // end angle as 10, not 370.
            template = NewTemplate(new View(), Line(x, 0, x, 5), arc);
            template.SetUserAction(ActionMode.Extend);
            template.UserClick(x, 4);
            template.UserClick(0, -10);
            Assert.Equal(new[] { 200, 10.0 }, new[] { arc.StartAngle, Math.Round(arc.EndAngle, 6) });

            arc = new TemplateArc(0, 0, 10, 10, 60);
            // The boundary runs along the chord from (x, -y) at 350° toward (-5, 8.66) at 120°.
            // Its piece from 40% to 60% of that chord does not reach the arc.
            template = NewTemplate(new View(), Line(x + 0.4 * (-5 - x), -y + 0.4 * (8.66 + y), x + 0.6 * (-5 - x), -y + 0.6 * (8.66 + y)), arc);
            template.SetUserAction(ActionMode.Extend);
            template.UserClick(x + 0.5 * (-5 - x), -y + 0.5 * (8.66 + y));
            template.UserClick(8.19, 5.74);
            // The start at 10° moves back to 350°. It is rounded to one decimal because 8.66 only
            // approximates the exact coordinate.
            Assert.Equal(new[] { 350, 60.0 }, new[] { Math.Round(arc.StartAngle, 1), arc.EndAngle });
        }

        [Fact]
        public void CenterOnZeroShiftsTheCurrentPageSoThePickedPointIsTheOrigin()
        {
            View view = new View();
            TemplateLine line = Line(2, 3, 5, 7);
            TemplateCircle circle = new TemplateCircle(4, 4, 1);
            TemplateArc arc = new TemplateArc(5, 5, 2, 0, 90);
            TemplatePoint measured = new TemplatePoint(6, 6, PointType.Measured);
            Template template = NewTemplate(view, line, circle, arc, measured);
            Page other = new Page("Other");
            template.TemplateData.Pages.Add(other);
            TemplatePoint otherMeasured = new TemplatePoint(6, 6) { Page = other };
            other.MeasuredPoints.Add(otherMeasured);

            template.SetUserAction(ActionMode.CenterDrawingOnZero);
            // The click picks the line end (2,3), so every item on the current page moves by
            // (-2,-3). For example, the circle centre moves from (4,4) to (2,1), and the arc's
            // start point from (7,5) to (5,2).
            template.UserClick(2.1, 2.9);

            AssertPoint(0, 0, line.Point1);
            AssertPoint(3, 4, line.Point2);
            AssertPoint(2, 1, circle.CenterPoint);
            AssertPoint(2, 1, new TemplatePoint(circle.CenterX, circle.CenterY));
            AssertPoint(3, 2, arc.CenterPoint);
            AssertPoint(5, 2, arc.StartPoint);
            AssertPoint(4, 3, measured);
            // The point on the other page is not moved.
            AssertPoint(6, 6, otherMeasured);
            Assert.Null(template.CurrentUserAction);
            // The action ends after one click and notifies the view exactly once.
            Assert.Equal(1, view.Completed);
        }

        [Fact]
        public void CircleDiameterShowsThePickedCircleOrTheNoCirclesMessage()
        {
            Template template = NewTemplate(new View());
            template.SetUserAction(ActionMode.CircleDiameter);
            // With no circles, the click shows a message captioned with the NO_CIRCLES_TITLE text
            // and ends the action.
            ModalWatcher none = ModalWatcher.Run(() => template.UserClick(1, 1), "OK");
            Assert.Equal(LanguageUtility.GetLocalizedText("NO_CIRCLES_TITLE"), none.Captions.Single());
            Assert.Null(template.CurrentUserAction);

            template.TemplateData.AddItem(new TemplateCircle(3, 3, 2.5));
            template.TemplateData.AddItem(new TemplateArc(0, 0, 1, 0, 90));
            template.SetUserAction(ActionMode.CircleDiameter);
            // The click at (0.6,0.6) is far closer to the radius-1 arc, yet the message carries 5,
            // the circle's diameter (2 × 2.5), so arcs are not picked. The action stays active.
            ModalWatcher shown = ModalWatcher.Run(() => template.UserClick(0.6, 0.6), "OK");
            Assert.Contains(ConversionUtility.GetDistanceString(5, true, false), shown.Texts.Single());
            Assert.NotNull(template.CurrentUserAction);
        }
    }
}
