/*
 * Four settings flags for application startup, each an auto-property that starts false until
 * assigned.
 */
namespace EvneVan.PrecisionLaserTemplator.Entity
{
    public class AppLoadSettings
    {
        public bool SkipUpdate
        {
            get;
            set;
        }
        public bool CreateEncrypt
        {
            get;
            set;
        }
        public bool ShowSaveDetails
        {
            get;
            set;
        }
        public bool DebugMode
        {
            get;
            set;
        }
    }
}
