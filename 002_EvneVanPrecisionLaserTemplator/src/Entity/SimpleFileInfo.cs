using System;
using System.IO;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// A file listed in the file selector. The display name is the file name without its
    /// extension, so a template and a DXF of the same job share it.
    /// </summary>
    public class SimpleFileInfo
    {
        public SimpleFileInfo(FileInfo file, bool autoSave)
        {
            this.FullName = file.FullName;
            this.DisplayName = Path.GetFileNameWithoutExtension(file.Name);
            this.LastModified = file.LastWriteTime;
            this.AutoSave = autoSave;
        }

        public string FullName { get; private set; }
        public string DisplayName { get; private set; }
        public DateTime LastModified { get; private set; }
        public bool AutoSave { get; private set; }

        public override string ToString()
        {
            // Autosaves of one day differ by their time, so it is shown with them.
            return AutoSave ? string.Format("{0}  {1:t}", DisplayName, LastModified) : string.Format("{0}  {1:d}", DisplayName, LastModified);
        }
    }
}
