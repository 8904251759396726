/*
 * Runs a collection of SqlDom statements as one text command through the SqlManager base, passing
 * its constructor arguments straight through.
 */
using System.Data;
using System.Data.Common;
using Utils.Data.SqlDom;

namespace Utils.Data
{
    public class SqlStatmentManager:SqlManager 
    {
        private SqlStatmentCollection _statments = new SqlStatmentCollection();

        public SqlStatmentManager(DbConnection connection) : base(connection) { }
        public SqlStatmentManager(string connectionString) : base(connectionString) { }
        public SqlStatmentManager(string connectionString, string providerInvariantName) : base(connectionString, providerInvariantName) { }

        protected override CommandType CommandType
        {
            get { return CommandType.Text; }
        }

        protected override string Text
        {
            get
            {
                // Each statement adds its parameters to the inherited Command before the text is
                // built, since GetParams may rename keys that the statements' ToString then
                // prints; every read of Text adds the parameters again.
                foreach (SqlStatment statment in this._statments)
                {
                    statment.GetParams(this.Command);
                }
                return _statments.ToString();
            }
        }

        public SqlStatmentCollection Statments
        {
            get { return _statments;}
        }
    }
}
