namespace EvneVan.PrecisionLaserTemplator.Interface
{
    /// <summary>
    /// The option panel shown beside the canvas while a user action runs.
    /// </summary>
    public interface IUserActionCtrl
    {
    }
}
