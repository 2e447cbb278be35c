using System.Collections.Generic;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Integrations
{
    /// <summary>
    /// Shape helpers of the CNC integration.
    /// </summary>
    public static class IntegrationForm
    {
        /// <summary>
        /// True when every point along obj lies inside the outline made by the polygon's objects
        /// (even-odd rule, so the objects may come in any order). Objects with no outline, such
        /// as text, are never inside.
        /// </summary>
        public static bool TemplateObjectIsInPolygon(List<TemplateObject> polygon, TemplateObject obj)
        {
            List<List<TemplatePoint>> outlines = polygon.Select(AreaUtility.Outline).ToList();
            List<TemplatePoint> points = AreaUtility.Outline(obj);
            return points.Count > 0 && points.All(p => AreaUtility.IsInside(outlines, p.X, p.Y));
        }

        /// <summary>
        /// Moves every object of the page so that obj's first point (a line's Point1, an arc's
        /// start, a circle's centre) becomes the origin.
        /// </summary>
        public static void DefineOrigin(TemplateObject obj, Page page)
        {
            TemplatePoint first = obj is TemplateCircle circle && !(obj is TemplateArc) ? circle.CenterPoint : AreaUtility.Outline(obj)[0];
            TemplatePoint origin = new TemplatePoint(first.X, first.Y);
            TemplateData data = PresenterContext.MainTemplate.TemplateData;
            foreach (TemplateObject templateObject in data.DataObjects(page).ToList())
                CenterZeroUserAction.AdjustObject(origin, templateObject);
            data.ResetMinMax();
        }
    }
}
