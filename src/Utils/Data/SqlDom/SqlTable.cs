/*
 * A table name with an optional alias, written as a FROM or UPDATE target.
 */
namespace Utils.Data.SqlDom
{
    using System;


    public class SqlTable
    {
        private string _tableName;
        private string _aliasName;

        public SqlTable()
        {
            _aliasName = String.Empty;
            _tableName = String.Empty;
        }

        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public string AliasName
        {
            get { return _aliasName; }
            set { _aliasName = value; }
        }

        public SqlTable(string TableName)
        {
            _tableName = TableName;
            _aliasName = String.Empty;
        }

        public SqlTable(string TableName, string AliasName)
        {
            _tableName = TableName;
            _aliasName = AliasName;
        }

        public override string ToString()
        {
            // e.g. name Orders with alias o gives "[Orders] o", and without alias "[Orders]";
            // FormatEntity adds only missing brackets, and the alias is written as given. The
            // parameterless constructor leaves an empty name, which writes as "[]".
            if (!String.IsNullOrEmpty(AliasName))
            {
                return HelperStringFormater.FormatEntity(TableName) + " " + AliasName;
            }
            else
            {
                return HelperStringFormater.FormatEntity(TableName);
            }
        }
    }
}
