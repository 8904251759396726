/*
 * Collects column assignments for a SET list and adds one command parameter per assignment. Each
 * Add copies the collection's current UseInlineValues onto the item, so changing the flag later
 * leaves items already added as they were.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data.Common;

namespace Utils.Data.SqlDom
{
    public class SqLSetCollection : CollectionBase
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
            SqlSetValueClause item = new SqlSetValueClause(Column, Value);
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
        /// List[0] is read without a check, so an empty collection throws
        /// ArgumentOutOfRangeException; two items render as "SET a = k1 , b = k2".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SET ");
            builder.Append(List[0].ToString());
            for (int iLoop = 1; iLoop < Count; iLoop++)
            { 
                builder.Append(" , ");
                builder.Append(List[iLoop].ToString());
            }
            return builder.ToString();
        }

        /// <summary>
        /// Adds a parameter for every SqlSetValueClause whatever its inline setting; UniqueKey may
        /// rename a clause's key to avoid a clash, and that clause's ToString prints the renamed
        /// key afterwards, so calling this before ToString keeps the two in step.
        /// </summary>
        internal void GetParams(DbCommand command)
        {
            foreach (object item in this)
            {
                if (item is SqlSetValueClause)
                {
                    SqlSetValueClause clause = item as SqlSetValueClause;
                    DbParameter param = command.CreateParameter();
                    param.ParameterName = clause.UniqueKey(command);
                    param.Value = HelperStringFormater.IfNullReturnDBNull(clause.Entry.Value);
                    command.Parameters.Add(param);
                }
            }
        }
    }
}
