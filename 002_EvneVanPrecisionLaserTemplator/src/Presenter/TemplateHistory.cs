namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using Entity;

    /// <summary>
    /// Keeps copies of the current page's objects, one per recorded step, for undo.
    /// </summary>
    public class TemplateHistory
    {
        private readonly Template _template;
        private readonly List<byte[]> _pages = new List<byte[]>();

        public TemplateHistory(Template template)
        {
            _template = template;
        }

        public int Count { get { return _pages.Count; } }

        public void Clear()
        {
            _pages.Clear();
        }

        /// <summary>
        /// Stores a serialized copy of the current page's objects, so later edits do not change it.
        /// </summary>
        public void AddHistoryPage()
        {
            TemplateData data = _template.TemplateData;
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, data.DataObjects(data.CurrentPage).ToList());
                _pages.Add(stream.ToArray());
            }
        }
    }
}
