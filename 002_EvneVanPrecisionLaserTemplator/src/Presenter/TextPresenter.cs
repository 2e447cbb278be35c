using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// Joins the option control of the add-text action to the template it works on.
    /// </summary>
    public class TextPresenter : IUserActionPresenter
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
