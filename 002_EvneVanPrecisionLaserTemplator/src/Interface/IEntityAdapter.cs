using System.IO;

namespace EvneVan.PrecisionLaserTemplator.Interface
{
    /// <summary>
    /// Loads and saves one kind of entity; DomainFactory picks the adapter by the entity type.
    /// </summary>
    public interface IEntityAdapter
    {
        bool Save(string fileName, object data);
        T Open<T>(string fileName) where T : new();
        MemoryStream SaveInprogres(object data);
        object OpenInprogress(MemoryStream inProgressData);
    }
}
