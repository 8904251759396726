/*
 * Holds a list of parameter definitions and a single WHERE condition written as "( column operator
 * value )". A condition keeps its value in a DictionaryEntry whose key is a parameter name derived
 * from the column name; ToString writes that key as a placeholder, or, with UseInlineValues, the
 * value itself as SQL literal text. The internal Entry property lets collection code read and
 * rename the key, and the text then uses the new name.
 */
namespace Utils.Data.SqlDom
{
    using System;
	using System.Text;
    using System.Collections;

    public class SqlParamsCollection : System.Collections.CollectionBase
    {
        public void Add(string ParamName, System.Data.SqlDbType dbType, int Size)
        {
            InnerList.Add(new SqlParameter(ParamName, dbType, Size));
        }
        public void Add(string ParamName, System.Data.SqlDbType dbType, int Size, bool IsOutput)
        {
            SqlParameter param = new SqlParameter(ParamName, dbType, Size);
            param.IsOutput = IsOutput;
            InnerList.Add(param);
        }
        public void Add(string ParamName, System.Data.SqlDbType dbType, int Size, object defaultValue)
        {
            InnerList.Add(new SqlParameter(ParamName, dbType, Size, defaultValue));
        }
        public void Add(string ParamName, System.Data.SqlDbType dbType)
        {
            InnerList.Add(new SqlParameter(ParamName, dbType));
        }
        public void Add(string ParamName, System.Data.SqlDbType dbType, object defaultValue)
        {
            InnerList.Add(new SqlParameter(ParamName, dbType, defaultValue));
        }
        public void Add(string ParamName, System.Data.SqlDbType dbType, bool IsOutput)
        {
            SqlParameter param = new SqlParameter(ParamName, dbType);
            param.IsOutput = IsOutput;
            InnerList.Add(param);
        }
        public void Add(SqlParameter param)
        {
            InnerList.Add(param);
        }

        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            // Item zero is read unchecked, so ToString needs at least one item; two items A and B
            // give "A\n , B\n".
            ret.Append(InnerList[0].ToString());
            ret.Append("\n");
            // Skip the first item
            for (int x = 1; x < Count; x++)
            {
                ret.Append(" , ");
                ret.Append(InnerList[x].ToString() + "\n");
            }
            return ret.ToString();
        }

    }
    public class SqlWhereClause
    {
        bool _useInlineValues;
        SqlCondition _Condition;
        SqlColumn _Column = new SqlColumn();

        System.Collections.DictionaryEntry _entry;

        public SqlWhereClause(string ColumnName, SqlCondition Condition, Object Value)
        {
            _Column = new SqlColumn(ColumnName);
            _Condition = Condition;
            // The parameter name comes from the column name, e.g. "Price" gives "@Price". Two
            // conditions on the same column in one statement share that name until
            // SqlWhereCollection.GetParamns renames the later one.
            _entry = new DictionaryEntry(HelperStringFormater.FormatParam(ColumnName), Value);
            _useInlineValues = false;
        }
        public SqlWhereClause(string ColumnName, string TableName, SqlCondition Condition, Object Value)
        {
            _Column = new SqlColumn(ColumnName);
            // Only the column name feeds the parameter name, so Orders.Price and Items.Price both
            // give "@Price".
            _Column.Table = new SqlTable(TableName);
            _Condition = Condition;
            _entry = new DictionaryEntry(HelperStringFormater.FormatParam(ColumnName), Value);
            _useInlineValues = false;
        }

        public SqlWhereClause(string ColumnName, Object Value)
        {
            _Column = new SqlColumn(ColumnName);
            _Condition = SqlCondition.Equal;
            _entry = new DictionaryEntry(HelperStringFormater.FormatParam(ColumnName), Value);
        }

        public SqlWhereClause(SqlColumn Column, SqlCondition Condition, Object Value)
        {
            _Column = Column;
            _Condition = Condition;
            // FormatParam trims spaces and operator or bracket characters from both ends, e.g.
            // "[Price]" gives "@Price".
            _entry = new DictionaryEntry(HelperStringFormater.FormatParam(Column.ColumnName), Value);
        }

        public SqlWhereClause(SqlColumn Column, Object Value)
        {
            _Column = Column;
            _Condition = SqlCondition.Equal;
            _entry = new DictionaryEntry(HelperStringFormater.FormatParam(Column.ColumnName), Value);
        }

        public SqlColumn Column
        {
            get
            {
                return _Column;
            }
            set
            {
                // The stored parameter name is not updated here; it follows a new column only when
                // Value is next set.
                _Column = value;
            }
        }

        public SqlCondition Condition
        {
            get
            {
                return _Condition;
            }
            set
            {
                _Condition = value;
            }
        }

        public object Value
        {
            get
            {
                return _entry.Value;
            }
            set
            {
                // Setting Value re-derives the key from the current column, so a name changed
                // through Entry goes back to the column's, e.g. "@Price".
                _entry.Key = HelperStringFormater.FormatParam(_Column.ColumnName);
                _entry.Value = value;
            }
        }

        /// <summary>
        /// Off unless set, so conditions are written with placeholders by default.
        /// </summary>
        public bool UseInlineValues
        {
            get { return _useInlineValues; }
            set { _useInlineValues = value; }
        }

        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append("( ");
            ret.Append(_Column.ToString() + " ");
            ret.Append(Enums.ToString(_Condition));

            ret.Append(" ");

            // Inline mode puts the value's text in the SQL through IfStringAddQuates: text made
            // only of digits is written bare, e.g. 42 gives 42, and anything else is quoted with
            // inner quotes doubled, e.g. O'Brien gives 'O''Brien' and 3.5 gives '3.5'.
            if (!UseInlineValues)
            {
                ret.Append(_entry.Key);
            }
            else
            {
                ret.Append(HelperStringFormater.IfStringAddQuates(_entry.Value.ToString()));
            }
            ret.Append(" )");
            return ret.ToString();
        }

        /// <summary>
        /// Internal so code in this assembly can read the name and value for binding and store a
        /// renamed key; ToString writes whatever key is stored.
        /// </summary>
        internal DictionaryEntry Entry
        {
            get { return _entry; }
            set { _entry = value; }
        }
    }
}
