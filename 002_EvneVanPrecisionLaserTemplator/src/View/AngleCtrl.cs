/*
 * Draws a compass-style angle picker on a panel: eight spokes from the centre at 45-degree steps,
 * a red circle and a blue arrow pointing at CurrentAngle. Each paint rebuilds the spokes from the
 * current size, and a click snaps CurrentAngle to the spoke nearest the pointer and raises
 * PropertyChanged so bound listeners see the new value.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View
{
    public class AngleCtrl : Panel, INotifyPropertyChanged
    {
        #region local var
        protected double _currentAngle = 0;
        /// <summary>
        /// Maps each spoke to the angle, in degrees, that a click on it selects; it is filled only
        /// by InitializeLines.
        /// </summary>
        protected Dictionary<TemplateLine, double> _lines = new Dictionary<TemplateLine, double>();
        #endregion

        #region A. Constructor/Destructor
        public AngleCtrl()
        {

        }
        #endregion

        #region D. Private Function
        /// <summary>
        /// Width / 2 and Height / 2 use integer division, so for Width 101 the centre X is 50,
        /// while the diagonal ends use doubles (Width * 0.75 = 75.75).
        /// </summary>
        private void InitializeLines()
        {
            // Clearing first keeps the eight entries from piling up, since this runs on every
            // paint.
            _lines.Clear();
            TemplateLine line1 = new TemplateLine(new TemplatePoint(0, Height / 2), new TemplatePoint(Width / 2, Height / 2));
            TemplateLine line2 = new TemplateLine(new TemplatePoint(Width / 2, Height / 2), new TemplatePoint(Width, Height / 2));
            TemplateLine line3 = new TemplateLine(new TemplatePoint(Width / 2, 0), new TemplatePoint(Width / 2, Height / 2));
            TemplateLine line4 = new TemplateLine(new TemplatePoint(Width / 2, Height / 2), new TemplatePoint(Width / 2, Height));
            TemplateLine line5 = new TemplateLine(new TemplatePoint(Width / 2, Height / 2), new TemplatePoint(Width *0.75, Height *0.25));
            TemplateLine line6 = new TemplateLine(new TemplatePoint(Width / 2, Height / 2), new TemplatePoint(Width *0.25, Height *0.25));
            TemplateLine line7 = new TemplateLine(new TemplatePoint(Width / 2, Height / 2), new TemplatePoint(Width *0.25, Height *0.75));
            TemplateLine line8 = new TemplateLine(new TemplatePoint(Width / 2, Height / 2), new TemplatePoint(Width * 0.75, Height * 0.75));
            _lines.Add(line1, 180);
            _lines.Add(line2, 0);
            _lines.Add(line3, 90);
            _lines.Add(line4, 270);
            _lines.Add(line5, 45);
            _lines.Add(line6, 135);
            _lines.Add(line7, 225);
            _lines.Add(line8, 315);
        }
        #endregion

        #region Working Property
        [Browsable(true)]
        public double CurrentAngle
        {
            get { return _currentAngle; }
            set
            {
                _currentAngle = value;
                // Invalidate queues a repaint, so the arrow follows any change made through this
                // property.
                Invalidate();
            }
        }
        #endregion

        #region Override Function
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // The click uses raw mouse coordinates, with Y growing downward, so the spoke ending
            // at Y 0 lies above the centre and maps to 90.
            TemplateLine line = (TemplateLine)TemplateData.SelectClosestTemplateObject(e.X, e.Y, getLines(), false, null);
            // The lookup uses the same instance SelectClosestTemplateObject picked from the
            // dictionary keys.
            CurrentAngle = _lines[line];
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CurrentAngle"));
        }
        /// <summary>
        /// Yields the keys one at a time as TemplateObject, the element type the selection call
        /// takes.
        /// </summary>
        private IEnumerable<TemplateObject> getLines()
        {
            foreach (TemplateLine item in _lines.Keys)
                yield return item;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // Rebuilding here keeps the spokes matched to the size the panel has at this paint.
            InitializeLines();

            //Moveup
            e.Graphics.TranslateTransform(0, (float)Height);
            // Together with the translate, a point (x, y) is drawn at (x, Height - y), so Y 0
            // lands on the bottom edge.
            e.Graphics.ScaleTransform(1.0f, -1.0f);

            using (Pen axisPen = new Pen(Color.Black, 3.0f))
            {
                axisPen.Alignment = PenAlignment.Center;
                foreach (TemplateLine item in _lines.Keys)
                    e.Graphics.DrawLine(axisPen, (float)item.Point1.X, (float)item.Point1.Y, (float)item.Point2.X, (float)item.Point2.Y);
            }
            using (Pen axisPen = new Pen(Color.Red, 1.0f))
            {
                // A box from 12.5% with size 75% gives a circle of radius 0.375 times the size;
                // for Height 200 that is 75, the same radius the arrow circle gets below.
                e.Graphics.DrawEllipse(axisPen, (float)(Width * 0.125), (float)(Height * 0.125), (float)(Width *0.75), (float)(Height * 0.75));
            }
            using (Pen axisPen = new Pen(Color.Blue, 5.0f))
            {
                axisPen.EndCap = LineCap.ArrowAnchor;
                // The radius is Height * 0.375, so the arrow tip reaches the red circle when the
                // panel is square.
                TemplateCircle circle = new TemplateCircle((int)Width / 2, (int)Height / 2, Height * 0.75 * 0.5);
                TemplatePoint point = circle.CreatePoint(CurrentAngle);
                e.Graphics.DrawLine(axisPen, (float)(Width / 2), (float)(Height / 2), (float)point.X, (float)point.Y);
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
