/*
 * Exposes the picture store through static methods that forward each call to one shared
 * IPicturesRepository. The repository is built lazily on first use as a SqlitePicturesRepository
 * from ConnectionString. ConnectionString or ConnectionStringKey must therefore be set before the
 * first GetByID, Insert or Delete call, because later changes do not reach an existing repository.
 * Assigning Repository replaces the store, and assigning null makes the next access build a new
 * one.
 */
using System.Configuration;

namespace Utils.Images.Sqlite
{
    /// <summary>
    /// 图片数据服务
    /// </summary>
    public static class PictursService
    {
        private static IPicturesRepository _repository;
      
        private static string _connectionString;
        private static string _connectionStringKey;

        /// <summary>
        /// 图片存储数据库连接字符串
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                // This reads the key field, not the ConnectionStringKey property, so the default
                // key applies only after that getter has run once. With no key, the default
                // database path is returned and is not cached. Otherwise the key must name an
                // entry in the connectionStrings configuration section, and the string found there
                // is cached.
                if (string.IsNullOrEmpty(_connectionString))
                    if (string.IsNullOrEmpty(_connectionStringKey))
                        return @"data source=|DataDirectory|\Pictures.db";
                    else _connectionString = ConfigurationManager.ConnectionStrings[_connectionStringKey].ConnectionString;
                return _connectionString;
            }
            set
            {
                _connectionString = value;
            }
        }
        /// <summary>
        /// 连接字符串配置节中此数据服务连接字符串的Key
        /// </summary>
        public static string ConnectionStringKey
        {
            get
            {
                if (string.IsNullOrEmpty(_connectionStringKey))
                {
                    _connectionStringKey = @"ImageConnectionString";
                }
                return _connectionStringKey;
            }
            set
            {
                _connectionStringKey = value;
            }
        }
        /// <summary>
        /// 提供图片存储的数据源
        /// </summary>
        public static IPicturesRepository Repository
        {
            get
            {
                if (_repository == null)
                {
                    // This is built only once, so the connection string is fixed at this moment.
                    _repository = new SqlitePicturesRepository(ConnectionString);
                }
                return _repository;
            }
            set
            {
                _repository = value;
            }
        }

        /// <summary>
        /// 通过键值查找图片对象
        /// </summary>
        /// <param name="ID">唯一标识</param>
        /// <returns></returns>
        public static Picture GetByID(System.Guid ID)
        {
            return Repository.GetByID(ID);
        }
        /// <summary>
        /// 添加图片对象
        /// </summary>
        /// <param name="pictureToInsert">要插入的图片</param>
        public static void Insert(Picture pictureToInsert)
        {
            Repository.Insert(pictureToInsert);
        }
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="ID">要删除的图片的唯一ID</param>
        public static void Delete(System.Guid ID)
        {
            Repository.Delete(ID);
        }
    }
}
