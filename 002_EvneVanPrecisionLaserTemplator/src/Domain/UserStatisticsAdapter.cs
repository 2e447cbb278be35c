/*
 * Reads and writes UserStatistics as tag=count lines, to a file or to an in-memory stream. Save
 * and SaveInprogres share Write. Open and OpenInprogress share Read, which passes each parsed pair
 * to CreateItem on a new UserStatistics.
 */
using System.Globalization;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Keeps usage statistics as text, one tag=count line per tag. Loading adds each count to
    /// the tag through CreateItem; a missing file gives empty statistics.
    /// </summary>
    public class UserStatisticsAdapter : IEntityAdapter
    {
        public bool Save(string fileName, object data)
        {
            // Replaces any existing file, using StreamWriter's default UTF-8 encoding.
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                Write((UserStatistics)data, writer);
            }
            return true;
        }

        public T Open<T>(string fileName) where T : new()
        {
            T data = new T();
            if (File.Exists(fileName))
            {
                using (StreamReader reader = new StreamReader(fileName))
                {
                    // T should be UserStatistics or derived; for another T the as yields null.
                    Read(data as UserStatistics, reader);
                }
            }
            return data;
        }

        public MemoryStream SaveInprogres(object data)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is flushed but not disposed, since disposing it would also close the
            // stream being returned.
            StreamWriter writer = new StreamWriter(stream);
            Write((UserStatistics)data, writer);
            writer.Flush();
            // Rewound so OpenInprogress can read from the first line.
            stream.Position = 0;
            return stream;
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            UserStatistics statistics = new UserStatistics();
            // Reads from the stream's current position, which is 0 for a stream just returned by
            // SaveInprogres.
            Read(statistics, new StreamReader(inProgressData));
            return statistics;
        }

        private static void Write(UserStatistics statistics, TextWriter writer)
        {
            foreach (string tag in statistics.GetKeys())
            {
                // One line per key from GetKeys; e.g. a tag A with count 3 is written A=3.
                writer.WriteLine("{0}={1}", tag, statistics.GetCount(tag).ToString(CultureInfo.InvariantCulture));
            }
        }

        private static void Read(UserStatistics statistics, TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // The count follows the last '=', so a tag may itself hold '='.
                int split = line.LastIndexOf('=');
                // Lines with no '=' or with '=' first are skipped; e.g. a=b=4 gives tag a=b with
                // count 4. A count that is not an integer throws and ends the read.
                if (split > 0)
                {
                    statistics.CreateItem(line.Substring(0, split), int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
