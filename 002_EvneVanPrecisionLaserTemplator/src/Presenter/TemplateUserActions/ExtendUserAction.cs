/*
 * Makes one selected template shape reach another: once two objects are selected, the second is
 * lengthened or shortened so one of its ends lands where it meets the first. ExtendObjects handles
 * three pairings: a line meeting a line, an arc meeting a line, and a line meeting a circle or
 * arc. Any other pairing leaves both unchanged. PerformAction passes the two selections in order
 * and then clears them, while ActionComplete keeps returning false so the action stays available
 * for further pairs. TemplateText and TemplatePoint are put in IgnoreTypes.
 */
using System;
using System.Collections.Generic;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
	class ExtendUserAction: TemplateUserAction
	{
		public ExtendUserAction(List<SelectedTemplateObject> selectedObjects, Template template, Interface.ITemplate view)
			: base(selectedObjects, template, view, Enumerations.ActionMode.Extend)
		{
			IgnoreTypes = new List<Type>();
			IgnoreTypes.Add(typeof(TemplateText));
			IgnoreTypes.Add(typeof(TemplatePoint));
		}

		public override bool ShouldPeformAction()
		{
			// Acts only on exactly two selections: the first is the target and the second is the
			// object that gets changed.
			return (_selectedObjects.Count == 2);
		}

		public override void PerformAction()
		{
			ExtendObjects(_selectedObjects[0], _selectedObjects[1]);
			// Clearing the list lets the user pick a new pair without leaving the action.
			_selectedObjects.Clear();
		}

		public static void ExtendObjects(Entity.SelectedTemplateObject extendToObject, Entity.SelectedTemplateObject objectToExtend)
		{
			if (extendToObject.SelectedObject is TemplateLine && objectToExtend.SelectedObject is TemplateLine)
			{
				TemplateLine extendLine1 = (TemplateLine)objectToExtend.SelectedObject;
				TemplateLine extendLine2 = (TemplateLine)extendToObject.SelectedObject;
				TemplatePoint intersectionPoint = null;
				// The line end nearer the meeting point moves onto it. For example, a line from
				// (0,0) to (5,0) meeting the target at (8,0) gives distances 8 and 3, so Point2
				// moves.
				if (TemplateLine.Intersect(extendLine1, extendLine2, out intersectionPoint))
				{
					double Dist1 = TemplatePoint.DistanceBetween(intersectionPoint, extendLine1.Point1);
					double Dist2 = TemplatePoint.DistanceBetween(intersectionPoint, extendLine1.Point2);
					if (Dist1 < Dist2)
					{
						extendLine1.Point1 = intersectionPoint;
					}
					else
					{
						extendLine1.Point2 = intersectionPoint;
					}
				}
			}
			else if (	extendToObject.SelectedObject is TemplateLine && objectToExtend.SelectedObject is TemplateArc)
			{
				// newArc refers to the same object as arc, so every edit below changes the
				// selected arc itself.
				TemplateCircle arc = (TemplateCircle)objectToExtend.SelectedObject;
				TemplateLine line = (TemplateLine)extendToObject.SelectedObject;
				TemplateArc newArc = (TemplateArc)arc;

				List<TemplatePoint> intersections = arc.LineIntersections(line);
				// Nothing changes if the line misses the circle, or if either line end lies within
				// .005 of an arc end, since the two already meet.
				if (intersections.Count == 0)
				{
					return;
				}
				else if (line.Point1.DistanceFrom(newArc.StartPoint) < .005)
				{
					return;
				}
				else if (line.Point2.DistanceFrom(newArc.StartPoint) < .005)
				{
					return;
				}
				else if (line.Point1.DistanceFrom(newArc.EndPoint) < .005)
				{
					return;
				}
				else if (line.Point2.DistanceFrom(newArc.EndPoint) < .005)
				{
					return;
				}
				TemplatePoint intersection = null;
				if (intersections.Count == 1)
				{
					intersection = intersections[0];
				}
				else if (intersections.Count > 1)
				{
					// With two crossings, each becomes an angle in 0 to 360. Each is scored by its
					// angular gap to the nearer arc end, and the smaller gap wins.
					double intAngle1 = arc.FindAngle(intersections[0]);
					if (intAngle1 < 0)
						intAngle1 = intAngle1 + 360;
					double intAngle2 = arc.FindAngle(intersections[1]);
					if (intAngle2 < 0)
						intAngle2 = intAngle2 + 360;
					// Angles are in degrees; a gap over 180 is taken the other way round the
					// circle, so 350 against 10 gives 20.
					double den11 = Math.Abs(newArc.StartAngle - intAngle1) % 360;
					if (den11 > 180)
						den11 = 360 - den11;
					double den21 = Math.Abs(newArc.EndAngle - intAngle1) % 360;
					if (den21 > 180)
						den21 = 360 - den21;
					double dif1 = den11 < den21 ? den11 : den21;
					double den12 = Math.Abs(newArc.StartAngle - intAngle2) % 360;
					if (den12 > 180)
						den12 = 360 - den12;
					double den22 = Math.Abs(newArc.EndAngle - intAngle2) % 360;
					if (den22 > 180)
						den22 = 360 - den22;
					double dif2 = den12 < den22 ? den12 : den22;
					if (dif1 < dif2)
					{
						intersection = intersections[0];
					}
					else
					{
						intersection = intersections[1];
					}
					// A crossing that lies on the line itself beats one that does not, overriding
					// the angle choice when only one of the two is on the line.
					if (line.ContainsPoint(intersections[1]) && (!line.ContainsPoint(intersections[0])))
					{
						intersection = intersections[1];
					}
					else if ((!line.ContainsPoint(intersections[1])) && line.ContainsPoint(intersections[0]))
					{
						intersection = intersections[0];
					}
				}
				double angle = arc.FindAngle(intersection);
				if (angle < 0)
					angle += 360;
				// The arc end nearer in angle to the crossing moves onto it. For example, with
				// start 30, end 120 and a crossing at 10, the gaps are 20 and 110, so StartAngle
				// becomes 10.
				double dif11 = Math.Abs(newArc.StartAngle - angle) % 360;
				if (dif11 > 180)
					dif11 = 360 - dif11;
				double dif21 = Math.Abs(newArc.EndAngle - angle) % 360;
				if (dif21 > 180)
					dif21 = 360 - dif21;
				if (dif11 < dif21)
				{
					newArc.StartAngle = angle;
				}
				else
				{
					newArc.EndAngle = angle;
				}
				// Shifting both angles by 360 keeps the span between them while lifting a negative
				// angle.
				if (newArc.EndAngle < 0 || newArc.StartAngle < 0)
				{
					newArc.StartAngle += 360;
					newArc.EndAngle += 360;
				}
				newArc.ResetPoints();
			}
			else if (extendToObject.SelectedObject is TemplateCircle && objectToExtend.SelectedObject is TemplateLine)
			{
				TemplateCircle extendToCircle = (TemplateCircle)extendToObject.SelectedObject;
				TemplateLine extendLine = (TemplateLine) objectToExtend.SelectedObject;
				List<TemplatePoint> intersections = extendToCircle.LineIntersections(extendLine);
				if (extendToCircle is TemplateArc)
				{
					TemplateArc extendToArc = (TemplateArc)extendToCircle;
					// Only arcs get this check against an already joined end; a full circle goes
					// straight to the intersections.
					if (extendToArc.StartPoint.DistanceFrom(extendLine.Point1) < .005)
					{
						return;
					}
					else if (extendToArc.EndPoint.DistanceFrom(extendLine.Point1) < .005)
					{
						return;
					}
					else if (extendToArc.StartPoint.DistanceFrom(extendLine.Point2) < .005)
					{
						return;
					}
					else if (extendToArc.EndPoint.DistanceFrom(extendLine.Point2) < .005)
					{
						return;
					}
				}
				if (intersections.Count == 0)
				{
					return;
				}
				TemplatePoint intersection = null;
				double closestDistance = double.MaxValue;
				// Keeps the crossing nearest to either end of the line.
				foreach (TemplatePoint p in intersections)
				{
					double distance = p.DistanceFrom(extendLine.Point1);
					if (distance > p.DistanceFrom(extendLine.Point2))
					{
						distance = p.DistanceFrom(extendLine.Point2);
					}
					if (intersection == null || closestDistance > distance)
					{
						intersection = p;
						closestDistance = distance;
					}
				}
				// On an arc, if the nearest crossing is rejected by ContainsRealPoint, the first
				// crossing it accepts is used instead; if none is accepted, the nearest crossing
				// stays.
				if (extendToCircle is TemplateArc && intersections.Count > 1)
				{
					TemplateArc extendToArc = (TemplateArc)extendToCircle;
					if (!extendToArc.ContainsRealPoint(intersection))
					{
						foreach(TemplatePoint p in intersections)
						{
							if (extendToArc.ContainsRealPoint(p))
							{
								intersection = p;
								break;
							}
						}
					}
				}
				double Dist1 = TemplatePoint.DistanceBetween(intersection, extendLine.Point1);
				double Dist2 = TemplatePoint.DistanceBetween(intersection, extendLine.Point2);
				// The nearer end moves onto the crossing; on a tie, Point1 moves.
				if (Dist1 > Dist2)
				{
					extendLine.Point2 = intersection;
				}
				else
				{
					extendLine.Point1 = intersection;
				}
			}
		}

		public override bool ActionComplete()
		{
			// Never finishes by itself.
			return(false);
		}
	}
}
