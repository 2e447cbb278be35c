using EvneVan.PrecisionLaserTemplator.Framework;
using EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions;

namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// What a click on the template does. Modes with a user action name its type; the others are
    /// run by a presenter (UserActionFactory.CreateUserActionPresenter).
    /// </summary>
    public enum ActionMode
    {
        [ActionModeProperties(UserAction = typeof(DrawLineUserAction))]
        Draw2PointLine,
        [ActionModeProperties(UserAction = typeof(ExtendUserAction))]
        Extend,
        [ActionModeProperties(UserAction = typeof(CenterZeroUserAction))]
        CenterDrawingOnZero,
        [ActionModeProperties(UserAction = typeof(CircleDiameterUserAction))]
        CircleDiameter,
        [ActionModeProperties(UserAction = typeof(CalibrateLaserUserAction))]
        CalibrateLaser,
        Move,
        AddText,
        Diagnostics,
        SetPlane
    }
}
