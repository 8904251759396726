/*
 * Converts objects to integers by parsing their text, and reads data reader columns, substituting
 * a given default for database nulls.
 */
namespace System
{
    using System.Data;

    public static class Extentions
    {
        public static int ToInt32(this object obj)
        {
            return int.Parse(obj.ToString());
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static int? ToDefaultInt32(this object obj)
        {
            if (obj == null)
                return null;
            return obj.ToInt32();
        }

        public static T GetObjectOrDefault<T>(this IDataReader reader,string ColumnName,object DefaultValue)
        {
            object val = reader[ColumnName];
            // Only DBNull takes the default; any other value is cast straight to T, so its stored
            // type must match T.
            if (val == DBNull.Value)
                return (T)DefaultValue;
            else
                return (T)val;

        }
    }
}
