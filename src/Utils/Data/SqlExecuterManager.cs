namespace Utils.Data
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Reflection;
    using System.Collections;
    using Utils.Data.SqlDom;

    /// <summary>
    /// Runs SqlStatment objects on one shared connection, optionally inside a transaction it holds
    /// until replaced or rolled back.
    /// </summary>
    public class SqlExecuterManager
    {
        private DbConnection _connection;
        private DbProviderFactory _factory;
        private DbTransaction _transcation;

        public SqlExecuterManager(DbConnection connection)
        {
            _connection = connection;
            // The provider namespace is taken from the connection's type name with its last
            // segment cut off, e.g. "System.Data.SqlClient.SqlConnection" gives
            // "System.Data.SqlClient". This relies on the connection type not overriding ToString.
            string connectionTypeName = _connection.ToString();
            int point = connectionTypeName.LastIndexOf(".");
            _factory = DbProviderFactories.GetFactory(connectionTypeName.Substring(0, point));
            _transcation = null;
        }

        /// <summary>
        /// Opens the connection if needed and hands the transaction to the caller without storing
        /// it; pass it to BeginTransaction(DbTransaction) on each manager that should share it.
        /// </summary>
        public DbTransaction CreateCrossManagerTransaction()
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();
            return _connection.BeginTransaction();
        }

        public void BeginTransaction()
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();
            // Every later command from CreateCommand is enlisted in this transaction until it is
            // replaced or rolled back.
            _transcation = _connection.BeginTransaction();
        }

        public void BeginTransaction(DbTransaction transaction)
        {
            // A transaction from another connection would fail when the command runs, so it is
            // refused here.
            if (transaction.Connection != _connection)
            {
                throw new Exception("Connection Missmatch, this connection is not the same as the used connection");
            }
            _transcation = transaction;
        }

        public void RollBack()
        {
            // Throws if no transaction was begun. The stored transaction is cleared, so later
            // commands run on their own.
            _transcation.Rollback();
            _transcation = null;
        }

        public DbConnection Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                _connection = value;
            }
        }


        public Object ExecuteScaler(SqlStatment statment)
        {
            // The command is built before taking the lock, so the statement's parameters are read
            // outside it.
            DbCommand command = CreateCommand(statment);
            // Locking on the connection serialises every manager sharing it, because one
            // connection runs one command at a time.
            lock (_connection)
            {
                bool bShouldCloseConnection = false;
                try
                {
                    // The connection is closed afterwards only if this call opened it. A
                    // connection the caller opened, e.g. for a transaction, stays open.
                    if (_connection.State != ConnectionState.Open)
                    {
                        _connection.Open();

                        // It was not open so flage it 
                        bShouldCloseConnection = true;
                    }

                    return command.ExecuteScalar();
                }
                catch (SqlException e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    // Get return value , if any
                    statment.GetDataFromParam(null, command.Parameters);
                    if (bShouldCloseConnection)
                    {
                        _connection.Close();
                    }
                }
            }
        }

        public void ExecuteDataTable(SqlStatment statment, DataTable dataTable)
        {
            DbCommand command = CreateCommand(statment);

            // The adapter comes from the provider factory found in the constructor, so it matches
            // the connection type.
            DbDataAdapter da = _factory.CreateDataAdapter();
            lock (_connection)
            {
                bool bShouldCloseConnection = false;
                try
                {
                    if (_connection.State != ConnectionState.Open)
                    {
                        _connection.Open();

                        // It was not open so flage it 
                        bShouldCloseConnection = true;
                    }

                    // Create the data adapter
                    da.SelectCommand = command;
                    // Fill appends rows to the given table and does not clear it first.
                    da.Fill(dataTable);
                }
                catch (SqlException e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    // Get return value , if any
                    statment.GetDataFromParam(null, command.Parameters);
                    if (bShouldCloseConnection)
                    {
                        _connection.Close();
                    }
                }
            }
        }

        public void ExecuteNonQuery(SqlStatment statment)
        {
            DbCommand command = CreateCommand(statment);
            lock (_connection)
            {
                bool bShouldCloseConnection = false;
                try
                {
                    if (_connection.State != ConnectionState.Open)
                    {
                        _connection.Open();

                        // It was not open so flage it 
                        bShouldCloseConnection = true;
                    }

                    command.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    // Get return value , if any
                    statment.GetDataFromParam(null,command.Parameters);
                    if (bShouldCloseConnection)
                    {
                        _connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The Object Must be a DataEntity or a colleciton of DataEntities
        /// </summary>
        /// <param name="statment"></param>
        /// <param name="EntityObject">DataEntity or a Collection of dataEntities</param>
        public void ExecuteObject(SqlStatment statment, Object EntityObject)
        {
            // Make sure the Object is has the DataEntity Attribute
            DataEntityAttribute entity = (DataEntityAttribute)Attribute.GetCustomAttribute(EntityObject.GetType(), typeof(DataEntityAttribute));
            if (entity == null)
            {
                throw new Exception("Object type not supported");
            }
            bool bShouldCloseConnection = false;
            DbDataReader reader = null;
            DbCommand command = CreateCommand(statment);
            lock (_connection)
            {
                try
                {
                    if (_connection.State != ConnectionState.Open)
                    {
                        _connection.Open();
                        bShouldCloseConnection = true;
                    }

                    // Closed in finally, before output parameters are read, so the connection is free
                    // for the next command.
                    reader = command.ExecuteReader();

                    // Single Value Entity
                    if (entity.Type == DataEntityObjectType.Item)
                    {
                        // Only the first row is mapped; further rows are ignored. With no rows the
                        // object is left unchanged.
                        if (reader.Read())
                        {
                            // Get the properties in the entity object
                            PropertyInfo[] properties = EntityObject.GetType().GetProperties
                                (BindingFlags.Instance |
                                BindingFlags.Public |
                                BindingFlags.NonPublic |
                                BindingFlags.SetProperty);

                            // Loop Through the Members
                            foreach (PropertyInfo member in properties)
                            {
                                // First try to get the Field Name
                                FieldAttribute field = (FieldAttribute)Attribute.GetCustomAttribute(member, typeof(FieldAttribute));
                                if (field != null)
                                {
                                    // The indexer throws if the result has no column with the
                                    // attribute's name.
                                    object memberValue = reader[field.FieldName];
                                    SetValueToMemeber(memberValue, member, EntityObject);
                                }
                            }
                        }
                    }
                    else if (entity.Type == DataEntityObjectType.Collection)
                    {
                        // Create an instance of the object 
                        IList objectCollection = EntityObject as IList;
                        // We are not collection 
                        if (objectCollection == null)
                        {
                            throw new Exception("Object not supported");
                        }

                        // This return still passes through finally, so output parameters are read
                        // and the connection is closed.
                        if (!reader.HasRows)
                            return;

                        while (reader.Read())
                        {
                            // Create the new instance that we will fill 
                            object businessEntity = Activator.CreateInstance(entity.BusinessObjectType);

                            // Get the properties in the entity object
                            PropertyInfo[] properties = businessEntity.GetType().GetProperties
                                (BindingFlags.Instance |
                                BindingFlags.Public |
                                BindingFlags.NonPublic |
                                BindingFlags.SetProperty);
                            // Loop Throu the Members
                            foreach (PropertyInfo member in properties)
                            {
                                // First try to get the Field Name
                                FieldAttribute field = (FieldAttribute)Attribute.GetCustomAttribute(member, typeof(FieldAttribute));
                                if (field != null)
                                {
                                    // Set The value
                                    object memberValue = reader[field.FieldName];
                                    SetValueToMemeber(memberValue, member, businessEntity);
                                }
                            }
                            // Add the Fille to the collection                            
                            objectCollection.Add(businessEntity);
                        }
                    }
                }
                catch (SqlException e)
                {
                    throw TranslateException(e);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                    // Unlike the other Execute methods, the entity is passed so the statement can
                    // write output values into it.
                    statment.GetDataFromParam(EntityObject, command.Parameters);
                    // Get return value , if any
                    if (bShouldCloseConnection)
                    {
                        _connection.Close();
                    }
                }
            }
        }

        private DbCommand CreateCommand(SqlStatment statment)
        {
            DbCommand command = _connection.CreateCommand();

            // Parameters are added before the text is read, because GetParams renames a key that
            // the command already holds and the text then names the new key.
            statment.GetParams(command);
            // Set the command text
            command.CommandText = statment.ToString();
            // Set the command type
            command.CommandType = statment.StatmentType();
            // Null when no transaction is active, which runs the command on its own.
            command.Transaction = _transcation;
            return command;
        }

        private void SetValueToMemeber(object value, MemberInfo member,object EntityObject)
        {
            // Test if the value is null 
            if (Convert.IsDBNull(value))
            {
                // DBNull is a reference type, so this branch never throws and every DBNull becomes
                // null. Setting null on a value-type member gives it its default, e.g. 0.
                if (value.GetType().IsValueType)
                {
                    throw new Exception("Invalid Value Type in any DataEntity");
                }
                else
                {
                    value = null;
                }
            }
            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    FieldInfo field = (FieldInfo)member;
                    field.SetValue(EntityObject, value);
                    break;

                case MemberTypes.Property:
                    PropertyInfo prop = (PropertyInfo)member;

                    prop.SetValue(EntityObject, value, null);
                    break;
            }
        }

        /// <summary>
        /// Maps server error numbers to the typed exceptions; numbers not listed become a plain
        /// SqlBaseException.
        /// </summary>
        private Exception TranslateException(SqlException e)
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
    }
}

namespace Utils.Data.SqlDom
{
    using System;
    using System.Diagnostics;

    [DebuggerStepThrough]
    internal static class HelperStringFormater
    {
        /// <summary>
        /// Wraps a name in square brackets unless already present, e.g. " Orders" gives "[Orders]".
        /// Dotted names are wrapped whole, so "dbo.T" gives "[dbo.T]".
        /// </summary>
        public static string FormatEntity(string Entity)
        {
            Entity = Entity.Trim();
            if (!Entity.StartsWith("["))
            {
                Entity = "[" + Entity;
            }
            if (!Entity.EndsWith("]"))
            {
                Entity += "]";
            }
            return Entity;
        }

        public static string FormatParam(string Param)
        {
            Param = Param.Trim();
            // Strips operator and bracket characters from both ends only, so a column name like
            // "[Price]" gives "@Price".
            Param = Param.Trim('+', '-', '*', '/', '%', '&',
                '|', '^', '!', '~', //Bitwise
                '<', '>', '=', '/', '%', //Comparison
                '?', '.', '[', ']', '(', ')'// Miscellaneous
                );
            if (!Param.StartsWith("@"))
            {
                return "@" + Param;
            }
            return Param;
        }

        public static string AddSingleQuates(string Entity)
        {
            Entity = Entity.Trim();
            if (!Entity.StartsWith("'"))
            {
                Entity = "'" + Entity;
            }
            if (!Entity.EndsWith("'"))
            {
                Entity += "'";
            }
            return Entity;
        }

        /// <summary>
        /// Text made only of digits is returned bare; anything else is quoted, with inner quotes
        /// doubled. So "42" gives 42 and "O'Neil" gives 'O''Neil'. A sign or decimal point counts
        /// as text, e.g. "-1" gives '-1'. Empty text gives an empty result.
        /// </summary>
        public static string IfStringAddQuates(string Entity)
        {
            Entity = Entity.Trim();

            foreach (char ch in Entity)
            {
                if (char.IsNumber(ch))
                {
                    continue;
                }
                else
                {
                    return "'" + Entity.Replace("'", "''") + "'";
                }
            }
            return Entity;
        }

        /// <summary>
        /// A value written into the SQL text: null gives NULL, anything else IfStringAddQuates.
        /// </summary>
        public static string FormatInlineValue(object value)
        {
            if (value == null)
                return "NULL";
            return IfStringAddQuates(value.ToString());
        }

        public static object IfNullReturnDBNull(object value)
        {
            if (value == null)
                return DBNull.Value;
            return value;
        }
    }
}
