// Stand-in for the web side's contract library (EvneVan.Web.Contract), which can't be had:
// only the usage-count entity that the templator fills and sends to the statistics service.
namespace EvneVan.Web.Contract.Entity
{
    public class UserStatistic
    {
        public int Count { get; set; }
        public string Tag { get; set; }
    }
}
