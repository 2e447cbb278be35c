using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// Joins the option control of the set-plane action to the template it works on.
    /// </summary>
    public class SetPlanePresenter : IUserActionPresenter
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
