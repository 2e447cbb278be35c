/*
 * A serializable list of polylines, so a page's outlines can be stored.
 */
using System;
using System.Collections.Generic;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    [Serializable]
    public class PolyLineCollection : List<Polyline>
    {
    }
}
