/*
 * Event arguments that carry a single float measurement to event subscribers.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.Devices
{
    public class BTSmartMeasurementReceived : EventArgs
    {
        public BTSmartMeasurementReceived() { }

        public float Measurement { get; set; }
    }
}
