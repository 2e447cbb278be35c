namespace EvneVan.PrecisionLaserTemplator.Interface
{
    using System.Drawing;

    /// <summary>
    /// The view of the main template: it draws the template data and the current user action.
    /// </summary>
    public interface ITemplate
    {
        /// <summary>
        /// Called when the current user action has ended, so the view can leave its mode.
        /// </summary>
        void UserActionCompleted();

        Color CurrentColor { get; }

        /// <summary>
        /// Redraws the template; fitToPage first fits the view to the current page's objects.
        /// </summary>
        void RefreshView(bool fitToPage);
    }
}
