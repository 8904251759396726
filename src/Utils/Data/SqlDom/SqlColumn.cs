/*
 * Models a column reference used to build SQL text: it holds a column name, an optional alias, a
 * SQL type and the SqlTable it belongs to. ToString and ToAliasedString render the same qualified
 * name, which is the table alias if one is set, otherwise the formatted table name, followed by
 * the formatted column name. ToAliasedString also appends the column alias. Constructors that take
 * a table name string build a new SqlTable from it.
 */
#region

using System;
using System.Data;

#endregion

namespace Utils.Data.SqlDom
{
    public class SqlColumn
    {
        private string _strColumnName;
        private string _strAlias;
        private SqlDbType _sqlType;


        #region Fields

        private SqlTable _table;

        #endregion

        #region Properties

        public SqlDbType Type
        {
            get { return _sqlType; }
            set { _sqlType = value; }
        }

        public string ColumnName
        {
            get { return _strColumnName; }
            set { _strColumnName = value; }
        }

        public string Alias
        {
            get { return _strAlias; }
            set { _strAlias = value; }
        }
       

        public SqlTable Table
        {
            get { return _table; }
            set { _table = value; }
        }
        #endregion

        public SqlColumn()
        {
            _strAlias = string.Empty;
            _strColumnName = string.Empty;
            _table = new SqlTable();
            _sqlType = SqlDbType.Int;
        }

        public SqlColumn(string ColumnName, SqlDbType Type)
        {
            _sqlType = Type;
            _strColumnName = ColumnName;
            _strAlias = string.Empty;
            _table = new SqlTable();

        }

        /// <summary>
        /// Type is not set here, so it keeps the enum default (value 0) rather than the Int used by
        /// the parameterless constructor; Table must not be null, since both render methods read
        /// its properties.
        /// </summary>
        public SqlColumn(string ColumnName, SqlTable Table)
        {
            _strColumnName = ColumnName;
            _table = Table;
            _strAlias = string.Empty;
        }

        public SqlColumn(string ColumnName, SqlTable Table, string ColumnAlias)
        {
            _table = Table;
            _strColumnName = ColumnName;
            _strAlias = ColumnAlias;
        }

        public SqlColumn(string ColumnName, string TableName, string ColumnAlias)
        {
            _strColumnName = ColumnName;
            _strAlias = ColumnAlias;
            _table = new SqlTable(TableName);
            // The check runs after the fields are assigned, so an empty or null name throws here,
            // even though the exception type suggests null only.
            if (string.IsNullOrEmpty(ColumnName))
                throw new ArgumentNullException("ColumnName", "Column name must be a valid string");
        }

        public SqlColumn(string ColumnName, string Alias)
            : this(ColumnName, string.Empty, Alias)
        {
        }

        public SqlColumn(string ColumnName)
            : this(ColumnName, string.Empty, string.Empty)
        {
 
        }

        public override string ToString()
        {
            string strColumn = string.Empty;
            // The check is repeated at render time because the parameterless constructor and the
            // ColumnName setter can leave the name empty.
            if (string.IsNullOrEmpty(_strColumnName))
                throw new ArgumentNullException("ColumnName", "ColumnName must be a valid value");

            // A table alias wins over the table name and is used unformatted; for alias "o" and
            // column "Id" the result is "o." plus FormatEntity("Id").
            if (!string.IsNullOrEmpty(Table.AliasName))
            {
                strColumn = Table.AliasName + ".";
            }
            else if (!string.IsNullOrEmpty(Table.TableName))
            {
                strColumn = HelperStringFormater.FormatEntity(Table.TableName) + ".";
            }

            strColumn += HelperStringFormater.FormatEntity(_strColumnName);
            return strColumn;
        }

        public string ToAliasedString()
        {
            string strColumn = string.Empty;
            if (string.IsNullOrEmpty(_strColumnName))
                throw new ArgumentNullException("ColumnName", "ColumnName must be a valid value");

            if (!string.IsNullOrEmpty(Table.AliasName))
            {
                strColumn = Table.AliasName + ".";
            }
            else if (!string.IsNullOrEmpty(Table.TableName))
            {
                strColumn = HelperStringFormater.FormatEntity(Table.TableName) + ".";
            }

            strColumn += HelperStringFormater.FormatEntity(_strColumnName);
            // The column alias is appended as given, without FormatEntity, so "Id" with alias
            // "Key" ends in " as Key".
            if (!string.IsNullOrEmpty(_strAlias))
                strColumn += " as " + _strAlias;

            return strColumn;

        }
    }
}
