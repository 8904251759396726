/*
 * Declares the Item or Collection kind flag and an interface whose two methods load data from an
 * IDataReader.
 */
using System.Data;

namespace Utils.Data
{
    public enum DataEntityObjectType
    {
        Item,
        Collection
    }
    public interface IDataLoader
    {
        void LoadObject(IDataReader reader);
        void LoadNextResult(IDataReader reader);
    }
}
