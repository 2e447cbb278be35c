/*
 * Measures a circle's diameter without changing the template. A click selects the nearest circle.
 * With one circle selected, PerformAction adds a dashed copy of it to the selection for display.
 * ActionComplete then shows the diameter in a message box, clears the selection and returns false,
 * so the user can measure again. If the template has no circles, the action ends at once.
 */
using System.Collections.Generic;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
    internal class CircleDiameterUserAction : TemplateUserAction
    {

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="selectedObjects"></param>
        /// <param name="template"></param>
        /// <param name="view"></param>
        public CircleDiameterUserAction(List<SelectedTemplateObject> selectedObjects, Template template, Interface.ITemplate view)
            : base(selectedObjects, template, view, ActionMode.CircleDiameter)
        {
        }

        #endregion
        
        #region properties

        /// <summary>
        /// Measuring edits nothing, so performing the action does not mark the template as changed.
        /// </summary>
        public override bool DirtyWhenPerformAction
        {
            get { return false; }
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
            TemplateObject templateObject = findClosestObject(typeof(TemplateCircle), x, y);
            if (templateObject == null)
            {
                // Tells the user that no circle could be picked when the search finds none.
                UserMessage.Display(LanguageUtility.GetLocalizedText("NO_CIRCLES_TITLE"), LanguageUtility.GetLocalizedText("NO_CIRCLES_MESSAGE"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcons.Error, true, true);
            }
            _selectedObjects.Add(new SelectedTemplateObject(templateObject, x, y, true));

        } 


        public override bool ShouldPeformAction()
        {

            return _selectedObjects.Count == 1;
        }

        public override void PerformAction()
        {
            if (_template.TemplateData.Circles.Count == 0)
            {
                return;
            }
            TemplateCircle circle = (TemplateCircle)_selectedObjects[0].SelectedObject;
            // The overlay is a new circle with the same center and radius, marked dashed on its
            // own selection entry.
            SelectedTemplateObject displayCircle = new SelectedTemplateObject(new TemplateCircle(circle.CenterPoint.X, circle.CenterPoint.Y,
                circle.Radius), 0, 0);
            displayCircle.DisplayDashed = true;
            _selectedObjects.Add(displayCircle);
        }

        public override bool ActionComplete()
        {
            // With no circles there is nothing to measure, so the action ends.
            if (_template.TemplateData.Circles.Count == 0)
            {
                return true;
            }
            if (_selectedObjects.Count == 0)
            {
                return false;
            }
            
            
            TemplateCircle circle = (TemplateCircle)_selectedObjects[0].SelectedObject;
            // For example, a radius of 2.5 gives a diameter of 5, which GetDistanceString formats
            // before it is shown.
            double diam = circle.Radius * 2;
            string diameterString = ConversionUtility.GetDistanceString(diam, true, false);
            string label = LanguageUtility.GetLocalizedText("LABEL_DIAMETER");
            string message = string.Format("{0}: {1}", label, diameterString);
            UserMessage.Display(label, message, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcons.Information, false, true);
            // Clearing the selection and returning false keeps the action open for the next circle
            // to be measured.
            _selectedObjects.Clear();
            return false;
        }

        /// <summary>
        /// Measuring adds no history entry.
        /// </summary>
        public override bool AddHistory
        {
            get
            {
                return false;
            }
        }

        #endregion


    }

}
