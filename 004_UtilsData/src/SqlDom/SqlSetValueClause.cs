using System.Collections;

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
            set
            {
                _value.Value = value;
                _value.Key = HelperStringFormater.FormatParam(Column.ColumnName);
            }
        }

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
            return Column.ToString() + " = " + HelperStringFormater.IfStringAddQuates(_value.Value.ToString());
        }
    }
}
