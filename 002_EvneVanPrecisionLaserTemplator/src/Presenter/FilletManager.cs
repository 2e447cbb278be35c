/*
 * Trims two selected drawing objects so they meet at a corner, and can join them with a chamfer
 * line or a tangent radius arc. PerformFillet reads the first two selections and counts arcs and
 * lines among them. It sends a pair with one arc to Perform1ArcFillet and a pair with two arcs to
 * Perform2ArcFillet, which hands the geometry to TwoArcFillet; it handles two lines itself. Each
 * path returns a new list of objects to show in place of the selection: the line-line path builds
 * fresh lines, while the one-arc path edits the selected line and arc in place. GetRealAngle,
 * goodAngle and GetNewArc are shared helpers for placing fillet centers and building fillet arcs,
 * and every new connecting piece takes the user's current color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// Has no fields and only static members, so calls share no state here; the radius path of
    /// Perform1ArcFillet does change global view state through RotateUserAction and ZoomSettings.
    /// </summary>
    public class FilletManager
    {
        /// <summary>
        /// Expects at least two selections and reads only the first two. X and Y on each selection
        /// are the point where that object was picked, and they decide which side of a corner is
        /// kept. distance is the setback for Chamfer and the fillet radius for Radius, and is
        /// ignored for SharpCorner. A pair with no arc and fewer than two lines, or two lines that
        /// do not intersect, yields an empty list.
        /// </summary>
        public static List<TemplateObject> PerformFillet (List<SelectedTemplateObject> items, double distance, FilletMode mode)
        {
            var items2 = new List<TemplateObject>();

            // The counts of arcs and lines among the two picks choose the branch. The arc count is
            // tested first, so one arc paired with one line goes to Perform1ArcFillet.
            int numOfArcs = 0;
            numOfArcs += items[0].SelectedObject is TemplateArc ? 1 : 0;
            numOfArcs += items[1].SelectedObject is TemplateArc ? 1 : 0;
            int numOfLines = 0;
            numOfLines += items[0].SelectedObject is TemplateLine ? 1 : 0;
            numOfLines += items[1].SelectedObject is TemplateLine ? 1 : 0;

            if (numOfArcs == 1) 
            {
                // Failures in the one-arc path are logged with both objects and both pick points,
                // then the original exception is rethrown unchanged; the exception built here only
                // carries that text to the log and is never thrown.
                try
                {
                    return Perform1ArcFillet(items, distance, mode);
                }
                catch
                {
                    StringBuilder st = new StringBuilder();
                    st.AppendLine("1 - Arc Fillet Error");
                    st.AppendLine("Object 1 -");
                    st.AppendLine(items[0].SelectedObject.ToString());
                    st.AppendLine("Point 1 -");
                    st.AppendLine(string.Format("({0}, {1})", items[0].X, items[0].Y));
                    st.AppendLine("Object 2 -");
                    st.AppendLine(items[1].SelectedObject.ToString());
                    st.AppendLine("Point 2 -");
                    st.AppendLine(string.Format("({0}, {1})", items[1].X, items[1].Y));
                    Exception ex = new Exception(st.ToString());
                    UserMessage.SaveExceptionToLog(ex);
                    throw;
                }
            }
            else if (numOfArcs == 2) 
            {
                // Two arcs go straight to Perform2ArcFillet with no logging wrapper, so its
                // exceptions, including the one for Chamfer mode, reach the caller directly.
                return Perform2ArcFillet(items, distance, mode);
            }
            else if (numOfLines == 2)
            {
                // For two lines the corner is the point TemplateLine.Intersect reports; when it
                // reports no intersection, the empty list is returned.
                TemplatePoint point;
                TemplateLine line1 = (TemplateLine)items[0].SelectedObject;
                TemplateLine line2 = (TemplateLine)items[1].SelectedObject;
                if (TemplateLine.Intersect(line1, line2, out point))
                {
                    // Copies are edited rather than the selected lines, and each copy keeps its
                    // source line's color; the original lines are left untouched.
                    var line1new = new TemplateLine(new TemplatePoint(line1.Point1.X, line1.Point1.Y), new TemplatePoint(line1.Point2.X, line1.Point2.Y));
                    var line2new = new TemplateLine(new TemplatePoint(line2.Point1.X, line2.Point1.Y), new TemplatePoint(line2.Point2.X, line2.Point2.Y));
                    line1new.Color = line1.Color;
                    line2new.Color = line2.Color;

                    TemplatePoint line1Tangent;
                    TemplatePoint line2Tangent;
                    TemplatePoint line1FarPoint;
                    TemplatePoint line2FarPoint;

                    bool cornerIsOnLineOneEnd = line1.ContainsPoint(point);
                    bool cornerIsOnLineOneEndReverseSystem = false;
                    bool cornerIsOnLineOneBeginning = false;
                    if (cornerIsOnLineOneEnd)
                    {
                        var line1A = new TemplateLine(new TemplatePoint(line1.Point1.X, line1.Point1.Y), new TemplatePoint(point.X, point.Y));
                        var line1B = new TemplateLine(new TemplatePoint(line1.Point2.X, line1.Point2.Y), new TemplatePoint(point.X, point.Y));
                        var touchPoint1 = new TemplatePoint(items[0].X, items[0].Y);
                        var line1Intersection = TemplateLine.IntersectionBetweenPointAndLine(touchPoint1, line1A.Point1, line1A.Point2);
                        var line1Intersection2 = TemplateLine.IntersectionBetweenPointAndLine(touchPoint1, line1B.Point1, line1B.Point2);
                        if (line1Intersection != null && line1A.ContainsPoint(line1Intersection))
                        {
                            cornerIsOnLineOneBeginning = true;
                        }
                        if (line1Intersection2 != null && line1B.ContainsPoint(line1Intersection2))
                        {
                            cornerIsOnLineOneEndReverseSystem = true;
                        }
                    }

                    bool cornerIsOnLineTwoEnd = line2.ContainsPoint(point);
                    bool cornerIsOnLineTwoEndReverseSystem = false;
                    bool cornerIsOnLineTwoBeginning = false;
                    if (cornerIsOnLineTwoEnd)
                    {
                        var line2A = new TemplateLine(new TemplatePoint(line2.Point1.X, line2.Point1.Y), new TemplatePoint(point.X, point.Y));
                        var line2B = new TemplateLine(new TemplatePoint(line2.Point2.X, line2.Point2.Y), new TemplatePoint(point.X, point.Y));
                        var touchPoint1 = new TemplatePoint(items[1].X, items[1].Y);
                        var line2Intersection = TemplateLine.IntersectionBetweenPointAndLine(touchPoint1, line2A.Point1, line2A.Point2);
                        var line2Intersection2 = TemplateLine.IntersectionBetweenPointAndLine(touchPoint1, line2B.Point1, line2B.Point2);
                        if (line2Intersection != null && line2A.ContainsPoint(line2Intersection))
                        {
                            cornerIsOnLineTwoEndReverseSystem = true;
                        }
                        if (line2Intersection2 != null && line2B.ContainsPoint(line2Intersection2))
                        {
                            cornerIsOnLineTwoBeginning = true;                            
                        }
                    }

                    // Set when the setback is longer than what remains of a line between the
                    // corner and its far end; the radius step then moves that tangent point with
                    // the sign reversed.
                    bool changedOrigPoint1 = false;
                    bool changedOrigPoint2 = false;

                    
                    // Point1 is replaced by the corner when the pick was on the Point2 half, or
                    // when no half was picked and Point1 is nearer the corner; otherwise Point2 is
                    // replaced. If the projection landed on both halves, the Point2-half flag
                    // wins. Example: Point1 (0,0), Point2 (10,0), corner (12,0) and no flags set:
                    // Point2 is nearer the corner, so Point2 becomes (12,0) and Point1 is kept.
                    if (cornerIsOnLineOneEndReverseSystem || (!cornerIsOnLineOneBeginning && TemplatePoint.DistanceBetween(line1.Point1, point) < TemplatePoint.DistanceBetween(line1.Point2, point)))
                    {
                        line1new.Point1 = new TemplatePoint(point.X, point.Y);
                        // Outside SharpCorner, the new end is pulled back along the line by
                        // distance from the corner; with distance 0 it stays at the corner.
                        if (mode != FilletMode.SharpCorner)
                        {
                            if (distance > line1new.Length) changedOrigPoint1 = true;
                            line1new.Point1 = line1new.DistanceFromPoint(line1new.Point1, distance);
                        }
                        // line1Tangent is the trimmed end that the chamfer or fillet attaches to.
                        // line1FarPoint is the same object as the kept endpoint, which
                        // setThisPoint relies on later to find it.
                        line1Tangent = line1new.Point1;
                        line1FarPoint = line1new.Point2;
                    }
                    else 
                    {
                        line1new.Point2 = new TemplatePoint(point.X, point.Y);
                        if (mode != FilletMode.SharpCorner)
                        {
                            if (distance > line1new.Length) changedOrigPoint1 = true;
                            line1new.Point2 = line1new.DistanceFromPoint(line1new.Point2, distance);
                        }
                        line1Tangent = line1new.Point2;
                        line1FarPoint = line1new.Point1;
                    }


                    if (cornerIsOnLineTwoBeginning || (!cornerIsOnLineTwoEndReverseSystem && TemplatePoint.DistanceBetween(line2.Point1, point) < TemplatePoint.DistanceBetween(line2.Point2, point)))
                    {
                        line2new.Point1 = new TemplatePoint(point.X, point.Y);
                        if (mode != FilletMode.SharpCorner)
                        {
                            if (distance > line2new.Length) changedOrigPoint2 = true;
                            line2new.Point1 = line2new.DistanceFromPoint(line2new.Point1, distance);
                        }
                        line2Tangent = line2new.Point1;
                        line2FarPoint = line2new.Point2;
                    }
                    else
                    {
                        line2new.Point2 = new TemplatePoint(point.X, point.Y);
                        if (mode != FilletMode.SharpCorner)
                        {
                            if (distance > line2new.Length) changedOrigPoint2 = true;
                            line2new.Point2 = line2new.DistanceFromPoint(line2new.Point2, distance);
                        }
                        line2Tangent = line2new.Point2;
                        line2FarPoint = line2new.Point1;
                    }

                    // Chamfer joins the two setback points with a new line. With distance 0
                    // nothing is added in either Chamfer or Radius mode, and the lines simply meet
                    // at the corner.
                    if (mode == FilletMode.Chamfer && distance > 0)
                    {
                        var line3 = new TemplateLine(new TemplatePoint(line1Tangent.X, line1Tangent.Y), new TemplatePoint(line2Tangent.X, line2Tangent.Y));
                        line3.Color = PresenterContext.UserSettings.CurrentColor;
                        items2.Add(line3);
                    }
                    else if (mode == FilletMode.Radius && distance > 0)
                    {
                        // Direction vectors from the corner to each kept far end are turned into
                        // angles in degrees; Atan2 gives values from -180 to 180.
                        var bline1 = new TemplatePoint(line1FarPoint.X - point.X, line1FarPoint.Y - point.Y);
                        var bline2 = new TemplatePoint(line2FarPoint.X - point.X, line2FarPoint.Y - point.Y);

                        double angle1 = Math.Atan2(bline1.Y, bline1.X) * 180 / Math.PI;
                        double angle2 = Math.Atan2(bline2.Y, bline2.X) * 180 / Math.PI;
                        // Interior angle between the two lines, folded to at most 180. Example:
                        // angle1 170 and angle2 -170 differ by 340, which folds to 20.
                        double minAngleBetweenTwoLines = Math.Abs(angle1 - angle2);
                        while (minAngleBetweenTwoLines > 180) minAngleBetweenTwoLines = 360 - minAngleBetweenTwoLines;
                        // After both angles are shifted into 0..360, their mean is either the
                        // bisector direction or its opposite. In the 170/-170 example, angle2
                        // becomes 190 and the mean is 180, the true bisector. For 10 and -10 the
                        // mean is also 180, which is opposite the bisector at 0; this is why both
                        // poss1 and poss2 are built.
                        if (angle1 < 0) angle1 += 360;
                        if (angle2 < 0) angle2 += 360;
                        double meanAngle = (angle1 + angle2) / 2;

                        // For a circle of radius distance tangent to both lines, dist1 is the
                        // corner-to-tangent-point length r/tan(θ/2) and dist2 is the
                        // corner-to-center length. Example: θ 90 and r 10 give dist1 10 and dist2
                        // 14.14; θ 60 and r 10 give dist1 17.32.
                        double dist1 = distance / Math.Tan((Math.PI * (minAngleBetweenTwoLines / 2)) / 180);
                        double dist2 = Math.Sqrt(distance * distance + dist1 * dist1);
                        double y3 = (Math.Sin((Math.PI * meanAngle) / 180)) * dist2;
                        double x3 = (Math.Cos((Math.PI * meanAngle) / 180)) * dist2;
                        // poss1 and poss2 are the two candidate centers, each dist2 from the
                        // corner, one along the mean angle and one along its opposite.
                        TemplatePoint poss1 = new TemplatePoint(point.X + x3, point.Y + y3);
                        double y4 = (Math.Sin((Math.PI * (meanAngle - 180)) / 180)) * dist2;
                        double x4 = (Math.Cos((Math.PI * (meanAngle - 180)) / 180)) * dist2;
                        TemplatePoint poss2 = new TemplatePoint(point.X + x4, point.Y + y4);

                        // The tangent points already sit distance from the corner, so each must
                        // move a further dist1 - distance. For θ 60 and r 10 that is 7.32; for θ
                        // 90 it is 0. xD and yD are taken before this move.
                        var distFromResult = dist1 - distance;
                        var xD = line1Tangent.X - line2Tangent.X;
                        var yD = line1Tangent.Y - line2Tangent.Y;

                        if (changedOrigPoint1)
                        {
                            line1Tangent = line1new.DistanceFromPoint(line1Tangent, -1 * distFromResult);
                        }
                        else
                        {
                            line1Tangent = line1new.DistanceFromPoint(line1Tangent, distFromResult);
                        }

                        if (changedOrigPoint2)
                        {
                            line2Tangent = line2new.DistanceFromPoint(line2Tangent, -1 * distFromResult); 
                        }
                        else
                        {
                            line2Tangent = line2new.DistanceFromPoint(line2Tangent, distFromResult);
                        }

                        // Writes the moved tangent points into the new lines, each replacing
                        // whichever endpoint is not the kept far point.
                        setThisPoint(line1new, line1FarPoint, line1Tangent);
                        setThisPoint(line2new, line2FarPoint, line2Tangent);

                        // Each trimmed line is shifted by the offset between the two original
                        // tangent points, in opposite directions. The intersection of the shifted
                        // lines is used only as a reference: whichever candidate center is nearer
                        // to it becomes the fillet center.
                        var line1B = new TemplateLine(new TemplatePoint(line1new.Point1.X - xD, line1new.Point1.Y - yD), new TemplatePoint(line1new.Point2.X - xD, line1new.Point2.Y - yD));
                        var line2B = new TemplateLine(new TemplatePoint(line2new.Point1.X + xD, line2new.Point1.Y + yD), new TemplatePoint(line2new.Point2.X + xD, line2new.Point2.Y + yD));
                        TemplatePoint tangent;
                        TemplateLine.Intersect(line1B, line2B, out tangent);
                        var distance1 = tangent.DistanceFrom(poss1);
                        var distance2 = tangent.DistanceFrom(poss2);
                        tangent = distance1 < distance2 ? poss1 : poss2;
                        // The fillet arc is first built from line1Tangent to line2Tangent. If its
                        // sweep is negative or over 180, the endpoints are swapped; if that also
                        // fails, the angles are moved into 0..360 and ordered so that start is
                        // below end. Example, assuming the constructor yields start 170 and end
                        // -170: the sweep is -340, swapping gives 340, and the last step turns
                        // -170 into 190, giving a 20 degree arc from 170 to 190.
                        var newArc = new TemplateArc(tangent.X, tangent.Y, distance, line1Tangent, line2Tangent);
                        if ((newArc.EndAngle - newArc.StartAngle > 180) || (newArc.EndAngle - newArc.StartAngle < 0))
                        {
                            newArc = new TemplateArc(tangent.X, tangent.Y, distance, line2Tangent, line1Tangent);
                            if ((newArc.EndAngle - newArc.StartAngle > 180) || (newArc.EndAngle - newArc.StartAngle < 0))
                            {
                                newArc = new TemplateArc(tangent.X, tangent.Y, distance, line1Tangent, line2Tangent);
                                var newStart = newArc.StartAngle < 0 ? newArc.StartAngle + 360 : newArc.StartAngle;
                                var newEnd = newArc.EndAngle < 0 ? newArc.EndAngle + 360 : newArc.EndAngle;
                                if (newStart < newEnd)
                                {
                                    newArc = new TemplateArc(tangent.X, tangent.Y, distance, newStart, newEnd);
                                }
                                else
                                {
                                    newArc = new TemplateArc(tangent.X, tangent.Y, distance, newEnd, newStart);
                                }
                            }
                        }
                        newArc.Color = PresenterContext.UserSettings.CurrentColor;
                        items2.Add(newArc);
                    }

                    items2.Add(line1new);
                    items2.Add(line2new);
                    
                }
                return items2;
            }
            return items2;
        }

        /// <summary>
        /// Chamfer is refused with an exception. SharpCorner passes radius 0 to TwoArcFillet, which
        /// does the geometry, and the pick points are passed so it can decide which part of each
        /// arc to keep.
        /// </summary>
        static List<TemplateObject> Perform2ArcFillet(List<SelectedTemplateObject> items, double distance, FilletMode mode)
        {
            if (mode == FilletMode.Chamfer) throw new Exception("Unable to chamfer two arcs");

            var items2 = new List<TemplateObject>();
            var arc1 = (TemplateArc)items[0].SelectedObject;
            var arc2 = (TemplateArc)items[1].SelectedObject;
            
            TwoArcFillet twoArcFillet = new TwoArcFillet(arc1, arc2, mode == FilletMode.SharpCorner ? 0 : distance);
            var point1 = new TemplatePoint(items[0].X, items[0].Y);
            var point2 = new TemplatePoint(items[1].X, items[1].Y);

            // Inputs and results are written to standard output; this does not affect the returned
            // list.
            Console.Out.WriteLine("Arc 1 -");
            Console.Out.WriteLine(arc1);
            Console.Out.WriteLine("Point 1 -");
            Console.Out.WriteLine(point1);
            Console.Out.WriteLine("Arc 2 -");
            Console.Out.WriteLine(arc2);
            Console.Out.WriteLine("Point 2 -");
            Console.Out.WriteLine(point2);


            var result = twoArcFillet.FilletArcs(point1, point2);
            Console.Out.WriteLine("Filleted Arc 1 -");
            Console.Out.WriteLine(result.Arc1Filleted);
            Console.Out.WriteLine("Filleted Arc 2 -");
            Console.Out.WriteLine(result.Arc2Filleted);
            if (result.FilletArc != null)
            {
                Console.Out.WriteLine("Filleted Arc -");
                Console.Out.WriteLine(result.FilletArc);
            }

            // The trimmed arcs keep their source arc's color and page. The fillet arc, which
            // TwoArcFillet may leave null, takes arc 1's page and the current color.
            result.Arc1Filleted.Color = arc1.Color;
            result.Arc1Filleted.Page = arc1.Page;
            result.Arc2Filleted.Color = arc2.Color;
            result.Arc2Filleted.Page = arc2.Page;
            if (result.FilletArc != null)
            {
                result.FilletArc.Page = arc1.Page;
                result.FilletArc.Color = PresenterContext.UserSettings.CurrentColor;
            }
            // Result order: trimmed arc 1, trimmed arc 2, then the fillet arc when one exists.
            items2.Add(result.Arc1Filleted);
            items2.Add(result.Arc2Filleted);
            if (result.FilletArc != null)
            {
                items2.Add(result.FilletArc);
            }


            // Prints the inputs and results as the text of a C# initializer for a FilletArcsStruct
            // that is added to _filletArcsStructs. distance is printed as Radius even in
            // SharpCorner mode, where TwoArcFillet was given 0.
            Console.Out.WriteLine(string.Format("FilletArcsStruct test1 = new FilletArcsStruct()"));
            Console.Out.WriteLine("{");
            Console.Out.WriteLine(string.Format("    Arc1 = new TemplateArc({0}, {1}, {2}, {3}, {4}),", arc1.CenterX, arc1.CenterY, arc1.Radius, arc1.StartAngle, arc1.EndAngle));
            Console.Out.WriteLine(string.Format("    Point1 = new TemplatePoint({0}, {1}),", point1.X, point1.Y));
            Console.Out.WriteLine(string.Format("    Arc2 = new TemplateArc({0}, {1}, {2}, {3}, {4}),", arc2.CenterX, arc2.CenterY, arc2.Radius, arc2.StartAngle, arc2.EndAngle));
            Console.Out.WriteLine(string.Format("    Point2 = new TemplatePoint({0}, {1}),", point2.X, point2.Y));
            Console.Out.WriteLine(string.Format("    Radius = {0},", distance));
            Console.Out.WriteLine(string.Format("    Arc1Filleted = new TemplateArc({0}, {1}, {2}, {3}, {4}),", result.Arc1Filleted.CenterX, result.Arc1Filleted.CenterY, result.Arc1Filleted.Radius, result.Arc1Filleted.StartAngle, result.Arc1Filleted.EndAngle));
            Console.Out.WriteLine(string.Format("    Arc2Filleted = new TemplateArc({0}, {1}, {2}, {3}, {4}),", result.Arc2Filleted.CenterX, result.Arc2Filleted.CenterY, result.Arc2Filleted.Radius, result.Arc2Filleted.StartAngle, result.Arc2Filleted.EndAngle));
            if (result.FilletArc != null)
            {
                Console.Out.WriteLine(string.Format("    FilletArc = new TemplateArc({0}, {1}, {2}, {3}, {4}),", result.FilletArc.CenterX, result.FilletArc.CenterY, result.FilletArc.Radius, result.FilletArc.StartAngle, result.FilletArc.EndAngle));
            }
            else
            {
                Console.Out.WriteLine("    FilletArc = null");
            }
            Console.Out.WriteLine("};");
            Console.Out.WriteLine(string.Format("_filletArcsStructs.Add(test1);"));

            return items2;
        }

        /// <summary>
        /// Handles a line and an arc given in either order. Unlike the two-line path, it edits the
        /// selected line and arc objects themselves and returns them, together with any new chamfer
        /// line or fillet arc. It throws when the arc's LineIntersections finds no crossing, and
        /// radius mode adds a fillet only when distance is below the arc radius.
        /// </summary>
        static List<TemplateObject> Perform1ArcFillet(List<SelectedTemplateObject> items, double distance, FilletMode mode)
        {
            var items2 = new List<TemplateObject>();
            // These casts throw if the pick that is not the arc is not a line.
            var line = items[0].SelectedObject is TemplateLine ? (TemplateLine)items[0].SelectedObject : (TemplateLine)items[1].SelectedObject;
            var arc = items[0].SelectedObject is TemplateArc ? (TemplateArc)items[0].SelectedObject : (TemplateArc)items[1].SelectedObject;
            // Angles captured before any change; near the end of the inside radius case they are
            // used to bring an edited arc back into the range it had on entry.
            var startAngle = arc.StartAngle;
            var endAngle = arc.EndAngle;

            var lineSTO = items[0].SelectedObject is TemplateLine ? items[0] : items[1];
            var arcSTO = items[0].SelectedObject is TemplateArc ? items[0] : items[1];

            var intersections = arc.LineIntersections(line);
            if (intersections.Count == 0)
            {
                throw new Exception("Selected arc and circle do not intersect, so can't be filleted.");
            }

            // ClosestPoint of each selection gives the picked end, and the other end becomes the
            // default end to keep. The picked end counts as Point1 (or StartPoint) only at
            // distance exactly 0; otherwise Point1 (or StartPoint) is the end kept.
            var lineTemplatePoint = lineSTO.ClosestPoint();
            TemplatePoint lineOtherTemplatePoint;
            if (TemplatePoint.DistanceBetween(lineTemplatePoint, line.Point1) == 0) lineOtherTemplatePoint = line.Point2;
            else lineOtherTemplatePoint = line.Point1;

            var arcTemplatePoint = arcSTO.ClosestPoint();
            TemplatePoint arcOtherTemplatePoint;
            if (TemplatePoint.DistanceBetween(arcTemplatePoint, arc.StartPoint) == 0) arcOtherTemplatePoint = arc.EndPoint;
            else arcOtherTemplatePoint = arc.StartPoint;

            TemplatePoint goodTemplatePoint;
            // With two intersections, the corner is the one with the smaller sum of distances to
            // the two picked ends. Example: intersection A lies 2 from the arc end and 3 from the
            // line end (sum 5), and B lies 4 and 6 away (sum 10), so A is chosen.
            if (intersections.Count == 1)
            {
                goodTemplatePoint = intersections[0];
            }
            else
            {
                var intersection1Dist = TemplatePoint.DistanceBetween(intersections[0], arcTemplatePoint);
                var intersection2Dist = TemplatePoint.DistanceBetween(intersections[1], arcTemplatePoint);
                var intersection1Dist2 = TemplatePoint.DistanceBetween(intersections[0], lineTemplatePoint);
                var intersection2Dist2 = TemplatePoint.DistanceBetween(intersections[1], lineTemplatePoint);
                if (intersection1Dist + intersection1Dist2 < intersection2Dist + intersection2Dist2)
                {
                    goodTemplatePoint = intersections[0];
                }
                else
                {
                    goodTemplatePoint = intersections[1];
                }
            }              

           

            // If the corner lies on the segment, the pick point is projected onto Point1-to-corner
            // and Point2-to-corner, and the half holding the projection decides which end to keep.
            // If both halves hold it, Point2 wins because it is checked last; if neither does, the
            // default from ClosestPoint stands. If the corner lies beyond the segment, the end
            // farther from it is kept.
            if (line.ContainsPoint(goodTemplatePoint))
            {
                var line1 = new TemplateLine(new TemplatePoint(line.Point1.X, line.Point1.Y), new TemplatePoint(goodTemplatePoint.X, goodTemplatePoint.Y));
                var line2 = new TemplateLine(new TemplatePoint(line.Point2.X, line.Point2.Y), new TemplatePoint(goodTemplatePoint.X, goodTemplatePoint.Y));
                var touchPoint1 = new TemplatePoint(lineSTO.X, lineSTO.Y);
                var line1Intersection = TemplateLine.IntersectionBetweenPointAndLineNoNull(touchPoint1, line1.Point1, line1.Point2);
                var line1Intersection2 = TemplateLine.IntersectionBetweenPointAndLineNoNull(touchPoint1, line2.Point1, line2.Point2);
                if (line1Intersection != null && line1.ContainsPoint(line1Intersection))
                {
                    lineOtherTemplatePoint = line.Point1;
                }
                if (line1Intersection2 != null && line2.ContainsPoint(line1Intersection2))
                {
                    lineOtherTemplatePoint = line.Point2;
                }
            }
            else
            {
                if (goodTemplatePoint.DistanceFrom(line.Point1) < goodTemplatePoint.DistanceFrom(line.Point2))
                {
                    lineOtherTemplatePoint = line.Point2;
                }
                else
                {
                    lineOtherTemplatePoint = line.Point1;
                }
            }

            // Same decision for the arc. The corner angle is folded once into 0..360 and the arc
            // is split there into arc1 and arc2. A pick on arc1 keeps StartPoint, a pick on arc2
            // keeps EndPoint, and a pick on neither leaves the earlier default. When the corner is
            // not on the arc, the end farther from it is kept.
            if (arc.ContainsRealPoint(goodTemplatePoint))
            {
                var goodTemplateAngle = arc.FindAngle(goodTemplatePoint);
                if (goodTemplateAngle < 0) goodTemplateAngle += 360;
                if (goodTemplateAngle > 360) goodTemplateAngle -= 360;

                TemplateArc arc1;
                TemplateArc arc2;
                // When the corner angle lies strictly inside the sweep, the pieces are
                // start..corner and corner..end; otherwise they are built as corner..start and
                // end..corner.
                if (arc.StartAngle < goodTemplateAngle && arc.EndAngle > goodTemplateAngle)
                {
                    arc1 = new TemplateArc(arc.CenterPoint.X, arc.CenterPoint.Y, arc.Radius, arc.StartAngle, goodTemplateAngle);
                    arc2 = new TemplateArc(arc.CenterPoint.X, arc.CenterPoint.Y, arc.Radius, goodTemplateAngle, arc.EndAngle);
                }
                else
                {
                    arc1 = new TemplateArc(arc.CenterPoint.X, arc.CenterPoint.Y, arc.Radius, goodTemplateAngle, arc.StartAngle);
                    arc2 = new TemplateArc(arc.CenterPoint.X, arc.CenterPoint.Y, arc.Radius, arc.EndAngle, goodTemplateAngle);
                }

                var touchPoint1 = new TemplatePoint(arcSTO.X, arcSTO.Y);

                if (arc1.ContainsPoint(touchPoint1))
                {
                    arcOtherTemplatePoint = arc.StartPoint;
                }
                else if (arc2.ContainsPoint(touchPoint1))
                {
                    arcOtherTemplatePoint = arc.EndPoint;
                }
            }
            else
            {
                if (goodTemplatePoint.DistanceFrom(arc.StartPoint) < goodTemplatePoint.DistanceFrom(arc.EndPoint))
                {
                    arcOtherTemplatePoint = arc.EndPoint;
                }
                else
                {
                    arcOtherTemplatePoint = arc.StartPoint;
                }
            }


            // SharpCorner moves the free line end and the free arc end exactly onto the corner.
            if (mode == FilletMode.SharpCorner)
            {
                var newAngle = arc.FindAngle(goodTemplatePoint);
                if (newAngle < 0) newAngle += 360;

                // The line end that is not the kept one becomes the corner point object itself.
                if (TemplatePoint.DistanceBetween(line.Point1, lineOtherTemplatePoint) == 0) line.Point2 = goodTemplatePoint;
                else line.Point1 = goodTemplatePoint;

                // When StartPoint is kept, EndAngle moves to the corner angle; otherwise
                // StartAngle does. A spread of 270 or more between the angles is treated as a
                // wrap, and EndAngle is brought into 0..360.
                if (TemplatePoint.DistanceBetween(arc.StartPoint, arcOtherTemplatePoint) == 0)
                {
                    arc.EndAngle = newAngle;
                    if (Math.Abs(arc.StartAngle - arc.EndAngle) >= 270)
                    {
                        if (arc.EndAngle > 360) arc.EndAngle -= 360;
                        if (arc.EndAngle < 0) arc.EndAngle += 360;
                    }
                }
                else
                {
                    arc.StartAngle = newAngle;
                    if (Math.Abs(arc.StartAngle - arc.EndAngle) >= 270)
                    {
                        if (arc.EndAngle > 360) arc.EndAngle -= 360;
                        if (arc.EndAngle < 0) arc.EndAngle += 360;
                    }
                }
                // This final ordering keeps EndAngle above StartAngle and the sweep at most 360.
                // Example: start 300 with the corner at 20 gives end 20, which is raised to 380
                // for an 80 degree sweep.
                if (arc.EndAngle < arc.StartAngle)
                {
                    arc.EndAngle += 360;
                }
                if (arc.EndAngle - arc.StartAngle > 360)
                {
                    arc.EndAngle -= 360;
                }
                items2.Add(line);
                items2.Add(arc);
            }
            else if (mode == FilletMode.Chamfer)
            {
                // The line is cut back by distance from the corner, the arc by that length of
                // arc, and the two new ends are joined by a straight cut.
                var cornerAngle = arc.FindAngle(goodTemplatePoint);
                // turn is the arc length distance converted to degrees on this arc: distance /
                // Radius radians, times 180/pi. Example: radius 10 and distance 5 give 0.5
                // radians, about 28.65 degrees.
                var turn = distance / arc.Radius * 180 / Math.PI;
                // lineEnd is the point distance from the corner along the line toward the kept
                // end; it replaces the free end.
                var lineEnd = new TemplateLine(goodTemplatePoint, lineOtherTemplatePoint).DistanceFromPoint(goodTemplatePoint, distance);
                if (TemplatePoint.DistanceBetween(line.Point1, lineOtherTemplatePoint) == 0) line.Point2 = lineEnd;
                else line.Point1 = lineEnd;
                // With the start kept, the end angle becomes the start plus the normalized span up
                // to turn degrees short of the corner. With the end kept, the start angle becomes
                // the end minus the normalized span back to turn degrees past the corner. Example
                // with start 0, corner 90 and turn 28.65: the span passed to Normalize is 61.35.
                bool keepStart = TemplatePoint.DistanceBetween(arc.StartPoint, arcOtherTemplatePoint) == 0;
                if (keepStart) arc.EndAngle = arc.StartAngle + TemplateArc.Normalize(cornerAngle - turn - arc.StartAngle);
                else arc.StartAngle = arc.EndAngle - TemplateArc.Normalize(arc.EndAngle - cornerAngle - turn);
                // arcEnd is read after the angle change, so it is the moved end; the chamfer line
                // joins it to lineEnd in the current color.
                var arcEnd = keepStart ? arc.EndPoint : arc.StartPoint;
                var chamfer = new TemplateLine(new TemplatePoint(lineEnd.X, lineEnd.Y), new TemplatePoint(arcEnd.X, arcEnd.Y));
                chamfer.Color = PresenterContext.UserSettings.CurrentColor;
                // Chamfer result order: line, arc, chamfer line.
                items2.Add(line);
                items2.Add(arc);
                items2.Add(chamfer);
            }
            else if (mode == FilletMode.Radius)
            {
                // arcOrig is a copy of the arc trimmed at the corner by moving whichever of its
                // start or end angle is numerically nearer the corner angle; it serves only as the
                // reference sweep for the checks below. Example: start 10, end 200 and corner 30
                // give gaps of 20 and 170, so the start moves and the copy spans 30..200.
                var arcOrig = new TemplateArc(arc.CenterX, arc.CenterY, arc.Radius, arc.StartAngle, arc.EndAngle);
                var goodTemplateAngle = arc.FindAngle(goodTemplatePoint);
                if (goodTemplateAngle < 0) goodTemplateAngle += 360;
                var startA = Math.Abs(arcOrig.StartAngle - goodTemplateAngle);
                var endA = Math.Abs(arcOrig.EndAngle - goodTemplateAngle);
                if (startA < endA) arcOrig.StartAngle = goodTemplateAngle;
                else arcOrig.EndAngle = goodTemplateAngle;
                // If either angle is negative, both are shifted by 360 so the sweep is unchanged.
                if (arcOrig.EndAngle < 0 || arcOrig.StartAngle < 0)
                {
                    arcOrig.StartAngle += 360;
                    arcOrig.EndAngle += 360;
                }
                arcOrig.ResetPoints();

                // The line goes through RotateUserAction.RotateLine, the current view rotation is
                // saved in oldRotation, and the rotation is then removed through ZoomSettings.
                // oldRotation is later passed to GetRealAngle as the angle to subtract, so it must
                // be read before RemoveRotation.
                RotateUserAction.RotateLine(line);
                double oldRotation = ZoomSettings.DegreeRotation;
                ZoomSettings.RemoveRotation();
                // cosOfLinebetweenTemplateObjects holds the angle in degrees from AngleBetween,
                // measured between corner-to-kept-line-end and corner-to-arc-center. Below 90, the
                // fillet circle is placed inside the arc's circle (centers R - r apart); between
                // 90 and 180, it is placed outside (centers R + r apart). Both cases also need
                // distance below the radius.
                var lineFromCornerToBase = new TemplateLine(goodTemplatePoint, lineOtherTemplatePoint);
                var lineFromCornerToArc = new TemplateLine(goodTemplatePoint, arc.CenterPoint);
                var cosOfLinebetweenTemplateObjects = TemplateLine.AngleBetween(lineFromCornerToBase, lineFromCornerToArc);
                if (cosOfLinebetweenTemplateObjects < 90 && distance < arc.Radius)
                {
                    // lineIntersection is the foot of the perpendicular from the arc center to the
                    // line, so tanToBase.Length is the center-to-line distance d.
                    var lineIntersection = TemplateLine.IntersectionBetweenPointAndLineNoNull(arc.CenterPoint, line.Point1, line.Point2);
                    var tanToBase = new TemplateLine(lineIntersection, arc.CenterPoint);
                    var tanToCorner = new TemplateLine(lineIntersection, goodTemplatePoint);
                    // A fillet of radius r inside the arc has its center R - r from the arc center
                    // and d - r from it along the line's normal. It therefore touches the line
                    // sqrt((R-r)^2 - (d-r)^2) from the foot, and acos((d-r)/(R-r)) is its angle
                    // off that normal. Example: R 10, r 2 and d 6 give about 6.93 along the line
                    // and 60 degrees.
                    var hypToCenter = tanToBase.Length - distance;
                    var lengthOfSideB = arc.Radius - distance;
                    var possibleAngle = Math.Acos(hypToCenter / (arc.Radius - distance)) * 180 / Math.PI;
                    var distFromIntersection = Math.Sqrt((lengthOfSideB * lengthOfSideB) - ((tanToBase.Length - distance) * (tanToBase.Length - distance)));

                    // The line tangent point lies that far from the foot toward the corner.
                    // GetRealAngle then picks the absolute arc angle whose candidate center lies r
                    // from that point.
                    var intersection = tanToCorner.DistanceFromPoint(tanToCorner.Point1, distFromIntersection);
                    double goodAngleX = GetRealAngle(arc, intersection, possibleAngle, distance, lengthOfSideB, oldRotation);

                    // goodCornerPoint is where the fillet meets the arc, and goodArcTangentPoint,
                    // R - r out from the arc center on the same ray, is the fillet center.
                    var goodCornerPoint = arc.CreatePoint(goodAngleX);

                    var goodArcTangent = new TemplateLine(arc.CenterPoint, goodCornerPoint);
                    var goodArcTangentPoint = goodArcTangent.DistanceFromPoint(goodArcTangent.Point1, lengthOfSideB);


                    // The free line end moves to the line tangent point.
                    if (TemplatePoint.DistanceBetween(line.Point1, lineOtherTemplatePoint) == 0) line.Point2 = intersection;
                    else line.Point1 = intersection;

                    // The free arc end moves to the arc tangent point. If the new angle is more
                    // than 360 from the current angle, 360 is added, and when start and end end up
                    // 270 or more apart, the moved angle is folded into 0..360.
                    var angle = arc.FindAngle(goodCornerPoint);
                    if (arc.StartPoint == arcOtherTemplatePoint)
                    {
                        arc.EndPoint = goodCornerPoint;
                        if (Math.Abs(arc.EndAngle - angle) > 360)
                        {
                            angle += 360;
                        }
                        arc.EndAngle = angle;
                        if (Math.Abs(arc.StartAngle - arc.EndAngle) >= 270)
                        {
                            if (arc.EndAngle > 360) arc.EndAngle -= 360;
                            if (arc.EndAngle < 0) arc.EndAngle += 360;
                        }
                    }
                    else
                    {
                        arc.StartPoint = goodCornerPoint;
                        if (Math.Abs(arc.StartAngle - angle) > 360)
                        {
                            angle += 360;
                        }
                        arc.StartAngle = angle;
                        if (Math.Abs(arc.StartAngle - arc.EndAngle) >= 270)
                        {
                            if (arc.StartAngle > 360) arc.StartAngle -= 360;
                            if (arc.StartAngle < 0) arc.StartAngle += 360;
                        }
                    }

                    // If start and end are still 270 or more apart, the angles are brought back to
                    // the range the arc had on entry. 360 is removed only where the saved angle
                    // was below 360, negative angles get 360 added, and EndAngle gets 360 back if
                    // the saved end was above 360.
                    if (Math.Abs(arc.StartAngle - arc.EndAngle) >= 270)
                    {
                        if (arc.StartAngle > 360 && startAngle < 360) arc.StartAngle -= 360;
                        if (arc.EndAngle > 360 && endAngle < 360) arc.EndAngle -= 360;
                        if (arc.StartAngle < 0) arc.StartAngle += 360;
                        if (arc.EndAngle < 0) arc.EndAngle += 360;
                        if (arc.EndAngle < 360 && endAngle > 360) arc.EndAngle += 360;
                    }





                    // First fillet arc: centered on the fillet center, running between the two
                    // tangent points, in the current color.
                    var arc2 = GetNewArc(distance, goodArcTangentPoint.X, goodArcTangentPoint.Y, intersection, goodCornerPoint);
                    arc2.Color = PresenterContext.UserSettings.CurrentColor;


                    // changeInArcAngle is the sweep of arcOrig, which was trimmed only to the
                    // corner, and changeInArcAngleFilleted is the sweep after the fillet trim.
                    // These two values and the line angle decide whether to rebuild with the
                    // second solution below.
                    var changeInArcAngle = Math.Abs(arcOrig.EndAngle - arcOrig.StartAngle);
                    var changeInArcAngleFilleted = Math.Abs(arc.EndAngle - arc.StartAngle);


                    // A rounded reference sweep over 270 with an angle over 45 sets
                    // goodBecauseSmallIntersectionAngle. The same sweep with an angle under 45
                    // clears goodBecauseSmallChangeInArcAngle. A drop in sweep between 180 and 270
                    // with an angle under 45 sets both. Example: reference sweep 300, angle 30,
                    // filleted sweep 80: the drop is 220, so both flags end true.
                    bool goodBecauseSmallIntersectionAngle = false;
                    if (Math.Round(changeInArcAngle, 0) > 270 && cosOfLinebetweenTemplateObjects > 45)
                    {
                        goodBecauseSmallIntersectionAngle = true;
                    }

                    bool goodBecauseSmallChangeInArcAngle = true;
                    if (Math.Round(changeInArcAngle, 0) > 270 && cosOfLinebetweenTemplateObjects < 45)
                    {
                        goodBecauseSmallChangeInArcAngle = false;
                    }
                    if (changeInArcAngle - changeInArcAngleFilleted > 180 && changeInArcAngle - changeInArcAngleFilleted < 270 && cosOfLinebetweenTemplateObjects < 45)
                    {
                        goodBecauseSmallChangeInArcAngle = true;
                        goodBecauseSmallIntersectionAngle = true;
                    }

                    // The rebuild runs when goodBecauseSmallChangeInArcAngle holds and, in
                    // addition, the intersection flag is set, or the corner still lies on the
                    // trimmed arc, or the trim made the arc longer than the reference.
                    if (goodBecauseSmallChangeInArcAngle)
                    {
                        if (goodBecauseSmallIntersectionAngle || arc.ContainsRealPoint(goodTemplatePoint) || changeInArcAngle < changeInArcAngleFilleted)
                        {
                            // Second solution: the fillet center is taken d + r along the line's
                            // normal, so the along-line offset is sqrt(abs((R-r)^2 - (d+r)^2)).
                            // lengthToSideCo, the hypotenuse of that offset and d + r, is passed
                            // on as the center distance. Example: R 10, r 2 and d 3 give an offset
                            // of sqrt(abs(64 - 25)), about 6.24, and lengthToSideCo of sqrt(39 +
                            // 25) = 8.
                            var hypToCenter2 = lengthOfSideB;
                            var lengthOfSideA = tanToBase.Length + distance;
                            var possibleAngle2 = Math.Sqrt(Math.Abs((hypToCenter2 * hypToCenter2) - ((lengthOfSideA) * (lengthOfSideA))));
                            var possibleAngle3 = tanToBase.Length + distance;
                            var tanToCorner2 = new TemplateLine(lineIntersection, goodTemplatePoint);
                            var lengthToSideCo = Math.Sqrt((possibleAngle2 * possibleAngle2) + (possibleAngle3 * possibleAngle3));
                            var intersection2 = tanToCorner2.DistanceFromPoint(tanToCorner2.Point1, possibleAngle2);

                            // possibleAngle4 is atan((d + r) / offset) in degrees, about 38.7 in
                            // that example, before GetRealAngle turns it into an arc angle.
                            var possibleAngle4 = Math.Atan((tanToBase.Length + distance) / possibleAngle2) * 180 / Math.PI;



                            possibleAngle4 = GetRealAngle(arc, intersection2, possibleAngle4, distance, lengthToSideCo, oldRotation);

                            // The arc end, line end and fillet arc are replaced with this
                            // solution, using the same angle handling as before. EndAngle is
                            // raised by 360 when it falls below StartAngle, and after a spread of
                            // 270 or more both angles are folded into 0..360.
                            var goodCornerPoint2 = arc.CreatePoint(possibleAngle4);
                            var goodArcTangent2 = new TemplateLine(arc.CenterPoint, goodCornerPoint2);
                            var goodArcTangentPoint2 = goodArcTangent2.DistanceFromPoint(goodArcTangent2.Point1, lengthToSideCo);
                            if (arc.StartPoint == arcOtherTemplatePoint)
                            {
                                if (Math.Abs(arc.EndAngle - possibleAngle4) > 360)
                                {
                                    possibleAngle4 += 360;
                                }
                                arc.EndPoint = goodCornerPoint2;
                                arc.EndAngle = possibleAngle4;
                            }
                            else
                            {
                                if (Math.Abs(arc.StartAngle - possibleAngle4) > 360)
                                {
                                    possibleAngle4 += 360;
                                }
                                arc.StartPoint = goodCornerPoint2;
                                arc.StartAngle = possibleAngle4;
                            }
                            if (arc.StartAngle > arc.EndAngle)
                            {
                                arc.EndAngle += 360;
                            }
                            if (Math.Abs(arc.StartAngle - arc.EndAngle) >= 270)
                            {
                                if (arc.StartAngle > 360) arc.StartAngle -= 360;
                                if (arc.EndAngle > 360) arc.EndAngle -= 360;
                                if (arc.StartAngle < 0) arc.StartAngle += 360;
                                if (arc.EndAngle < 0) arc.EndAngle += 360;
                            }
                            if (line.Point1 == lineOtherTemplatePoint) line.Point2 = intersection2;
                            else line.Point1 = intersection2;
                            arc2 = GetNewArc(distance, goodArcTangentPoint2.X, goodArcTangentPoint2.Y, intersection2, goodCornerPoint2);
                            arc2.Color = PresenterContext.UserSettings.CurrentColor;
                        }
                    }

                    // ArcFixerUtility.Fix and ResetPoints run on the arc whichever solution was
                    // kept; the result order here is arc, line, fillet arc.
                    ArcFixerUtility.Fix(arc);
                    arc.ResetPoints();
                    arc2.ResetPoints();

                    items2.Add(arc);
                    items2.Add(line);
                    items2.Add(arc2);
                }
                else if (cosOfLinebetweenTemplateObjects > 90 && cosOfLinebetweenTemplateObjects < 180 && distance < arc.Radius)
                {
                    // Outside case: the fillet center lies R + r from the arc center. distance2 is
                    // the center-to-line distance d, and defAngle2 = sqrt((R+r)^2 - (d+r)^2) is
                    // the along-line offset of the tangent point from the foot. Example: R 10, r 2
                    // and d 4 give sqrt(144 - 36), about 10.39.
                    var distance2 = TemplateLine.DistanceFromLine(arc.CenterPoint, line.Point1, line.Point2);
                    var length2 = arc.Radius + distance;
                    var defAngle2 = Math.Sqrt(Math.Pow(length2, 2) - Math.Pow((distance2 + distance), 2));
                    // The line is extended from its kept end past its own length by R, so the foot
                    // of the perpendicular from the arc center lies on it; tangentpoint is
                    // defAngle2 from that foot toward the kept end.
                    var newline3 = new TemplateLine(lineOtherTemplatePoint, line.DistanceFromPoint(lineOtherTemplatePoint, line.Length + arc.Radius));
                    var tangent3 = TemplateLine.IntersectionBetweenPointAndLineNoNull(arc.CenterPoint, newline3.Point1, newline3.Point2);
                    newline3 = new TemplateLine(tangent3, lineOtherTemplatePoint);
                    var tangentpoint = newline3.DistanceFromPoint(newline3.Point1, defAngle2);

                    // asin(offset / (R + r)) in degrees, 60 in the example, is turned into an arc
                    // angle by GetRealAngle, with R + r as the center distance. The arc tangent
                    // point is the arc point at the result, and the fillet center lies R + r out
                    // along the ray through it.
                    var angleAvg2 = Math.Asin((defAngle2) / length2) * 180 / Math.PI;
                    angleAvg2 = GetRealAngle(arc, tangentpoint, angleAvg2, distance, arc.Radius + distance, oldRotation);
                    TemplatePoint tangent2;
                    var tangent4 = arc.CreatePoint(angleAvg2);
                    var tangent5 = arc.CreatePoint(angleAvg2);
                    if (arcTemplatePoint.DistanceFrom(tangent4) < arcTemplatePoint.DistanceFrom(tangent5))
                    {
                        tangent2 = tangent4;
                    }
                    else
                    {
                        tangent2 = tangent5;
                    }
                    var newline2 = new TemplateLine(arc.CenterPoint, tangent2);
                    TemplatePoint secondArcCenter;

                    secondArcCenter = newline2.DistanceFromPoint(newline2.Point1, arc.Radius + distance);



                    var arc2 = GetNewArc(distance, secondArcCenter.X, secondArcCenter.Y, tangentpoint, tangent2);
                    arc2.Color = PresenterContext.UserSettings.CurrentColor;


                    // The free line end and the free arc end move to the two tangent points. The
                    // arc angle is first made non-negative and raised by 360 when it is more than
                    // 360 from the current angle; EndAngle is then raised by 360 if it falls below
                    // StartAngle.
                    if (line.Point1.DistanceFrom(lineOtherTemplatePoint) == 0)
                    {
                        line.Point2 = tangentpoint;
                    }
                    else
                    {
                        line.Point1 = tangentpoint;
                    }

                    var angle = arc.FindAngle(tangent2);
                    if (angle < 0)
                    {
                        angle += 360;
                    }
                    if (arc.StartPoint == arcOtherTemplatePoint)
                    {
                        if (Math.Abs(arc.EndAngle - angle) > 360)
                        {
                            angle += 360;
                        }
                        arc.EndPoint = tangent2;
                        arc.EndAngle = angle;
                    }
                    else
                    {
                        if (Math.Abs(arc.StartAngle - angle) > 360)
                        {
                            angle += 360;
                        }
                        arc.StartPoint = tangent2;
                        arc.StartAngle = angle;
                    }
                    if (arc.StartAngle > arc.EndAngle)
                    {
                        arc.EndAngle += 360;
                    }
                    // Same rebuild rules as the inside case, except that the first setting of the
                    // intersection-angle flag also needs the angle below 90 or above 140; within
                    // this branch that means above 140.
                    arcOrig.ResetPoints();
                    var changeInArcAngle = Math.Abs(arcOrig.EndAngle - arcOrig.StartAngle);
                    var changeInArcAngleFilleted = Math.Abs(arc.EndAngle - arc.StartAngle);


                    bool goodBecauseSmallIntersectionAngle = false;
                    if (Math.Round(changeInArcAngle, 0) > 270 && cosOfLinebetweenTemplateObjects > 45 && (cosOfLinebetweenTemplateObjects < 90 || cosOfLinebetweenTemplateObjects > 140))
                    {
                        goodBecauseSmallIntersectionAngle = true;
                    }

                    bool goodBecauseSmallChangeInArcAngle = true;
                    if (Math.Round(changeInArcAngle, 0) > 270 && cosOfLinebetweenTemplateObjects < 45)
                    {
                        goodBecauseSmallChangeInArcAngle = false;
                    }
                    if (changeInArcAngle - changeInArcAngleFilleted > 180 && changeInArcAngle - changeInArcAngleFilleted < 270 && cosOfLinebetweenTemplateObjects < 45)
                    {
                        goodBecauseSmallChangeInArcAngle = true;
                        goodBecauseSmallIntersectionAngle = true;
                    }

                    if (goodBecauseSmallChangeInArcAngle)
                    {
                        if (goodBecauseSmallIntersectionAngle || arc.ContainsRealPoint(goodTemplatePoint) || changeInArcAngle < changeInArcAngleFilleted)
                        {
                            // The rebuild uses d - r, which puts the fillet center on the
                            // arc-center side of the line: the offset is sqrt((R+r)^2 - (d-r)^2)
                            // and the angle is acos((d-r)/(R+r)). Example: R 10, r 2 and d 4 give
                            // an offset of sqrt(144 - 4), about 11.83, and an angle of acos(2/12),
                            // about 80.4 degrees.
                            distance2 = TemplateLine.DistanceFromLine(arc.CenterPoint, line.Point1, line.Point2);
                            length2 = arc.Radius + distance;
                            defAngle2 = Math.Sqrt(Math.Pow(length2, 2) - Math.Pow((distance2 - distance), 2));

                            newline3 = new TemplateLine(lineOtherTemplatePoint, line.DistanceFromPoint(lineOtherTemplatePoint, line.Length + arc.Radius));
                            tangent3 = TemplateLine.IntersectionBetweenPointAndLineNoNull(arc.CenterPoint, newline3.Point1, newline3.Point2);
                            newline3 = new TemplateLine(tangent3, lineOtherTemplatePoint);
                            tangentpoint = newline3.DistanceFromPoint(newline3.Point1, defAngle2);
                            angleAvg2 = Math.Acos((distance2 - distance) / length2) * 180 / Math.PI;
                            angleAvg2 = GetRealAngle(arc, tangentpoint, angleAvg2, distance, arc.Radius + distance, oldRotation);
                            // Two arc points, one at the returned angle and one opposite it, are
                            // compared, and the one nearer the picked arc end becomes the tangent
                            // point.
                            tangent4 = arc.CreatePoint(angleAvg2 + 180);
                            tangent5 = arc.CreatePoint(angleAvg2);
                            if (arcTemplatePoint.DistanceFrom(tangent4) < arcTemplatePoint.DistanceFrom(tangent5))
                            {
                                tangent2 = tangent4;
                            }
                            else
                            {
                                tangent2 = tangent5;
                            }
                            newline2 = new TemplateLine(arc.CenterPoint, tangent2);
                            secondArcCenter = newline2.DistanceFromPoint(newline2.Point1, arc.Radius + distance);



                            arc2 = GetNewArc(distance, secondArcCenter.X, secondArcCenter.Y, tangentpoint, tangent2);
                            arc2.Color = PresenterContext.UserSettings.CurrentColor;

                            if (line.Point1.DistanceFrom(lineOtherTemplatePoint) == 0)
                            {
                                line.Point2 = tangentpoint;
                            }
                            else
                            {
                                line.Point1 = tangentpoint;
                            }


                            angle = arc.FindAngle(tangent2);
                            if (angle < 0)
                            {
                                angle += 360;
                            }
                            if (arc.StartPoint == arcOtherTemplatePoint)
                            {
                                if (Math.Abs(arc.EndAngle - angle) > 360)
                                {
                                    angle += 360;
                                }
                                arc.EndPoint = tangent2;
                                arc.EndAngle = angle;
                            }
                            else
                            {
                                if (Math.Abs(arc.StartAngle - angle) > 360)
                                {
                                    angle += 360;
                                }
                                arc.StartPoint = tangent2;
                                arc.StartAngle = angle;
                            }
                            if (arc.StartAngle > arc.EndAngle)
                            {
                                arc.EndAngle += 360;
                            }
                        }
                    }
                    // Outside-case result order: arc, line, fillet arc.
                    ArcFixerUtility.Fix(arc);
                    arc.ResetPoints();
                    arc2.ResetPoints();
                    items2.Add(arc);
                    items2.Add(line);
                    items2.Add(arc2);
                }
                else
                {
                    // When neither case applies, for example when distance is not below the
                    // radius, the arc and line come back without a fillet, although the line has
                    // already been through RotateLine.
                    items2.Add(arc);
                    items2.Add(line);
                }
            }

            return items2;
        }

        /// <summary>
        /// Tries thirteen candidate angles built from circleAngle by reflections and quarter-turn
        /// offsets, each minus adjustAngle (the removed view rotation), and returns the first one
        /// goodAngle accepts, or 0 if none is accepted. Example: circleAngle 60 with adjustAngle 0
        /// tries 60, 240, 30, 150, 210 and so on, in the order written. Callers get the raw sum,
        /// which is not folded into 0..360.
        /// </summary>
        static private double GetRealAngle(TemplateArc arc, TemplatePoint lineTangent, double circleAngle, double newRadius, double distanceFromArcCenter, double adjustAngle)
        {
            if (goodAngle(arc, circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return circleAngle - adjustAngle;
            else if (goodAngle(arc, circleAngle + 180 - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return circleAngle + 180 - adjustAngle;
            else if (goodAngle(arc, 90 - circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 90 - circleAngle - adjustAngle;
            else if (goodAngle(arc, 90 + circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 90 + circleAngle - adjustAngle;
            else if (goodAngle(arc, 90 - circleAngle + 180 - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 90 - circleAngle + 180 - adjustAngle;
            else if (goodAngle(arc, 180 - circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 180 - circleAngle - adjustAngle;
            else if (goodAngle(arc, 180 + circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 180 + circleAngle - adjustAngle;
            else if (goodAngle(arc, 180 - circleAngle + 180 - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 180 - circleAngle + 180 - adjustAngle;
            else if (goodAngle(arc, 270 - circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 270 - circleAngle - adjustAngle;
            else if (goodAngle(arc, 270 + circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 270 + circleAngle - adjustAngle;
            else if (goodAngle(arc, 270 - circleAngle + 180 - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 270 - circleAngle + 180 - adjustAngle;
            else if (goodAngle(arc, 360 - circleAngle - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 360 - circleAngle - adjustAngle;
            else if (goodAngle(arc, 360 - circleAngle + 180 - adjustAngle, distanceFromArcCenter, lineTangent, newRadius)) return 360 - circleAngle + 180 - adjustAngle;
            else return 0;
        }

        /// <summary>
        /// Accepts an angle when the point distanceFromArcCenter out from the arc center in that
        /// direction lies within 0.01 of newRadius from lineTangent, that is, when a fillet center
        /// there would be r from the line tangent point. A negative angle gets 360 added once
        /// before use.
        /// </summary>
        static private bool goodAngle(TemplateArc arc, double circleAngle, double distanceFromArcCenter, TemplatePoint lineTangent, double newRadius)
        {
            if (circleAngle < 0) circleAngle += 360;
            var possibleGoodCirclePoint = arc.CreatePoint(circleAngle);
            var possibleGoodLine = new TemplateLine(arc.CenterPoint, possibleGoodCirclePoint);
            var pgPoint = possibleGoodLine.DistanceFromPoint(possibleGoodLine.Point1, distanceFromArcCenter);
            var differenceInRadius = Math.Abs(pgPoint.DistanceFrom(lineTangent) - newRadius);
            return differenceInRadius < .01;
        }

        /// <summary>
        /// Builds an arc from point2 to point1 and keeps it when the sweep is between 0 and 180;
        /// otherwise it tries point1 to point2. If that also fails, the angles of the
        /// point2-to-point1 arc are moved into 0..360 and ordered start below end, which can leave
        /// a sweep above 180.
        /// </summary>
        static TemplateArc GetNewArc(double radius, double centerX, double centerY, TemplatePoint point1, TemplatePoint point2)
        {
            var arc2 = new TemplateArc(centerX, centerY, radius, point2, point1);
            if ((arc2.EndAngle - arc2.StartAngle > 180) || (arc2.EndAngle - arc2.StartAngle < 0))
            {
                arc2 = new TemplateArc(centerX, centerY, radius, point1, point2);
                if ((arc2.EndAngle - arc2.StartAngle > 180) || (arc2.EndAngle - arc2.StartAngle < 0))
                {
                    arc2 = new TemplateArc(centerX, centerY, radius, point2, point1);
                    var newStart = arc2.StartAngle < 0 ? arc2.StartAngle + 360 : arc2.StartAngle;
                    var newEnd = arc2.EndAngle < 0 ? arc2.EndAngle + 360 : arc2.EndAngle;
                    if (newStart < newEnd)
                    {
                        arc2 = new TemplateArc(centerX, centerY, radius, newStart, newEnd);
                    }
                    else
                    {
                        arc2 = new TemplateArc(centerX, centerY, radius, newEnd, newStart);
                    }
                }
            }
            return arc2;
        }

        /// <summary>
        /// Uses == to find the kept endpoint; callers pass the same point object the line holds. If
        /// neither end matches, the line is left unchanged.
        /// </summary>
        static private void setThisPoint(TemplateLine line1, TemplatePoint goodPoint, TemplatePoint changedPoint)
        {
            if (line1.Point1 == goodPoint) line1.Point2 = changedPoint;
            else if (line1.Point2 == goodPoint) line1.Point1 = changedPoint;
        }
    }
}
