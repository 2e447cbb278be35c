using System;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// One colour of the palette: the colour objects are stored with, and how it is drawn.
    /// </summary>
    [Serializable]
    public class LT55Color
    {
        public LT55Color(Color storageColor, Color drawColor, bool isDashed, string localName)
        {
            StorageColor = storageColor;
            DrawColor = drawColor;
            IsDashed = isDashed;
            LocalName = localName;
        }

        public Color StorageColor { get; private set; }

        public Color DrawColor { get; private set; }

        public bool IsDashed { get; private set; }

        public string LocalName { get; private set; }
    }
}
