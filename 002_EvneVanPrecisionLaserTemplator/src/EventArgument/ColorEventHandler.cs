/*
 * Event data carrying a chosen color, which the constructor requires; since Color is a struct, it
 * is stored by value.
 */
using System;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class ColorEventHandler : EventArgs
    {
        public ColorEventHandler(Color selectedColor)
        {
            this.SelectedColor = selectedColor;
        }

        public Color SelectedColor { get; set; }
    }
}
