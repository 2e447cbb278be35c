namespace EvneVan.PrecisionLaserTemplator.Interface
{
    /// <summary>
    /// The prompt, shown before the encoder is orientated, to lock the laser's horizontal axis.
    /// </summary>
    public interface ILockHorizonalControl
    {
    }
}
