/*
 * Pairs a column with a value and a parameter key derived from the column name by FormatParam. It
 * renders as "column = key", or as "column = literal" when UseInlineValues is set, and the owning
 * collections read Entry to create command parameters.
 */
using System.Collections;
using System.Data.Common;

namespace Utils.Data.SqlDom
{
    public class SqlSetValueClause
    {
        public SqlSetValueClause(SqlColumn Column,object Value)
        {
            _column = Column;
            _value = new DictionaryEntry(HelperStringFormater.FormatParam(Column.ColumnName), Value);
            _useInlineValues = false;
        }

        public SqlSetValueClause(string ColumnName,object value)
        {
            _column = new SqlColumn(ColumnName);
            _value = new DictionaryEntry(HelperStringFormater.FormatParam(ColumnName), value);
            _useInlineValues = false;
        }

        SqlColumn _column;
        public SqlColumn Column
        {
            get { return _column; }
            set { _column = value; }
        }

        DictionaryEntry _value;
        internal DictionaryEntry Entry
        {
            get { return _value; }
        }

        public object Value
        {
            get { return _value.Value; }
            // Resets the key to the formatted column name, dropping any suffix UniqueKey added
            // earlier.
            set
            {
                _value.Value = value;
                _value.Key = HelperStringFormater.FormatParam(Column.ColumnName);
            }
        }

        /// <summary>
        /// Renames the key when the command already holds it (key0, key1, ...), as
        /// SqlWhereCollection does, so that ToString names the new key.
        /// </summary>
        internal string UniqueKey(DbCommand command)
        {
            string key = _value.Key.ToString();
            // The first test uses the bare key, and each retry appends the counter to the original
            // key, so with "K" and "K0" both taken the result is "K1", never "K01".
            for (int x = 0; command.Parameters.Contains(key); x++)
                key = _value.Key.ToString() + x.ToString();
            _value.Key = key;
            return key;
        }

        /// <summary>
        /// False after either constructor; the collections overwrite it with their own setting on
        /// Add.
        /// </summary>
        bool _useInlineValues;
        public bool UseInlineValues
        {
            get { return _useInlineValues; }
            set { _useInlineValues = value; }
        }

        public override string ToString()
        {
            if (!UseInlineValues)
            {
                return Column.ToString() + " = " + _value.Key.ToString();
            }
            return Column.ToString() + " = " + HelperStringFormater.FormatInlineValue(_value.Value);
        }
    }
}
