using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// One page of a template and the objects drawn on it; measured points are kept apart.
    /// </summary>
    [Serializable]
    public class Page
    {
        public Page(string name)
        {
            Name = name;
            Visibilities = new Dictionary<Color, LayerVisibility>();
            PolyLines = new PolyLineCollection();
            Lines = new List<TemplateLine>();
            Arcs = new List<TemplateArc>();
            Circles = new List<TemplateCircle>();
            Points = new List<TemplatePoint>();
            Annotations = new List<TemplateObject>();
            MeasuredPoints = new List<TemplatePoint>();
        }

        public string Name { get; set; }

        public int PageIndex { get; set; }

        /// <summary>
        /// Degrees the page has been rotated by since the laser was last calibrated.
        /// </summary>
        public double RotatedAngle { get; set; }

        public Dictionary<Color, LayerVisibility> Visibilities { get; private set; }

        public PolyLineCollection PolyLines { get; set; }

        public List<TemplateLine> Lines { get; private set; }

        public List<TemplateArc> Arcs { get; private set; }

        public List<TemplateCircle> Circles { get; private set; }

        public List<TemplatePoint> Points { get; private set; }

        /// <summary>
        /// Texts, dimensions, radii and angles.
        /// </summary>
        public List<TemplateObject> Annotations { get; private set; }

        public List<TemplatePoint> MeasuredPoints { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
