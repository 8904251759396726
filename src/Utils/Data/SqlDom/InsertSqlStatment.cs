/*
 * Builds an INSERT statement from a table and a column/value collection, and passes parameter
 * creation to that collection.
 */
using System;

namespace Utils.Data.SqlDom
{
    public class InsertSqlStatment:SqlStatment
    {
        private SqlTable _table = new SqlTable();

        public SqlTable Table
        {
            get { return _table; }
            set { _table = value; }
        }

        private SqlValueCollection _values = new SqlValueCollection();
        public SqlValueCollection Values
        {
            get { return _values; }
            set { _values = value; }
        }

        public override string ToString()
        {
            // SqlValueCollection.ToString reads its first item without a check, so an empty
            // collection is refused here with its own message.
            if (_values.Count == 0)
                throw new Exception("No Values To Create insert statment");
            return "INSERT INTO " + Table.ToString() + " " + _values.ToString();
        }

        internal override void GetParams(System.Data.Common.DbCommand command)
        {
            this.Values.GetParams(command);
        }
    }
}
