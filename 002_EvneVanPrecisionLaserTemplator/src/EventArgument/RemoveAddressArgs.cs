/*
 * Inherits the Address property unchanged, so receivers tell removal from addition by its type.
 */
namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class RemoveAddressArgs : AddAddressArgs
    {
        public RemoveAddressArgs()
        {
        }
    }
}
