/*
 * Builds a DELETE statement from a table and an optional WHERE collection, and passes parameter
 * creation to that collection.
 */
using System.Text;

namespace Utils.Data.SqlDom
{
    public class DeleteSqlStatment:SqlStatment
    {
        private SqlWhereCollection _where = new SqlWhereCollection();
        public SqlWhereCollection Where
        {
            get { return _where; }
        }

        private SqlTable _table = new SqlTable();
        public SqlTable Table
        {
            get { return _table; }
            set { _table = value; }
        }

        public DeleteSqlStatment()
        {
            // The collection writes its own " WHERE " keyword and uses parameters rather than
            // literals, which GetParams then adds to the command.
            Where.UseWhereWord = true;
            Where.UseInlineValues = false;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append("DELETE FROM ");
            str.Append(Table.ToString());
            str.Append(" ");
            // With no conditions the text is only "DELETE FROM " and the table, which targets
            // every row.
            if (_where.Count > 0)
            {
                str.Append(Where.ToString());
            }

            return str.ToString();
        }

        internal override void GetParams(System.Data.Common.DbCommand command)
        {
            Where.GetParamns(command);
        }
    }
}
