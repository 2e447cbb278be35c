using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
    /// <summary>
    /// Base of the actions a click on the template runs. Template.UserClick gives each click to
    /// UserClick, runs PerformAction when ShouldPeformAction, and ends the action when
    /// ActionComplete.
    /// </summary>
    public abstract class TemplateUserAction
    {
        protected List<SelectedTemplateObject> _selectedObjects;
        protected Template _template;
        protected ITemplate _view;

        public TemplateUserAction(List<SelectedTemplateObject> selectedObjects, Template template, ITemplate view, ActionMode mode)
        {
            _selectedObjects = selectedObjects;
            _template = template;
            _view = view;
            Mode = mode;
        }

        public ActionMode Mode { get; private set; }

        /// <summary>
        /// Object types that clicks never pick.
        /// </summary>
        public List<Type> IgnoreTypes { get; set; }

        public virtual bool DirtyWhenPerformAction { get { return true; } }

        public virtual bool AddHistory { get { return true; } }

        /// <summary>
        /// Selects the object of the current page nearest the click.
        /// </summary>
        public virtual void UserClick(double x, double y)
        {
            TemplateObject templateObject = findClosestObject(null, x, y);
            if (templateObject != null) _selectedObjects.Add(new SelectedTemplateObject(templateObject, x, y, true));
        }

        public abstract bool ShouldPeformAction();

        public abstract void PerformAction();

        public abstract bool ActionComplete();

        public virtual void Start()
        {
        }

        public virtual void Clear()
        {
            _selectedObjects.Clear();
        }

        /// <summary>
        /// Draws the selected objects over the template, dashed when DisplayDashed, with a square
        /// on the snap point of a highlighted selection.
        /// </summary>
        public virtual void PerformDrawing(Graphics graphics, double scale, float panX, float panY)
        {
            foreach (SelectedTemplateObject selected in _selectedObjects.Where(s => s.SelectedObject != null))
            {
                selected.SelectedObject.Draw(graphics, scale, panX, panY, selected.DisplayDashed);
                TemplatePoint p = selected.Highlight ? selected.ClosestPoint() : null;
                if (p == null) continue;
                using (Pen pen = new Pen(Color.Red, 2f))
                {
                    graphics.DrawRectangle(pen, (float)(panX + p.X * scale) - 5, (float)(panY - p.Y * scale) - 5, 10, 10);
                }
            }
        }

        /// <summary>
        /// A copy of the snap point of the page (object ends, centers, points, measured points)
        /// nearest the click; null when the page has none.
        /// </summary>
        public TemplatePoint findClosestPoint(double x, double y, Page page)
        {
            TemplateObject closest = TemplateData.SelectClosestTemplateObject(x, y,
                _template.TemplateData.DataObjects(page).Concat(page.MeasuredPoints), true, IgnoreTypes);
            TemplatePoint point = closest as TemplatePoint;
            return point == null ? null : new TemplatePoint(point.X, point.Y) { Page = page };
        }

        /// <summary>
        /// The object of the current page nearest the click, of exactly the given type when type is
        /// not null; null when there is none.
        /// </summary>
        public TemplateObject findClosestObject(Type type, double x, double y)
        {
            return TemplateData.SelectClosestTemplateObject(x, y,
                _template.TemplateData.DataObjects().Where(o => type == null || o.GetType() == type), false, IgnoreTypes);
        }
    }
}
