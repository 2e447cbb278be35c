using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// Joins the option control of the device diagnostics to the template it works on.
    /// </summary>
    public class DiagnosticsPresenter : IUserActionPresenter
    {
        public IUserActionCtrl Control { get; private set; }
        public Template Template { get; private set; }

        public void Initialize(IUserActionCtrl control, Template template)
        {
            Control = control;
            Template = template;
        }
    }
}
