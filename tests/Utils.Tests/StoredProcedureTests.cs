/*
 * Checks stored-procedure support against a MariaDB server whose connection string comes from the
 * UTILS_MARIADB environment variable or, failing that, from the MariaDB entry in the configuration
 * file. As an xUnit class fixture, MariaDbProcedures is built once for StoredProcedureTests and
 * recreates the procedure and function before any test runs; each test instance receives the
 * connection string through its constructor. The tests cover SqlStoredProcedureManager parameters,
 * output values and return value; SqlExecuterManager writing output values back into a call's
 * dictionary; ExecuteObject on an already open connection; SET binding; and provider exceptions
 * passing through unchanged.
 */
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;
using Utils.Data;
using Utils.Data.SqlDom;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Creates AddNumbers(IN a, IN b, OUT total) and Twice(x) RETURNS INT on the MariaDB of the setting.
    /// </summary>
    public class MariaDbProcedures
    {
        /// <summary>
        /// The environment variable takes precedence over the configuration file.
        /// </summary>
        public readonly string ConnectionString = Environment.GetEnvironmentVariable("UTILS_MARIADB")
            ?? ConfigurationManager.ConnectionStrings["MariaDB"].ConnectionString;

        public MariaDbProcedures()
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                // Dropping before creating lets the fixture run again on a server that already has
                // these routines.
                foreach (string sql in new[] {
                    "DROP PROCEDURE IF EXISTS AddNumbers",
                    "CREATE PROCEDURE AddNumbers(IN a INT, IN b INT, OUT total INT) BEGIN SET total = a + b; END",
                    "DROP FUNCTION IF EXISTS Twice",
                    "CREATE FUNCTION Twice(x INT) RETURNS INT DETERMINISTIC RETURN x * 2" })
                {
                    // Each statement runs as its own command on the one open connection.
                    using (var command = new MySqlCommand(sql, connection))
                        command.ExecuteNonQuery();
                }
            }
        }
    }

    public class StoredProcedureTests : IClassFixture<MariaDbProcedures>
    {
        private readonly string _connectionString;

        public StoredProcedureTests(MariaDbProcedures procedures)
        {
            _connectionString = procedures.ConnectionString;
        }

        [Fact]
        public void ManagerPassesParametersAndReadsOutputAndReturnValue()
        {
            using (var manager = new SqlStoredProcedureManager(_connectionString, "MySqlConnector") { ProcedureName = "AddNumbers" })
            {
                manager.AddParameter("@a", 2);
                manager.AddParameter("@b", 40, DbType.Int32);
                // The output parameter starts with a null value and is read back by name through
                // the indexer after execution.
                manager.AddParameter("@total", null, ParameterDirection.Output);
                manager.ExecuteNonQuery();
                Assert.Equal(42, Convert.ToInt32(manager["@total"]));
            }
            using (var manager = new SqlStoredProcedureManager(_connectionString, "MySqlConnector") { ProcedureName = "Twice" })
            {
                manager.AddParameter("@x", 21);
                manager.ExecuteNonQuery();
                // The function's result is read from ReturnValue; Convert.ToInt32 accepts whatever
                // integer type the provider returns.
                Assert.Equal(42, Convert.ToInt32(manager.ReturnValue));
            }
        }

        [Fact]
        public void ExecuterManagerFillsOutputParameters()
        {
            using (var connection = new MySqlConnection(_connectionString))
            {
                var call = new StoredProcedureCallSqlStatment { ProcedureName = "AddNumbers" };
                call.Parameters["@a"] = 5;
                call.Parameters["@b"] = 6;
                // The null entry reserves the output parameter; after execution the manager writes
                // the value back into the same dictionary.
                call.OutputParameters["@total"] = null;
                new SqlExecuterManager(connection).ExecuteNonQuery(call);
                Assert.Equal(11, Convert.ToInt32(call.OutputParameters["@total"]));
            }
        }

        [Fact]
        public void ExecuteObjectLeavesTheOpenConnectionFree()
        {
            using (var connection = new MySqlConnection(_connectionString))
            {
                // The connection is opened first; the second query can only run if ExecuteObject
                // has closed its reader, since MySQL connections allow one open reader at a time.
                connection.Open();
                var manager = new SqlExecuterManager(connection);
                var person = new PersonEntity();
                // CAST AS SIGNED makes Age a 64-bit integer, matching the long property.
                manager.ExecuteObject(new SelectFunctionSqlStatment("'Ann' AS Name, CAST(30 AS SIGNED) AS Age"), person);
                Assert.Equal("Ann", person.Name);
                Assert.Equal(1, Convert.ToInt32(manager.ExecuteScaler(new SelectFunctionSqlStatment("1"))));
            }
        }

        [Fact]
        public void SetStatementBindsItsValue()
        {
            // Allow User Variables is a MySqlConnector option that lets @Total act as a session
            // variable instead of a missing parameter.
            using (var manager = new SqlStatmentManager(_connectionString + ";Allow User Variables=true", "MySqlConnector"))
            {
                var set = new SetSqlStatment();
                // A value containing a quote shows it is bound through the @TotalValue parameter
                // rather than pasted into the SQL.
                set.SetParamter("Total", "O'Neil");
                manager.Statments.StatmentSeparetor = ";";
                manager.Statments.Add(set);
                manager.Statments.Add(new SelectFunctionSqlStatment("@Total"));
                var table = new DataTable();
                manager.ExecuteDataTable(table);
                Assert.Equal("O'Neil", table.Rows[0][0]);
            }
        }

        [Fact]
        public void UnknownProcedureReachesTheCallerAsTheProvidersException()
        {
            // The provider's MySqlException reaches the caller unwrapped from both managers.
            using (var manager = new SqlStoredProcedureManager(_connectionString, "MySqlConnector") { ProcedureName = "NoSuchProcedure" })
                Assert.Throws<MySqlException>(() => manager.ExecuteNonQuery());
            using (var connection = new MySqlConnection(_connectionString))
                Assert.Throws<MySqlException>(() => new SqlExecuterManager(connection).ExecuteNonQuery(new StoredProcedureCallSqlStatment { ProcedureName = "NoSuchProcedure" }));
        }
    }
}
