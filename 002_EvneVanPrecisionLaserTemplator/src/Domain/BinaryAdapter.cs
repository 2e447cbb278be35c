/*
 * Saves and loads whole object graphs with BinaryFormatter, either to a file or to an in-memory
 * stream that holds an in-progress copy. The stream methods set the position to 0 so a snapshot
 * can be read straight back.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Stores [Serializable] entities (templates, encryption and decryption settings) with the
    /// binary formatter.
    /// </summary>
    public class BinaryAdapter : IEntityAdapter
    {
        /// <summary>
        /// File.Create replaces any existing file; a failure throws instead of returning false.
        /// </summary>
        public bool Save(string fileName, object data)
        {
            using (FileStream stream = File.Create(fileName))
            {
                new BinaryFormatter().Serialize(stream, data);
            }
            return true;
        }

        public T Open<T>(string fileName) where T : new()
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                // The cast throws if the file holds an object that is not a T.
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        public MemoryStream SaveInprogres(object data)
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, data);
            // Rewound so the caller can read the snapshot from its start.
            stream.Position = 0;
            return stream;
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            // Rewinds first, so a stream that was already written or read still deserializes from
            // the beginning.
            inProgressData.Position = 0;
            return new BinaryFormatter().Deserialize(inProgressData);
        }
    }
}
