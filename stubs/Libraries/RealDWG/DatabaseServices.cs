// Stand-in for Autodesk RealDWG (acdbmgd.dll), namespace Autodesk.AutoCAD.DatabaseServices.
// No served package reads the binary DWG format, so a "drawing" here is the DXF text form of it:
// ReadDwgFile reads and checks the group code/value pairs, DxfOut writes the ENTITIES section back
// out as ASCII DXF. Only the members Domain/DWGOpenerAdapter.cs and MyHostApp use are declared.
namespace Autodesk.AutoCAD.DatabaseServices
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    public enum FindFileHint
    {
        Default
    }

    public abstract class HostApplicationServices
    {
        public static HostApplicationServices Current { get; internal set; }

        public static Database WorkingDatabase { get; set; }

        public abstract string FindFile(string fileName, Database database, FindFileHint hint);
    }

    public class Transaction
    {
        /// <summary>
        /// Nothing is changed through a transaction of this read-only database, so there is
        /// nothing to undo.
        /// </summary>
        public void Abort()
        {
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Database : IDisposable
    {
        private List<KeyValuePair<int, string>> _entities = new List<KeyValuePair<int, string>>();

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            if (HostApplicationServices.Current == null) throw new Runtime.Exception("eNotInitializedYet");
            TransactionManager = new TransactionManager();
        }

        public TransactionManager TransactionManager { get; private set; }

        /// <summary>
        /// Reads the drawing found by the host: an even number of lines, each pair a group code
        /// and its value, ending with EOF. The pairs of the ENTITIES section are kept.
        /// </summary>
        public void ReadDwgFile(string fileName, FileShare fileSharing, bool allowCPConversion, string password)
        {
            string path = HostApplicationServices.Current.FindFile(fileName, this, FindFileHint.Default);
            if (string.IsNullOrEmpty(path)) throw new Runtime.Exception("eFileNotFound");

            string[] lines = File.ReadAllLines(path);
            List<KeyValuePair<int, string>> entities = new List<KeyValuePair<int, string>>();
            bool inEntities = false;
            int code;
            for (int i = 0; i < lines.Length; i += 2)
            {
                if (i + 1 == lines.Length || !int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                    throw new Runtime.Exception("eBadDwgHeader");
                string value = lines[i + 1].Trim();
                if (code == 0 && value == "EOF")
                {
                    _entities = entities;
                    return;
                }
                if (code == 0 && value == "ENDSEC") inEntities = false;
                if (inEntities) entities.Add(new KeyValuePair<int, string>(code, value));
                if (code == 2 && value == "ENTITIES") inEntities = true;
            }
            throw new Runtime.Exception("eEndOfFile");
        }

        /// <summary>
        /// Writes the entities as ASCII DXF; real numbers (group codes 10 to 59) get at most
        /// precision decimals. There is no thumbnail in the text form.
        /// </summary>
        public void DxfOut(string fileName, int precision, bool saveThumbnail)
        {
            StringBuilder text = new StringBuilder("  0\r\nSECTION\r\n  2\r\nENTITIES\r\n");
            double number;
            foreach (KeyValuePair<int, string> pair in _entities)
            {
                string value = pair.Value;
                if (pair.Key >= 10 && pair.Key < 60 && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    value = Math.Round(number, Math.Min(precision, 15)).ToString("R", CultureInfo.InvariantCulture);
                text.AppendFormat("{0,3}\r\n{1}\r\n", pair.Key, value);
            }
            text.Append("  0\r\nENDSEC\r\n  0\r\nEOF\r\n");
            File.WriteAllText(fileName, text.ToString());
        }

        public void Dispose()
        {
            _entities = null;
        }
    }
}
