/*
 * Base event data for user input during an action, with subclasses that carry data or act as
 * type-only markers.
 */
using EvneVan.PrecisionLaserTemplator.Interface;
using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class UserActionUserInputArgs : EventArgs
    {
        public UserActionUserInputArgs()
        {

        }
    }

    /// <summary>
    /// Visible only inside this assembly; it carries the text, its size and rotation, the text
    /// mode, and a page-changed flag.
    /// </summary>
    internal class TextUserActionUserInput : UserActionUserInputArgs
    {
        public double Rotation { get; set; }
        public double TextSize { get; set; }
        public string UserText { get; set; }
        public TextMode TextMode { get; set; }
        public bool PageChanged { get; set; }
    }

    /// <summary>
    /// Marker with no data; receivers act on its type alone.
    /// </summary>
    public class ClearOffsetMultipleUserActionUserInput : UserActionUserInputArgs
    {
        public ClearOffsetMultipleUserActionUserInput()
        {

        }
    }
}
