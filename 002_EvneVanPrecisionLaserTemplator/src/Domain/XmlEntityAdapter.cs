/*
 * Shared XML storage built on SerializationUtility: files and in-progress streams both hold UTF-8
 * XML text. Derived adapters only pick TEntity, the type that OpenInprogress rebuilds; Open uses
 * the caller's T instead.
 */
using System.IO;
using System.Text;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Stores an entity of type TEntity as XML. Opening a missing file gives a new T.
    /// </summary>
    public abstract class XmlEntityAdapter<TEntity> : IEntityAdapter
    {
        public bool Save(string fileName, object data)
        {
            File.WriteAllText(fileName, SerializationUtility.GetSerilizedXML(data), Encoding.UTF8);
            return true;
        }

        public T Open<T>(string fileName) where T : new()
        {
            // A missing file gives new T(), so callers get defaults instead of an exception.
            if (!File.Exists(fileName)) return new T();
            return SerializationUtility.Deserialize<T>(File.ReadAllText(fileName, Encoding.UTF8));
        }

        public MemoryStream SaveInprogres(object data)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(SerializationUtility.GetSerilizedXML(data)));
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            // ToArray copies the whole buffer whatever the Position, so the stream need not be
            // rewound first.
            return SerializationUtility.Deserialize<TEntity>(Encoding.UTF8.GetString(inProgressData.ToArray()));
        }
    }
}
