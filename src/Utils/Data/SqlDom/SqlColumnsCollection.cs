/*
 * Builds the comma-separated column list for a SELECT or an ORDER BY clause. In order-by mode,
 * chosen at construction, a second list holds one sort direction per column at the same index;
 * every Add fills it, Clear and Remove trim it, and ToString appends each direction right after
 * its column. Adds that take only a column default the direction to ascending, and the all-columns
 * entries are refused in that mode. UserAliases switches the writer to ToAliasedString for
 * SqlColumn entries.
 */
namespace Utils.Data.SqlDom
{
    using System;
	using System.Text;

    public class SqlColumnsCollection : System.Collections.CollectionBase
    {
        bool _useAliases = false;
        /// <summary>
        /// Fixed at construction; it decides whether orderbys exists and whether it is kept in step
        /// with the columns.
        /// </summary>
        bool _isInOrderby = false;
        /// <summary>
        /// Directions aligned by index with List; null unless the collection was built in order-by
        /// mode.
        /// </summary>
        private System.Collections.Generic.List<SqlOrderByType> orderbys;

        public SqlColumnsCollection()
        {
        }
        public SqlColumnsCollection(bool OrderBy)
        {
            _isInOrderby = OrderBy;
            if (OrderBy)
           	 orderbys = new System.Collections.Generic.List<SqlOrderByType>();
        }
        /// <summary>
        /// When set, every column is written with ToAliasedString.
        /// </summary>
        public bool UserAliases
        {
            get { return _useAliases; }
            set { _useAliases = value; }
        }
        /// <summary>
        /// Column-only Adds record ascending in order-by mode so the direction list never falls
        /// behind the column list.
        /// </summary>
        public int Add(SqlColumn Column)
        {
            if (_isInOrderby)
            	orderbys.Add(SqlOrderByType.Assending);

            return List.Add(Column);
        }
        public int Add(string ColumName)
        {
            if (_isInOrderby)
            	orderbys.Add(SqlOrderByType.Assending);

            return List.Add(new SqlColumn(ColumName));
        }
        public int Add(string ColumnName, string TableName)
        {
            if (_isInOrderby)
            	orderbys.Add(SqlOrderByType.Assending);

            return List.Add(new SqlColumn(ColumnName, TableName, String.Empty));
        }

        /// <summary>
        /// Needs order-by mode: only the OrderBy constructor creates orderbys, so on any other
        /// collection this throws before the column is added.
        /// </summary>
        public int Add(SqlColumn Column, SqlOrderByType type)
        {
            orderbys.Add(type);
            return List.Add(Column);
        }
        public int Add(string ColumName, SqlOrderByType type)
        {
            orderbys.Add(type);
            return List.Add(new SqlColumn(ColumName));
        }
        public int Add(string ColumnName, string TableName, SqlOrderByType type)
        {

            orderbys.Add(type);
            return List.Add(new SqlColumn(ColumnName, TableName, String.Empty));
        }

        /// <summary>
        /// Clear, Remove and RemoveAt take the directions with the columns, so the two lists stay in
        /// step.
        /// </summary>
        protected override void OnClearComplete()
        {
            if (_isInOrderby)
                orderbys.Clear();
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            if (_isInOrderby)
                orderbys.RemoveAt(index);
        }

        /// <summary>
        /// No direction is pushed here, since order-by mode is refused first.
        /// </summary>
        public int AddAll()
        {
            if (_isInOrderby)
                throw new InvalidOperationException("Cannot add all to an order by clause");

            return List.Add(new SqlAllColumns());
        }
        public int AddAll(string TableName)
        {
            if (_isInOrderby)
                throw new InvalidOperationException("Cannot add all to an order by clause");

            return List.Add(new SqlAllColumns(TableName));
        }

        public override string ToString()
        {
            // An empty collection gives an empty string, with no keyword or comma.
            if (Count > 0)
            {
                if (!UserAliases)
                {
                    StringBuilder ret = new StringBuilder();
                    // Items are joined by a bare comma, e.g. two columns give their texts as A,B
                    // with no spaces, and in order-by mode each text is followed directly by its
                    // direction's text from Enums.ToString.
                    ret.Append(List[0].ToString());
                    if(_isInOrderby)
                        ret.Append(Enums.ToString(orderbys[0] ));


                    // Skip the first item
                    for (int x = 1; x < Count; x++)
                    {
                        ret.Append(",");
                        ret.Append(List[x].ToString());
                        if(_isInOrderby)
                            ret.Append(Enums.ToString(orderbys[x] ));
                    }
                    return ret.ToString();
                }
                else
                {
                    StringBuilder ret = new StringBuilder();
                    // Only SqlColumn items have an aliased form; other items, such as the
                    // all-columns marker, fall back to ToString.
                    SqlColumn first = List[0] as SqlColumn;
                    ret.Append(first != null ? first.ToAliasedString() : List[0].ToString());
                    if(_isInOrderby)
                        ret.Append(Enums.ToString(orderbys[0] ));


                    // Skip the first item
                    for (int x = 1; x < Count; x++)
                    {
                        ret.Append(",");
                        SqlColumn column = List[x] as SqlColumn;
                        if (column != null)
                        {
                            ret.Append(column.ToAliasedString());
                        }
                        else
                        {
                            ret.Append(List[x].ToString());
                        }

                        if(_isInOrderby)
                            ret.Append(Enums.ToString(orderbys[x] ));
                    }
                    return ret.ToString();
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Marker for * or table.*; it is not a SqlColumn, so the aliased writer uses its ToString.
        /// </summary>
        private struct SqlAllColumns
        {
            string _table;
            public SqlAllColumns(string Table)
            {
                _table = Table;
            }
            public string TableName
            {
                get { return _table; }
            } 
            public override string ToString()
            {
                // e.g. table Orders gives "[Orders].* " after FormatEntity adds brackets; a null
                // or empty table gives " * ". The surrounding spaces are part of the output.
                if (!string.IsNullOrEmpty(_table))
                {
                    return HelperStringFormater.FormatEntity(_table) + ".* ";
                }
                return " * ";
            }
        }
    }
}
