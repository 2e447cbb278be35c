/*
 * A toolstrip separator that ignores mouse presses and clicks and never reports itself as pressed.
 */
using System;
using System.Windows.Forms;

namespace EvneVan.PrecisionLaserTemplator.View
{
    public class NoClickSeperator : ToolStripSeparator
    {
        public override bool Pressed
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Empty bodies skip the base handlers, so the MouseDown and Click events are not raised
        /// from here.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
        }

        protected override void OnClick(EventArgs e)
        {
        }
    }
}
