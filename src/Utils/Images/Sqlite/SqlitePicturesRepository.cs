/*
 * Stores pictures in the Pictures table of a SQLite database. Each public method builds one
 * select, insert or delete statement from the column names defined on Picture. It then runs that
 * statement through a fresh manager from CreateManager, so no connection is kept between calls and
 * the instance holds only the connection string.
 */
using System;
using System.Data.Common;
using Utils.Data;
using Utils.Data.SqlDom;

namespace Utils.Images.Sqlite
{
    /// <summary>
    /// 图片存储数据源（SQLite数据库）
    /// </summary>
    public class SqlitePicturesRepository : IPicturesRepository
    {
        private string _connectionString;
        /// <summary>
        /// 创建连接SQLite数据库的图片存储数据源
        /// </summary>
        /// <param name="ConnectionString">SQLite数据库连接字符串</param>
        public SqlitePicturesRepository(string ConnectionString)
        {
            _connectionString = ConnectionString;
        }

        /// <summary>
        /// Each call makes a new manager for the System.Data.SQLite provider and queues the given
        /// statements in argument order.
        /// </summary>
        private SqlStatmentManager CreateManager(params SqlStatment[] Statments)
        {
            SqlStatmentManager manager = new SqlStatmentManager(_connectionString, "System.Data.SQLite");
            foreach (SqlStatment sql in Statments)
                manager.Statments.Add(sql);
            return manager;
        }
        /// <summary>
        /// 根据键值查找图片对象
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Picture GetByID(Guid ID)
        {
            SelectSqlStatment sql = new SelectSqlStatment();
            sql.FromClause.Add(Picture.TableName);
            sql.Columns.AddAll();
            // This selects all columns of the rows whose PictureID equals ID.
            sql.WhereClause.Add(Picture.PictureIDColumn, ID);

            // Disposing the reader closes it and the connection it holds.
            using (DbDataReader dr = CreateManager(sql).ExecuteDataReader())
            if (dr.Read())
            {
                // Only the first matching row is read, and PictureID is taken from the argument
                // rather than the row. The Picture column must hold a blob, because the cast to
                // byte[] accepts nothing else. Returning here still disposes the reader.
                return new Picture()
                {
                    PictureID = ID,
                    ContentType = dr[Picture.ContentTypeColumn].ToString(),
                    Height = dr[Picture.HeightColumn].ToInt32(),
                    Width = dr[Picture.WidthColumn].ToInt32(),
                    PictureAsBytes = (byte[])dr[Picture.PictureColumn]
                };
            }
            // A missing row gives null rather than an exception.
            return null;
        }
        /// <summary>
        /// 添加图片对象
        /// </summary>
        /// <param name="pictureToInsert">要添加的图片对象</param>
        public void Insert(Picture pictureToInsert)
        {
            InsertSqlStatment sql = new InsertSqlStatment();
            sql.Table = new SqlTable(Picture.TableName);
            // Values are added by column name, so their order does not matter, and a null
            // pictureToInsert fails here. Only PictureAsBytes is stored, never PictureAsImage.
            sql.Values.Add(Picture.ContentTypeColumn, pictureToInsert.ContentType);
            sql.Values.Add(Picture.HeightColumn, pictureToInsert.Height);
            sql.Values.Add(Picture.PictureColumn, pictureToInsert.PictureAsBytes);
            sql.Values.Add(Picture.PictureIDColumn, pictureToInsert.PictureID);
            sql.Values.Add(Picture.WidthColumn, pictureToInsert.Width);
            CreateManager(sql).ExecuteNonQuery();
        }
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="ID">唯一ID</param>
        public void Delete(Guid ID)
        {
            DeleteSqlStatment sql = new DeleteSqlStatment();
            sql.Table = new SqlTable(Picture.TableName);
            // This removes every row whose PictureID equals ID, and nothing when no row matches.
            sql.Where.Add(Picture.PictureIDColumn, ID);
            CreateManager(sql).ExecuteNonQuery();
        }
    }
}
