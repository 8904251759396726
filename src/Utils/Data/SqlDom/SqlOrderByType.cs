/*
 * Sort directions, tagged with their SQL keywords "ASC" and "DESC".
 */
namespace Utils.Data.SqlDom
{
    public enum SqlOrderByType { 
        [ToString("ASC")]
        Assending ,
        [ToString("DESC")]
        Dessending
    }
}
