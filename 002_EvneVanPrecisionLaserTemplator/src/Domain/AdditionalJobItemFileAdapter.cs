/*
 * Reads a comma-separated file into an AdditionalJobItemFile. The file name without its extension
 * becomes the Name. Each parsed record becomes one row of string fields, in file order.
 * TextFieldParser handles the quoting, and PresenterContext supplies the text encoding.
 */
using System;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using Microsoft.VisualBasic.FileIO;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Reads an additional job item CSV file; quoted fields may hold commas.
    /// </summary>
    public class AdditionalJobItemFileAdapter : IEntityAdapter
    {
        public bool Save(string fileName, object data)
        {
            throw new NotImplementedException();
        }

        public T Open<T>(string fileName) where T : new()
        {
            T data = new T();
            // T must be AdditionalJobItemFile or a type derived from it; any other T makes this
            // cast throw InvalidCastException.
            AdditionalJobItemFile file = (AdditionalJobItemFile)(object)data;
            file.Name = Path.GetFileNameWithoutExtension(fileName);
            using (TextFieldParser parser = new TextFieldParser(fileName, PresenterContext.GetTextEncoding()))
            {
                parser.SetDelimiters(",");
                // Each ReadFields call returns one record's fields, so rows can differ in length;
                // e.g. a,"b,c" gives the two fields a and b,c.
                while (!parser.EndOfData)
                    file.Rows.Add(parser.ReadFields());
            }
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
