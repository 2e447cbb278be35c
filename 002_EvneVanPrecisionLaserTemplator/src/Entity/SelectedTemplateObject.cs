using System;
using System.Linq;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// An object picked by a click at (X, Y). A highlighted selection marks its snap point nearest
    /// the click when drawn; DisplayDashed draws the object dashed.
    /// </summary>
    [Serializable]
    public class SelectedTemplateObject
    {
        public SelectedTemplateObject(TemplateObject selectedObject, double x, double y, bool highlight = false)
        {
            SelectedObject = selectedObject;
            X = x;
            Y = y;
            Highlight = highlight;
        }

        public TemplateObject SelectedObject { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public bool Highlight { get; private set; }

        public bool DisplayDashed { get; set; }

        /// <summary>
        /// The snap point of the object nearest the click (an end of a line or arc, a circle's
        /// center, the point itself); null when it has none.
        /// </summary>
        public TemplatePoint ClosestPoint()
        {
            return SelectedObject.SnapPoints().OrderBy(p => p.DistanceTo(X, Y)).FirstOrDefault();
        }
    }
}
