using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Integrations;
using EvneVan.PrecisionLaserTemplator.Presenter;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class SeparatePolygonsToPages
    {
        public static void DoWork()
        {
            Template template = PresenterContext.MainTemplate;
            Page currentPage = template.TemplateData.CurrentPage;

            List<TemplateObject> objects = template.TemplateData.DataObjects(currentPage).ToList();
            List<Tuple<List<TemplateObject>, Polyline, int>> polylines = template.TemplateData.GetAreaUtility().GroupedEntitiesForWren(currentPage);

            List<LT55Color> hiddenLayers = new List<LT55Color>();
            foreach (LT55Color color in LT55Colors.GetCurrentInstance())
            {
                if (currentPage.Visibilities.ContainsKey(color.DrawColor))
                {
                    if (!currentPage.Visibilities[color.DrawColor].Visible)
                    {
                        //Hidden!
                        hiddenLayers.Add(color);
                    }
                }
            }

            // Loops over a copy, because groups are removed from polylines inside the loop.
            foreach (var poly in polylines.ToList())
            { //Look for any objects that are on a hidden layer, and remove the group
                foreach (var x in poly.Item1)
                {
                    // Colors are compared channel by channel. A group with any member on a hidden
                    // layer is dropped, and Remove on the list runs again harmlessly for each
                    // further hidden member.
                    if (hiddenLayers.Exists(z => z.DrawColor.A == x.Color.A && z.DrawColor.R == x.Color.R && z.DrawColor.B == x.Color.B && z.DrawColor.G == x.Color.G))
                    {
                        //This polyline group contains a hidden layer. remove it
                        polylines.Remove(poly);
                    }
                }
            }

            // This warns only once. Continue breaks out of the scan, and Cancel leaves the page
            // untouched.
            foreach (TemplateObject obj in objects.Where(x => x is TemplateLine || x is TemplateArc))
            {
                bool found = false;
                foreach (Tuple<List<TemplateObject>, Polyline, int> obj2 in polylines)
                {
                    if (obj2.Item1.Contains(obj))
                        found = true;
                }
                if (!found)
                {
                    var result = UserMessage.Display("Non-polyline objects found!", "There are objects on the page that are not part of a polyline. Are you sure you want to continue?" + Environment.NewLine + Environment.NewLine + "It is highly recommended to process this page with the CNC integration function prior to separating polylines.", MessageBoxButtons.OKCancel, MessageBoxIcons.Warning, false, true, new List<string>() { "Continue", "Cancel" }, new List<string>() { "CONTINUE", "CANCEL" });
                    if (result == DialogResult.OK)
                        break;
                    else
                        return;
                }
            }

            // Each group's third item is reset to the outer index i, so a container and every
            // shape inside it share one key. They are grouped onto one page further down, and the
            // container is written into slot i so it comes first.
            int i = 0;
            //The polylines that are parent-less cut-outs need to be fixed around
            //i.e. A donut (polyline circle) around a box (polyline rectangle) must be placed BEFORE the box on top of the wren matrix, so the system knows the cutout needs to be cut out
            List<Tuple<List<TemplateObject>, Polyline, int>> polylines2 = polylines.ToList();
            foreach (var check in polylines2)
            {
                int j = 0;
                foreach (var check2 in polylines2)
                {
                    // Equals on a Tuple compares its items, so a second group with equal contents
                    // would also be skipped here.
                    if (check.Equals(check2))
                    {
                        //check it's not itself
                        j++;
                        continue;
                    }

                    // This is true only when every object of check2 lies inside check. If check2
                    // is empty, it stays true.
                    bool checkInCheck2 = true;
                    foreach (var z in check2.Item1)
                    {
                        if (!IntegrationForm.TemplateObjectIsInPolygon(check.Item1, z))
                        {
                            checkInCheck2 = false;
                            break;
                        }
                    }
                    if (checkInCheck2)
                    {
                        //Move check before check2
                        polylines[i] = new Tuple<List<TemplateObject>, Polyline, int>(check.Item1, check.Item2, i);
                        // The inner shape takes the container's key i, not j, which is what pairs
                        // it with the container when grouping by the third item.
                        polylines[j] = new Tuple<List<TemplateObject>, Polyline, int>(check2.Item1, check2.Item2, i);
                    }
                    j++;
                }
                i++;
            }

            //Now deal with the orphans
            foreach (TemplateObject obj in objects.Where(x => (x is TemplateLine || x is TemplateArc) && !polylines.Exists(y => y.Item1.Contains(x)) && !hiddenLayers.Exists(z => z.DrawColor.A == x.Color.A && z.DrawColor.R == x.Color.R && z.DrawColor.B == x.Color.B && z.DrawColor.G == x.Color.G)))
            {
                //For each polyline on the page, check if the object is inside it
                foreach (Tuple<List<TemplateObject>, Polyline, int> poly in polylines)
                {
                    if (IntegrationForm.TemplateObjectIsInPolygon(poly.Item1, obj))
                    {
                        //This polyline contains the line, add the line to it
                        poly.Item1.Add(obj);
                        break;
                    }
                }
            }

            //polylines are now properly sorted. move all non-polyline objects to a new page. One page per polyline
            List<IGrouping<int, Tuple<List<TemplateObject>, Polyline, int>>> groupedTuples = polylines.Where(x => x.Item3 != -1).GroupBy(x => x.Item3).ToList();
            List<IGrouping<int, Tuple<List<TemplateObject>, Polyline, int>>> groupedHoles = polylines.Where(x => x.Item3 == -1).GroupBy(x => x.GetHashCode()).ToList();

            List<IGrouping<int, Tuple<List<TemplateObject>, Polyline, int>>> newGroup = groupedHoles.Concat(groupedTuples).ToList();


            int count = 1;
            foreach (var group in newGroup)
            {
                // The counter starts at 1 each run. If a name is taken, " (1)", " (2)" and so on
                // are added, for example "Page 2 (1)".
                string title = "Page " + count++;
                string finalPageName = title;
                int index = 1;
                while (template.TemplateData.Pages.Exists(x => x.Name == finalPageName))
                {
                    finalPageName = title + " (" + index + ")";
                    index++;
                }

                // The new page shares the source page's PolyLines object rather than a copy of it.
                Page page = new Page(finalPageName) { PageIndex = template.TemplateData.Pages.Count, PolyLines = currentPage.PolyLines };
                template.TemplateData.Pages.Add(page);
                template.SwitchPage(page);

                foreach (Tuple<List<TemplateObject>, Polyline, int> tupleData in group)
                {
                    // A circle group is rebuilt from its Circle; the lines and arcs added to it
                    // above are copied below, as for any other group.
                    if (tupleData.Item2 is CirclePolyline)
                    {
                        CirclePolyline circle = (CirclePolyline)tupleData.Item2;
                        template.TemplateData.Circles.Add(new TemplateCircle(circle.Circle.CenterX, circle.Circle.CenterY, circle.Circle.Radius) { Page = page, Color = circle.Circle.Color });
                    }
                    foreach (TemplateObject obj in tupleData.Item1)
                    {
                        TemplateLine line = obj as TemplateLine;
                        TemplateArc arc = obj as TemplateArc;
                        if (line != null)
                        {
                            // New points and objects are made so the new page never shares
                            // geometry with the source page.
                            template.TemplateData.Lines.Add(new TemplateLine(new TemplatePoint(line.Point1.X, line.Point1.Y), new TemplatePoint(line.Point2.X, line.Point2.Y)) { Page = page, Color = line.Color });
                        }
                        else if (arc != null)
                        {
                            template.TemplateData.Arcs.Add(new TemplateArc(arc.CenterX, arc.CenterY, arc.Radius, arc.StartAngle, arc.EndAngle) { Page = page, Color = arc.Color });
                        }
                    }
                }

                //Move the origin to the first object on the new page (arbitrary; must select something)
                var polyObjects = template.TemplateData.DataObjects(page).ToList();
                if (polyObjects.Count > 0)
                {
                    IntegrationForm.DefineOrigin(polyObjects[0], page);
                }
                // One history entry is recorded per new page.
                template.TemplateHistory.AddHistoryPage();
            }

            // Ends on the last page added; with no group the view stays on the current page.
            if (newGroup.Count > 0)
                template.SwitchPage(template.TemplateData.Pages[template.TemplateData.Pages.Count - 1]);
            template.PushDataToView(false);
        }
    }
}
