using System;
namespace Utils.Images.Sqlite
{
    /// <summary>
    /// 提供图片存储的数据源
    /// </summary>
    public interface IPicturesRepository
    {
        /// <summary>
        /// 通过键值查找图片对象
        /// </summary>
        /// <param name="ID">唯一标识</param>
        /// <returns></returns>
        Picture GetByID(System.Guid ID);
        /// <summary>
        /// 添加图片对象
        /// </summary>
        /// <param name="pictureToInsert">要添加的图片对象</param>
        void Insert(Picture pictureToInsert);
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="ID">唯一ID</param>
        void Delete(System.Guid ID);
    }
}
