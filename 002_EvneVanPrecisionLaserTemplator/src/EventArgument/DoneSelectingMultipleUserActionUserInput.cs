/*
 * Marker input with no data of its own; handlers recognise it only by its type.
 */
namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class DoneSelectingMultipleUserActionUserInput : UserActionUserInputArgs
    {
        public DoneSelectingMultipleUserActionUserInput()
        {

        }
    }
}
