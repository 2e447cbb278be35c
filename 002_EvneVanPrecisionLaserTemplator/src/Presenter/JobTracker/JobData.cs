namespace EvneVan.PrecisionLaserTemplator.Presenter.JobTracker
{
    /// <summary>
    /// Base of the data a job brings into the templator.
    /// </summary>
    public class JobData
    {
    }
}
