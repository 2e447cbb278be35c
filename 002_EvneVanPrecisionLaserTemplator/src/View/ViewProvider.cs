using System;
using System.Linq;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// Makes the program's views by interface: each view is the one Form of this program that
    /// implements the interface, so a new view needs no change here.
    /// </summary>
    public class ViewProvider
    {
        public object ProvideView(Type viewType)
        {
            Type formType = typeof(ViewProvider).Assembly.GetTypes()
                .Single(type => !type.IsAbstract && typeof(Form).IsAssignableFrom(type) && viewType.IsAssignableFrom(type));
            return Activator.CreateInstance(formType);
        }

        public HostedView<T> ProvideViewEx<T>(Type viewType)
        {
            return new HostedView<T>((T)ProvideView(viewType));
        }

        /// <summary>
        /// Closes the splash screen if it is still showing.
        /// </summary>
        public void CloseSplashScreen()
        {
            foreach (SplashScreen splashScreen in Application.OpenForms.OfType<SplashScreen>().ToList())
            {
                splashScreen.Exit();
            }
        }
    }
}
