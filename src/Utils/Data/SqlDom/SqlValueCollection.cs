/*
 * SqlValueCollection renders the column list and VALUES list of an INSERT and supplies its
 * parameters; SqlOnClause renders an equality join condition between two columns. Each Add copies
 * the collection's UseInlineValues onto the item at that moment.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data.Common;

namespace Utils.Data.SqlDom
{
    public class SqlValueCollection:CollectionBase
    {
        private bool _useInlineValues;
        public bool UseInlineValues
        {
            get { return _useInlineValues; }
            set { _useInlineValues = value; }
        }

        public int Add(SqlSetValueClause item)
        {
            item.UseInlineValues = _useInlineValues;
            return InnerList.Add(item);
        }

        public int Add(SqlColumn Column, object Value)
        {
            SqlSetValueClause item = new SqlSetValueClause(Column,Value);
            item.UseInlineValues = _useInlineValues;
            return InnerList.Add(item);
        }

        public int Add(string ColumnName, object Value)
        {
            SqlSetValueClause item = new SqlSetValueClause(ColumnName, Value);
            item.UseInlineValues = _useInlineValues;
            return InnerList.Add(item);
        }

        /// <summary>
        /// Builds the column and value lists side by side so positions match; the first item is
        /// written before the loop so " , " falls only between items. Columns A and B give "( A ,
        /// B) Values( kA , kB) ", where kA and kB are the clauses' keys, or formatted literals when
        /// UseInlineValues is set. An empty collection throws at List[0].
        /// </summary>
        public override string ToString()
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            columns.Append("( ");
            values.Append("( ");
            SqlSetValueClause clause = (SqlSetValueClause)List[0];
            columns.Append(clause.Column.ToString());
            // The collection's flag at render time decides here, not the flag each item copied on
            // Add.
            if (this.UseInlineValues)
            {
                values.Append(HelperStringFormater.FormatInlineValue(clause.Entry.Value));
            }
            else
            {
                values.Append(clause.Entry.Key.ToString());
            }
            for (int iLoop = 1; iLoop < Count; iLoop++)
            {
                columns.Append(" , ");
                values.Append(" , ");
                clause = (SqlSetValueClause)List[iLoop];
                columns.Append(clause.Column.ToString());
                if (this.UseInlineValues)
                {
                    values.Append(HelperStringFormater.FormatInlineValue(clause.Entry.Value));
                }
                else
                {
                    values.Append(clause.Entry.Key.ToString());
                }
            }
            columns.Append(") Values");
            values.Append(") ");

            return columns.ToString() + values.ToString();
        }


        internal void GetParams(DbCommand command)
        {
            // With inline values the literals are already in the text, so no parameters are added.
            if (this.UseInlineValues)
                return ;

            foreach (object item in this)
            {
                if (item is SqlSetValueClause)
                {
                    SqlSetValueClause clause = item as SqlSetValueClause;
                    DbParameter param = command.CreateParameter();
                    // UniqueKey may rename the clause's key to avoid a name already on the
                    // command; ToString prints that renamed key, so the parameters go on before
                    // the text is built.
                    param.ParameterName = clause.UniqueKey(command);
                    param.Value = HelperStringFormater.IfNullReturnDBNull(clause.Entry.Value);
                    command.Parameters.Add(param);
                }
            }
        }
    }


    public class SqlOnClause
    {
        private SqlColumn _column1;
        private SqlColumn _column2;


        public SqlColumn Column1
        {
            get { return _column1; }
            set { _column1 = value; }
        }

        public SqlColumn Column2
        {
            get { return _column2; }
            set { _column2 = value; }
        }

        public SqlOnClause(SqlColumn column1,SqlColumn column2)
        {
            _column1 = column1;
            _column2 = column2;
        }


        /// <summary>
        /// Both columns must be set; columns rendering as x and y give " ON x = y", with a leading
        /// space.
        /// </summary>
        public override string ToString()
        {
            return " ON " + Column1.ToString() + " = " + Column2.ToString();
        }
    }
}
