/*
 * Shifts a whole template so that a point the user picks becomes the origin. A click selects the
 * nearest point on the current page. Once exactly one point is selected, PerformAction subtracts
 * that point's coordinates from every data object and from the measured points on the current
 * page, then resets the template's min/max bounds. AdjustObject applies the shift for each object
 * type and recurses into composite objects. ActionComplete reports true only after PerformAction
 * has run.
 */
using System.Collections.Generic;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
    internal class CenterZeroUserAction : TemplateUserAction
    {

        /// <summary>
        /// Set by PerformAction; ActionComplete returns it, so the action ends after a single
        /// shift.
        /// </summary>
        protected bool _actionPerformed = false;

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="selectedObjects"></param>
        /// <param name="template"></param>
        /// <param name="view"></param>
        public CenterZeroUserAction(List<SelectedTemplateObject> selectedObjects, Template template, Interface.ITemplate view)
            : base(selectedObjects, template, view, ActionMode.CenterDrawingOnZero)
        {
        }

        #endregion
        

        #region public methods

        /// <summary>
        /// Adds the selected item
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public override void UserClick(double x, double y)
        {

            // Searches only the current page; a click far from any point leaves the selection
            // unchanged, so ShouldPeformAction stays false.
            TemplatePoint templatePoint = findClosestPoint(x, y, _template.TemplateData.CurrentPage);
            if (templatePoint == null) // if didn't find one
            {
                return;
            }
            _selectedObjects.Add(new SelectedTemplateObject(templatePoint, x, y, true));
        }


        public override bool ShouldPeformAction()
        {

            // The single picked point becomes the origin, and PerformAction reads only index 0.
            return _selectedObjects.Count == 1;
        }

        public override void PerformAction()
        {
            _actionPerformed = true;
            TemplatePoint centerPoint = (TemplatePoint)_selectedObjects[0].SelectedObject;
            foreach (TemplateObject templateObject in _template.TemplateData.DataObjects())
            {
                AdjustObject(centerPoint, templateObject);
            }
            // Measured points are kept apart from the data objects and are shifted only when they
            // are on the current page.
            foreach (TemplatePoint measuredPoint in _template.TemplateData.MeasuredPoints)
            {
                if (measuredPoint.Page == _template.TemplateData.CurrentPage)
                {
                    AdjustObject(centerPoint, measuredPoint);
                }
            }
            // The coordinates have changed, so the cached bounds must be recomputed from the
            // shifted objects.
            _template.TemplateData.ResetMinMax();
        }


        /// <summary>
        /// Translates one object by minus the center point's coordinates: with center (3, 4), a
        /// point at (5, 1) moves to (2, -3). Objects of any type not listed below are left
        /// unchanged.
        /// </summary>
        public static void AdjustObject(TemplatePoint centerPoint, TemplateObject templateObject)
        {
            if (templateObject is TemplatePoint)
            {
                TemplatePoint templatePoint = (TemplatePoint)templateObject;
                templatePoint.X -= centerPoint.X;
                templatePoint.Y -= centerPoint.Y;
            }
            else if (templateObject is TemplateLine)
            {
                TemplateLine templateLine = (TemplateLine)templateObject;
                templateLine.Point1.X -= centerPoint.X;
                templateLine.Point1.Y -= centerPoint.Y;
                templateLine.Point2.X -= centerPoint.X;
                templateLine.Point2.Y -= centerPoint.Y;
            }
            else if (templateObject is TemplateCircle)
            {
                TemplateCircle templateCircle = (TemplateCircle)templateObject;
                // A circle stores its center both as a point and as separate X/Y values, and both
                // are shifted by the same amount.
                templateCircle.CenterPoint.X -= centerPoint.X;
                templateCircle.CenterPoint.Y -= centerPoint.Y;
                templateCircle.CenterX -= centerPoint.X;
                templateCircle.CenterY -= centerPoint.Y;
                // An arc is also a circle, so it gets the center shift above plus the shift of its
                // start and end points; ResetPoints is called only after all of them have moved.
                if (templateObject is TemplateArc)
                {
                    TemplateArc templateArc = (TemplateArc)templateObject;
                    templateArc.StartPoint.X -= centerPoint.X;
                    templateArc.StartPoint.Y -= centerPoint.Y;
                    templateArc.EndPoint.X -= centerPoint.X;
                    templateArc.EndPoint.Y -= centerPoint.Y;
                    templateArc.ResetPoints();
                }
            }
            else if (templateObject is TemplateDimension)
            {
                TemplateDimension templateDimension = (TemplateDimension)templateObject;
                // A dimension holds other objects, and each of them is shifted recursively instead
                // of the dimension itself.
                foreach (TemplateObject containedObject in templateDimension.ContainedObjects())
                {
                    AdjustObject(centerPoint, containedObject);
                }
            }
            else if (templateObject is TemplateRadius)
            {
                TemplateRadius templateRadius = (TemplateRadius)templateObject;
                foreach (TemplateObject containedObject in templateRadius.MoveObjects())
                {
                    AdjustObject(centerPoint, containedObject);
                }
            }
            else if (templateObject is TemplateAngle)
            {
                TemplateAngle templateAngle = (TemplateAngle)templateObject;
                foreach (TemplateObject containedObject in templateAngle.MoveObjects())
                {
                    AdjustObject(centerPoint, containedObject);
                }
                // The angle is recomputed only after all of its moved objects have been shifted.
                templateAngle.ResetAngle();
                
            }


        }


        /// <summary>
        /// Stays false until PerformAction runs, so the action keeps waiting for a point to be
        /// picked.
        /// </summary>
        public override bool ActionComplete()
        {
            if (_actionPerformed)
            {
                return true;
            }
            return false;

        }

        #endregion

    }

}
