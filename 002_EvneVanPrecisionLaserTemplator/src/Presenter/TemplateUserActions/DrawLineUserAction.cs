/*
 * Lets the user draw a straight line by clicking two points on the current page, each snapped to a
 * point found there. Once two distinct points are collected, ShouldPeformAction reports true.
 * PerformAction then adds a line between them in the view's current colour and resets for the next
 * line.
 */
namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
    using System;
    using System.Collections.Generic;
    using Entity;
    using Interface;
    using Enumerations;
    
    class DrawLineUserAction : TemplateUserAction
    {
        protected bool _actionPerformed = false;
        protected List<TemplatePoint> _closesetPoints = new List<TemplatePoint>();

        public DrawLineUserAction(List<SelectedTemplateObject> selectedObjects, Template template, ITemplate view)
            : base(selectedObjects, template, view, ActionMode.Draw2PointLine)
        {
            // Replaces any IgnoreTypes list set by the base constructor with one that holds only
            // TemplateText.
            IgnoreTypes = new List<Type>();
            IgnoreTypes.Add(typeof (TemplateText));
        }

        public override void Clear()
        {
            base.Clear();
            _closesetPoints.Clear();
        }

        public override void UserClick(double x, double y)
        {
            TemplatePoint p = findClosestPoint(x, y, _template.TemplateData.CurrentPage);

            if (p == null) return;

            SelectedTemplateObject obj = new SelectedTemplateObject(p, x, y,true);

            // A second click that snaps to the same point as the first is ignored, which keeps
            // zero-length lines out.
            if (_selectedObjects.Count == 1)
            {
                if (TemplatePoint.DistanceBetween(_selectedObjects[0].ClosestPoint(), obj.ClosestPoint()) == 0)
                    return;
            }
            
            // Stores a copy of the snapped point's X and Y, so the new line does not share the
            // point object found on the page.
            _closesetPoints.Add(new TemplatePoint(p.X,p.Y));
            _selectedObjects.Add(obj);
        }

        public override bool ShouldPeformAction()
        {
            return _closesetPoints.Count == 2;
        }

        /// <summary>
        /// Expects exactly two collected points, as ShouldPeformAction checks; clearing both lists
        /// afterwards lets the next two clicks start a new line.
        /// </summary>
        public override void PerformAction()
        {
            TemplateLine addedLine = new TemplateLine(_closesetPoints[0], _closesetPoints[1]);
            addedLine.Color = _view.CurrentColor;
            _template.TemplateData.AddItem(addedLine);

            _selectedObjects.Clear();
            _closesetPoints.Clear();
                       
            
        }

        public override bool ActionComplete()
        {
            return false;
        }
    }
}
