using System;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// One page offered for printing; Tag is the template Page or the photo path. Pages sort by
    /// type, then in the order they were created, and are printed unless unticked.
    /// </summary>
    public class PrintPage : IComparable<PrintPage>
    {
        private static int _created;
        private readonly int _sequence = _created++;

        public PrintPage(string pageDescription, PageType pageType) : this(pageDescription, pageType, null)
        {
        }

        public PrintPage(string pageDescription, PageType pageType, object tag)
        {
            PageDescription = pageDescription;
            PageType = pageType;
            Tag = tag;
            Print = true;
        }

        public string PageDescription { get; set; }
        public PageType PageType { get; }
        public object Tag { get; }
        public bool Print { get; set; }

        public int CompareTo(PrintPage other)
        {
            int result = PageType.CompareTo(other.PageType);
            return result != 0 ? result : _sequence.CompareTo(other._sequence);
        }
    }
}
