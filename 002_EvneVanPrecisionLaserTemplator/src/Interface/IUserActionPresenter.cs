/*
 * Contract for the presenters that link an action's option control to a template.
 */
using EvneVan.PrecisionLaserTemplator.Presenter;

namespace EvneVan.PrecisionLaserTemplator.Interface
{
    public interface IUserActionPresenter
    {
        void Initialize(IUserActionCtrl control, Template template);
    }
}
