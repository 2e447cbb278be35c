using System.IO;
using Autodesk.AutoCAD.DatabaseServices;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// The program's host for the DWG runtime: it finds files the runtime asks for by their path
    /// only, and returns an empty string for one that does not exist.
    /// </summary>
    public class MyHostApp : HostApplicationServices
    {
        public override string FindFile(string fileName, Database database, FindFileHint hint)
        {
            return File.Exists(fileName) ? Path.GetFullPath(fileName) : string.Empty;
        }
    }
}
