// Stand-in for Autodesk RealDWG (acdbmgd.dll), namespace Autodesk.AutoCAD.Runtime: starts and ends
// the runtime with the program's host, and the runtime's error type. Written from the callers in
// Domain/DWGOpenerAdapter.cs.
namespace Autodesk.AutoCAD.Runtime
{
    using Autodesk.AutoCAD.DatabaseServices;

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }

    public static class RuntimeSystem
    {
        public static void Initialize(HostApplicationServices host, int lcid)
        {
            HostApplicationServices.Current = host;
        }

        public static void Terminate()
        {
            HostApplicationServices.Current = null;
            HostApplicationServices.WorkingDatabase = null;
        }
    }
}

// DWGOpenerAdapter imports these namespaces but uses nothing from them; one empty type each lets
// the imports resolve.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class ImportedNamespace
    {
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public static class ImportedNamespace
    {
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public static class ImportedNamespace
    {
    }
}
