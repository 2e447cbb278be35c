using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.View;

namespace EvneVan.PrecisionLaserTemplator.Interface
{
    /// <summary>
    /// A view made by ViewProvider, shown over the main window.
    /// </summary>
    public class HostedView<T>
    {
        public HostedView(T view)
        {
            View = view;
        }

        public T View { get; private set; }

        /// <summary>
        /// Shows the view as a dialog over the owner and waits until it is closed.
        /// </summary>
        public DialogResult Show(MainForm owner)
        {
            using (Form form = (Form)(object)View)
            {
                return form.ShowDialog(owner);
            }
        }
    }
}
