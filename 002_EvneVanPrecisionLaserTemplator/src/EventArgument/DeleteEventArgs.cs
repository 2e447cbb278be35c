using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    /// <summary>
    /// Asks to delete a file; the handler sets Removed when the file is gone, so the view drops
    /// its entry.
    /// </summary>
    public class DeleteEventArgs : EventArgs
    {
        public DeleteEventArgs(string fileName)
        {
            this.FileName = fileName;
        }

        public string FileName { get; private set; }

        public bool Removed { get; set; }
    }
}
