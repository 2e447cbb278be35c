/*
 * Event data wrapping a changed value as an untyped object, so receivers must cast it.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class AdditionalValueChanged : EventArgs
    {
        public AdditionalValueChanged(object value)
        {
            Value = value;
        }

        public object Value
        {
            get;
            set;
        }
    }
}
