/*
 * Runs a stored procedure by name: CommandType is StoredProcedure and the command text is
 * ProcedureName. Every constructor adds a @ReturnValue parameter with ReturnValue direction before
 * any other parameter, so after an execution ReturnValue reads the procedure's return code from
 * it.
 */
namespace Utils.Data
{
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;

    public class SqlStoredProcedureManager : SqlManager
    {
        private const string _ReturnValue = "@ReturnValue";

        private string _procName;

        #region constructors

        public SqlStoredProcedureManager(DbConnection connection)
            : base(connection)
        {
            // Added first, so it is index 0 for the int indexer while Command is not replaced.
            AddParameter(_ReturnValue, "", ParameterDirection.ReturnValue);
        }
        public SqlStoredProcedureManager(string connectionString, string providerInvariantName)
            : base(connectionString, providerInvariantName)
        {
            AddParameter(_ReturnValue, "", ParameterDirection.ReturnValue);
        }
        public SqlStoredProcedureManager(string connectionString)
            : base(connectionString)
        {
            AddParameter(_ReturnValue, "", ParameterDirection.ReturnValue);
        }

        #endregion

        public string ProcedureName
        {
            get { return _procName; }
            set { _procName = value; }
        }

        public object ReturnValue
        {
            get
            {
                DbParameter retParam;
                retParam = Command.Parameters[_ReturnValue];
                if (retParam != null)
                {
                    return retParam.Value;
                }
                else
                {
                    return null;
                }
            }
        }

        protected override CommandType CommandType
        {
            get { return CommandType.StoredProcedure; }
        }

        protected override string Text
        {
            // Read at each execution, so one instance can run several procedures in turn, all
            // sharing the parameters already added.
            get { return _procName; }
        }
    }
}
