using System;
using System.Collections.Generic;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// A template: its pages and job details. Lines, Arcs, Circles, MeasuredPoints and
    /// DataObjects() are those of the current page. Lengths are in inches (the common unit).
    /// </summary>
    [Serializable]
    public class TemplateData
    {
        public TemplateData()
        {
            Pages = new List<Page>();
            CurrentPage = new Page("Page 1");
            Pages.Add(CurrentPage);
            CommonInInches = true;
        }

        public List<Page> Pages { get; private set; }

        public Page CurrentPage { get; set; }

        public bool CommonInInches { get; set; }

        public bool IsDirty { get; set; }

        public string Notes { get; set; }

        public JobInfo JobInfo { get; set; }

        public string TempImageLocation { get; set; }

        public double MinX { get; private set; }

        public double MinY { get; private set; }

        public double MaxX { get; private set; }

        public double MaxY { get; private set; }

        public List<TemplateLine> Lines
        {
            get { return CurrentPage.Lines; }
        }

        public List<TemplateArc> Arcs
        {
            get { return CurrentPage.Arcs; }
        }

        public List<TemplateCircle> Circles
        {
            get { return CurrentPage.Circles; }
        }

        public List<TemplatePoint> MeasuredPoints
        {
            get { return CurrentPage.MeasuredPoints; }
        }

        public IEnumerable<TemplateObject> DataObjects()
        {
            return DataObjects(CurrentPage);
        }

        /// <summary>
        /// Every object drawn on the page; its measured points are not among them.
        /// </summary>
        public IEnumerable<TemplateObject> DataObjects(Page page)
        {
            return page.Lines.Cast<TemplateObject>().Concat(page.Arcs).Concat(page.Circles).Concat(page.Points).Concat(page.Annotations);
        }

        /// <summary>
        /// Puts the item on the current page, in the list of its type; points of type Measured go
        /// to MeasuredPoints.
        /// </summary>
        public void AddItem(TemplateObject item)
        {
            item.Page = CurrentPage;
            if (item is TemplateLine) Lines.Add((TemplateLine)item);
            else if (item is TemplateArc) Arcs.Add((TemplateArc)item);
            else if (item is TemplateCircle) Circles.Add((TemplateCircle)item);
            else if (item is TemplatePoint && ((TemplatePoint)item).Type == PointType.Measured) MeasuredPoints.Add((TemplatePoint)item);
            else if (item is TemplatePoint) CurrentPage.Points.Add((TemplatePoint)item);
            else CurrentPage.Annotations.Add(item);
        }

        /// <summary>
        /// Recomputes the extents of the current page's objects and measured points.
        /// </summary>
        public void ResetMinMax()
        {
            MinX = MinY = double.MaxValue;
            MaxX = MaxY = double.MinValue;
            foreach (TemplateObject item in DataObjects().Concat(MeasuredPoints))
            {
                TemplateCircle circle = item as TemplateCircle;
                IEnumerable<TemplatePoint> points = circle == null ? item.SnapPoints()
                    : new[] { new TemplatePoint(circle.CenterX - circle.Radius, circle.CenterY - circle.Radius), new TemplatePoint(circle.CenterX + circle.Radius, circle.CenterY + circle.Radius) };
                foreach (TemplatePoint p in points)
                {
                    MinX = Math.Min(MinX, p.X);
                    MinY = Math.Min(MinY, p.Y);
                    MaxX = Math.Max(MaxX, p.X);
                    MaxY = Math.Max(MaxY, p.Y);
                }
            }
        }

        /// <summary>
        /// Templates saved before the common unit became the inch hold millimetres: every page is
        /// converted to inches, once.
        /// </summary>
        public void ConvertToNewCommon()
        {
            if (CommonInInches) return;
            foreach (Page page in Pages)
            {
                foreach (TemplateObject item in DataObjects(page).Concat(page.MeasuredPoints))
                {
                    item.Scale(1 / ConversionUtility.MillimetersPerInch);
                }
            }
            CommonInInches = true;
            ResetMinMax();
        }

        public AreaUtility GetAreaUtility()
        {
            return new AreaUtility(this);
        }

        /// <summary>
        /// The object nearest (x, y), skipping the types in ignoreTypes; with snapPoints, the
        /// nearest of the objects' snap points instead. Null when there is none.
        /// </summary>
        public static TemplateObject SelectClosestTemplateObject(double x, double y, IEnumerable<TemplateObject> objects, bool snapPoints, List<Type> ignoreTypes)
        {
            TemplateObject closest = null;
            double closestDistance = double.MaxValue;
            foreach (TemplateObject item in objects)
            {
                if (ignoreTypes != null && ignoreTypes.Contains(item.GetType())) continue;
                IEnumerable<TemplateObject> candidates = snapPoints ? (IEnumerable<TemplateObject>)item.SnapPoints() : new[] { item };
                foreach (TemplateObject candidate in candidates)
                {
                    double distance = candidate.DistanceTo(x, y);
                    if (distance < closestDistance)
                    {
                        closest = candidate;
                        closestDistance = distance;
                    }
                }
            }
            return closest;
        }
    }
}
