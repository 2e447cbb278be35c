/*
 * Marker input with no data of its own; receivers tell it apart by its type.
 */
namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class DontUseHorizonDimensionMultipleUserAction : UserActionUserInputArgs
    {
        public DontUseHorizonDimensionMultipleUserAction()
        {

        }
    }
}
