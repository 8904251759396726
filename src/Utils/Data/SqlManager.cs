/*
 * Base for running one command whose text and type come from a subclass through Text and
 * CommandType. It either uses a caller's connection or creates one from a provider name and
 * connection string, and only a connection it created is closed after each call or disposed.
 * Parameters go onto a single command object that persists across executions, so they accumulate
 * and their values can be read afterwards through the indexers. Each Execute method locks on the
 * connection, opens it if needed, sets text and type, runs, maps SqlException errors to this
 * library's exception types, then closes an owned connection.
 */
namespace Utils.Data
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
	
    public abstract class SqlManager : IDisposable
    {
        private DbConnection _connection;
        private DbCommand _command;
        /// <summary>
        /// True only when this object created the connection; CloseConnection, ExecuteDataReader
        /// and Dispose act on the connection only then.
        /// </summary>
        private bool _isConnectionCreated;

        #region constructors
        /// <summary>
        /// A caller's connection is never closed or disposed here: if it is closed, the first
        /// Execute opens it and it stays open afterwards.
        /// </summary>
        public SqlManager(DbConnection connection)
        {
            _connection = connection;
            _isConnectionCreated = false;
            _command = _connection.CreateCommand();
        }
        /// <summary>
        /// The connection comes from the provider factory, e.g. "System.Data.SqlClient" gives a
        /// SqlConnection, and is opened lazily by the first Execute.
        /// </summary>
        public SqlManager(string connectionString, string providerInvariantName)
        {
            _connection = DbProviderFactories.GetFactory(providerInvariantName).CreateConnection();
            _connection.ConnectionString = connectionString;
            _isConnectionCreated = true;
            _command = _connection.CreateCommand();
        }
        public SqlManager(string connectionString)
            : this(connectionString, "System.Data.SqlClient")
        {
        }
        /// <summary>
        /// Leaves connection and command null, so Connection must be set before AddParameter or any
        /// Execute; its setter then creates the command.
        /// </summary>
        public SqlManager()
        {
        }
        #endregion
        
        protected abstract CommandType CommandType
        {
            get;
        }

        /// <summary>
        /// Read at every execution and copied into the command, so a subclass may return a
        /// different value between calls.
        /// </summary>
        protected abstract string Text
        {
            get;
        }

        public DbConnection Connection
        {
            get { return _connection; }
            set 
            {
                _connection = value;
                // Replacing the connection keeps the existing command and its parameters, and
                // moves that command to the new connection.
                if (_command == null && value != null)
                {
                    // Only the parameterless constructor leaves _command null, so this is where
                    // such an instance gets its command.
                    _command = _connection.CreateCommand();
                }
                else if (_command != null)
                {
                    _command.Connection = value;
                }
            }
        }

        public DbCommand Command
        {
            get { return _command; }
            // A replacing command drops every parameter added so far, including any a subclass
            // added in its constructor.
            set { _command = value; }
        }


        public void AddParameter(String Name, object value)
        {
            AddParameter(Name, null, value, ParameterDirection.Input);
        }

        public void AddParameter(String Name, object value, ParameterDirection direction)
        {
            AddParameter(Name, null, value, direction);
        }

        public void AddParameter(String Name, object value, DbType type)
        {
            AddParameter(Name, type, value, ParameterDirection.Input);
        }

        /// <summary>
        /// A null value is sent as DBNull.Value, which ADO.NET uses for SQL NULL; a null type
        /// leaves DbType to be inferred from the value. Parameters stay on the command across
        /// executions, so one instance accumulates them.
        /// </summary>
        public virtual void AddParameter(String Name, DbType? type, object value, ParameterDirection direction)
        {
            DbParameter param = Command.CreateParameter();
            param.ParameterName = Name;
            if (type != null)
            {
                param.DbType = type.Value;
            }
            if (value == null)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value;
            }
            param.Direction = direction;
            _command.Parameters.Add(param);
        }

        public virtual void ExecuteDataTable(DataTable dataTable)
        {
            // Serialises every Execute that locks this same connection object, across all
            // instances sharing it.
            lock (_connection)
            {
                try
                {
                    OpenConnection();

                    _command.CommandText = Text;
                    _command.CommandType = CommandType;

                    // The factory is found from the connection's namespace, e.g. a SqlConnection
                    // gives "System.Data.SqlClient", its provider invariant name.
                    DbProviderFactory factory = DbProviderFactories.GetFactory(Connection.GetType().Namespace);
                    DbDataAdapter da = factory.CreateDataAdapter();
                    da.SelectCommand = _command;
                    da.Fill(dataTable);
                }
                catch (Exception e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    // Runs on success and failure alike; it closes an owned connection only.
                    CloseConnection();
                }
            }
        }

        public virtual object ExecuteScaler()
        {
            lock (_connection)
            {
                try
                {
                    OpenConnection();

                    _command.CommandText = Text;
                    _command.CommandType = CommandType;

                    // The scalar is fetched before finally runs, so closing an owned connection
                    // does not affect it.
                    return _command.ExecuteScalar();
                }
                catch (Exception e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        public virtual void ExecuteNonQuery()
        {
            lock (_connection)
            {
                try
                {
                    OpenConnection();

                    _command.CommandText = Text;
                    _command.CommandType = CommandType;

                    _command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        public virtual void ExecuteDataObject(IDataLoader dataObject)
        {
            lock (_connection)
            {
                try
                {
                    OpenConnection();

                    _command.CommandText = Text;
                    _command.CommandType = CommandType;

                    // The reader is closed here, which leaves a caller's connection open;
                    // CloseConnection in finally closes an owned connection.
                    using (DbDataReader reader = _command.ExecuteReader())
                        dataObject.LoadObject(reader);
                }
                catch (Exception e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// No finally: the caller must close the reader. For an owned connection, closing the
        /// reader also closes the connection; if no reader is made, the catch closes it.
        /// </summary>
        public virtual DbDataReader ExecuteDataReader()
        {
            lock (_connection)
            {
                try
                {
                    OpenConnection();

                    _command.CommandText = Text;
                    _command.CommandType = CommandType;
                    if (_connection.State == ConnectionState.Open && _isConnectionCreated)
                    {
                        return _command.ExecuteReader(CommandBehavior.CloseConnection);
                    }
                    else
                    {
                        return _command.ExecuteReader();
                    }
                }
                catch (Exception e)
                {
                    CloseConnection();
                    throw TranslateException(e);
                }
            }
        }

        /// <summary>
        /// Reads a parameter value by name after execution, such as an output or return value; the
        /// name must be one added through AddParameter.
        /// </summary>
        public object this[string outParamName]
        {
            get { return _command.Parameters[outParamName].Value; }
        }
        public object this[int outParamIndex]
        {
            get { return _command.Parameters[outParamIndex].Value; }
        }

        /// <summary>
        /// Virtual so a subclass can map other errors; anything that is not a SqlException comes
        /// back unchanged and is rethrown as is.
        /// </summary>
        protected virtual Exception TranslateException(Exception e)
        {
            if (e is SqlException)
            {
                return TranslateSqlException((SqlException)e);
            }
            return e;
        }
        /// <summary>
        /// Every SqlException comes back wrapped, never as itself, with its message copied and the
        /// original kept as InnerException, so its Number stays reachable.
        /// </summary>
        protected Exception TranslateSqlException(SqlException e)
        {
            Exception newException;
            switch (e.Number)
            {
                case 547: // Foreign Key Violation
                    newException = new SqlForeignKeyException(e.Message, e);
                    break;
                case 2627: // Unique Constraint Violation
                case 2601: // Cannot Insert duplicate key row in object with unique index
                    newException = new SqlUniqueConstraintException(e.Message, e);
                    break;
                case 18456: // Login Failed
                case 4060:  // Change database failed , Server dosent exsist or unallowed access 
                    newException = new SqlLoginException(e.Message, e);
                    break;
                default:
                    newException = new SqlBaseException(e.Message, e);
                    break;
            }
            return newException;
        }

        protected void CloseConnection()
        {
            // A caller's connection is left open even if OpenConnection opened it.
            if (_connection.State == ConnectionState.Open && _isConnectionCreated)
            {
                _connection.Close();
            }
        }

        protected void OpenConnection()
        {
            // Opens only when not already open, so a connection opened earlier, by the caller or a
            // prior call, is reused as is.
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
        }

        /// <summary>
        /// Disposes only an owned connection; the command is not disposed, and a caller's
        /// connection stays with the caller.
        /// </summary>
        public void Dispose()
        {
            if (_isConnectionCreated)
            {
                _connection.Dispose();
            }
        }
    }
}
