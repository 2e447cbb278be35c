/*
 * Loads a DWG drawing with the AutoCAD runtime, exports it to a temporary DXF file in the
 * application's temp data path, and reads that file back through DXFAdapter to get the app's DXF
 * model. Only opening is implemented; the other interface members throw NotImplementedException.
 * Each Open call starts and terminates the runtime itself. The temp file, transaction and database
 * are released after every call, whether or not loading succeeded.
 */
using System;
using EvneVan.PrecisionLaserTemplator.Interface;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Presenter;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using System.Windows.Forms;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class DWGOpenerAdapter : IEntityAdapter
    {
        public bool Save(string fileName, object data)
        {
            throw new NotImplementedException();
        }

        public T Open<T>(string fileName) where T : new()
        {
            T data = new T();
            // T must be DWGFile or a subclass; any other type throws before AutoCAD is touched.
            DWGFile myDataType = data as DWGFile;
            if (myDataType == null)
                throw new System.Exception("Unknown type when opening a dwg file");

            Database db = null;
            Transaction trans = null;
            Entity.DXFFile dxfFile = null;

            // The path is fixed, so every call writes and then deletes the same temp.dxf.
            string tempDxfFile = Path.Combine(PresenterContext.TempApplicationDataPath, "temp.dxf");

            try
            {
                RuntimeSystem.Initialize(new MyHostApp(), 1033);
                db = new Database(true, true);
                db.ReadDwgFile(fileName, FileShare.None, false, string.Empty); // fileName is the full path.
                // The read database becomes the working database before the transaction starts and
                // DxfOut runs.
                HostApplicationServices.WorkingDatabase = db;
                trans = db.TransactionManager.StartTransaction();

                FileInfo fi = new FileInfo(fileName);
                db.DxfOut(tempDxfFile, 16, false);

                //open the dxffile
                DXFAdapter adapter = new DXFAdapter();
                dxfFile = adapter.Open<Entity.DXFFile>(tempDxfFile);
                // The first page takes the file name minus its extension, e.g. "Van.dwg" gives
                // "Van".
                dxfFile.TemplateData.Pages[0].Name = fi.Name.Replace(fi.Extension, "");
            }
            catch (System.Exception ex)
            {
                // The error is shown to the user and swallowed, so a failed load still returns an
                // object.
                UserMessage.Display("Error Loading DWG", "Could not load the .DWG file. Most likely the file is corrupt.", MessageBoxButtons.OK, Enumerations.MessageBoxIcons.Error, false, true, ex);
            }

            // Runs after both success and failure, before cleanup.
            RuntimeSystem.Terminate();

            try
            {
                // Cleanup errors are only logged, so they never stop the result from being
                // returned.
                if (File.Exists(tempDxfFile)) File.Delete(tempDxfFile);
                if (trans != null) trans.Abort();
                if (db != null) db.Dispose();
            }
            catch (System.Exception ex)
            {
                UserMessage.SaveExceptionToLog(ex);
            }

            // Stays null if loading failed before the DXF was read.
            myDataType.File = dxfFile;

            return data;
        }

        public MemoryStream SaveInprogres(object data)
        {
            throw new NotImplementedException();
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            throw new NotImplementedException();
        }
    }

}
