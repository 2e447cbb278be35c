using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Base of everything drawn on a page. Drawing maps (x, y) to the screen as
    /// (panX + x * scale, panY - y * scale), so y points up, in the palette's colour for Color.
    /// </summary>
    [Serializable]
    public abstract class TemplateObject
    {
        public const double Tolerance = 0.0001;

        protected TemplateObject()
        {
            Color = Color.Black;
        }

        public Color Color { get; set; }

        public Page Page { get; set; }

        /// <summary>
        /// Distance from (x, y) to the drawn object, used to pick the object nearest a click.
        /// </summary>
        public abstract double DistanceTo(double x, double y);

        /// <summary>
        /// The points a click can snap to.
        /// </summary>
        public virtual IEnumerable<TemplatePoint> SnapPoints()
        {
            yield break;
        }

        /// <summary>
        /// Multiplies every coordinate and length by factor (unit conversion).
        /// </summary>
        public abstract void Scale(double factor);

        public virtual void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
        }

        protected Pen CreatePen(bool dashed)
        {
            LT55Color color = LT55Colors.GetCurrentInstance().FindStorageColor(Color);
            Pen pen = new Pen(color.DrawColor, 1.5f);
            if (dashed || color.IsDashed) pen.DashStyle = DashStyle.Dash;
            return pen;
        }

        protected static PointF ToScreen(double x, double y, double scale, float panX, float panY)
        {
            return new PointF((float)(panX + x * scale), (float)(panY - y * scale));
        }
    }
}
