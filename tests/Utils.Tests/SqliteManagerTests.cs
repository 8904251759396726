/*
 * Runs SqlDom statements against a temporary SQLite file through two managers: SqlStatmentManager,
 * built from a connection string and provider name or from a connection, executes its list of
 * statements, while SqlExecuterManager holds one connection and takes a statement on each call.
 * PeopleDatabase creates a uniquely named file with a two-row People table when constructed and
 * deletes it on Dispose, so each test starts from the same data; its Run method checks results on
 * a separate connection. PersonEntity, PersonEntityList and NameLoader are the targets the
 * object-filling calls load. Further tests cover batches, transactions and an unsupported
 * spreadsheet extension.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Utils.Data;
using Utils.Data.Excel;
using Utils.Data.SqlDom;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Item entity whose properties are matched to result columns by their Field names; Age is long
    /// because SQLite returns INTEGER columns as 64-bit values.
    /// </summary>
    [DataEntity(DataEntityObjectType.Item, typeof(PersonEntity))]
    public class PersonEntity
    {
        [Field("Name")]
        public string Name { get; set; }

        [Field("Age")]
        public long Age { get; set; }
    }

    /// <summary>
    /// Collection entity marking the list as holding PersonEntity items, one per row.
    /// </summary>
    [DataEntity(DataEntityObjectType.Collection, typeof(PersonEntity))]
    public class PersonEntityList : List<PersonEntity>
    {
    }

    public class NameLoader : IDataLoader
    {
        /// <summary>
        /// Names collects values across calls; Reader is kept so a test can check afterwards that
        /// the reader was closed.
        /// </summary>
        public List<string> Names = new List<string>();
        public IDataReader Reader;

        /// <summary>
        /// Reads the whole result set; the string cast throws if a Name is NULL.
        /// </summary>
        public void LoadObject(IDataReader reader)
        {
            Reader = reader;
            while (reader.Read())
                Names.Add((string)reader["Name"]);
        }

        /// <summary>
        /// Further result sets are ignored; the tests load single-statement selects.
        /// </summary>
        public void LoadNextResult(IDataReader reader)
        {
        }
    }

    /// <summary>
    /// A temporary SQLite file holding People(Id, Name, Age) with Ann (30) and Bob (15).
    /// </summary>
    public sealed class PeopleDatabase : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form makes the file name unique, so each instance has its own database and
        /// tests never see each other's changes.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");

        public string ConnectionString { get { return "Data Source=" + Path; } }

        public PeopleDatabase()
        {
            // Id INTEGER PRIMARY KEY takes rowid values, so the seeded rows get Id 1 and 2 and
            // later inserts get 3 and 4, which the Id > 2 and Id <= 2 checks depend on.
            Run("CREATE TABLE People (Id INTEGER PRIMARY KEY, Name TEXT, Age INTEGER);" +
                "INSERT INTO People (Name, Age) VALUES ('Ann', 30), ('Bob', 15);");
        }

        /// <summary>
        /// Opens a new connection on each call and returns the first column of the first row, or
        /// null when the statement returns no rows.
        /// </summary>
        public object Run(string sql)
        {
            using (var connection = new SqliteConnection(ConnectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // Connections to the file must be closed before this runs; File.Delete does nothing if
            // the file is already gone.
            File.Delete(Path);
        }
    }

    public class SqlStatmentManagerTests
    {
        /// <summary>
        /// Sets only Name, so the new row's Age is NULL.
        /// </summary>
        internal static InsertSqlStatment Insert(string name)
        {
            var insert = new InsertSqlStatment { Table = new SqlTable("People") };
            insert.Values.Add("Name", name);
            return insert;
        }

        private static SqlStatmentManager Manager(PeopleDatabase db, SqlStatment statment)
        {
            // The manager is given a connection string and a provider name instead of a connection
            // object.
            var manager = new SqlStatmentManager(db.ConnectionString, "Mono.Data.Sqlite");
            manager.Statments.Add(statment);
            return manager;
        }

        [Fact]
        public void RunsEachExecuteCallOnSqlite()
        {
            using (var db = new PeopleDatabase())
            {
                var table = new DataTable();
                // Only the row with Age 30 passes Age > 20, and the output aliases become the
                // DataTable's column names.
                Manager(db, SqlDomTests.SelectAdults()).ExecuteDataTable(table);
                Assert.Equal(1, table.Rows.Count);
                Assert.Equal(new[] { "PersonId", "PersonName" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal("Ann", table.Rows[0]["PersonName"]);

                var distinct = new SelectSqlStatment { IsDistinct = true };
                distinct.Columns.Add("Age");
                distinct.FromClause.Add("People");
                distinct.OrderBy.Add("Age", SqlOrderByType.Dessending);
                var ages = new DataTable();
                Manager(db, distinct).ExecuteDataTable(ages);
                // DISTINCT keeps both ages, and descending order puts 30 before 15.
                Assert.Equal(new object[] { 30L, 15L }, new[] { ages.Rows[0][0], ages.Rows[1][0] });

                // SQLite's max with two arguments returns the larger, 5, as a long.
                Assert.Equal(5L, Manager(db, new SelectFunctionSqlStatment("max(2, 5)")).ExecuteScaler());

                var update = new UpdateSqlStatment { Table = new SqlTable("People") };
                update.Set.Add("Age", 16);
                update.Where.Add("Name", "Bob");
                Manager(db, update).ExecuteNonQuery();
                // Reading through Run, on another connection, shows the update is visible outside
                // the manager.
                Assert.Equal(16L, db.Run("SELECT Age FROM People WHERE Name = 'Bob'"));

                var all = new SelectSqlStatment();
                all.Columns.AddAll();
                all.FromClause.Add("People");
                all.OrderBy.Add("Name");
                // The reader is disposed by the using block; ordering by Name fixes which row
                // comes first.
                using (DbDataReader reader = Manager(db, all).ExecuteDataReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("Ann", reader["Name"]);
                }

                var loader = new NameLoader();
                // ExecuteDataObject hands the open reader to the loader's LoadObject.
                Manager(db, all).ExecuteDataObject(loader);
                Assert.Equal(new[] { "Ann", "Bob" }, loader.Names);
                using (var first = new SqliteConnection(db.ConnectionString))
                using (var second = new SqliteConnection(db.ConnectionString))
                {
                    var onConnection = new SqlStatmentManager(first);
                    onConnection.Statments.Add(all);
                    // Replacing Connection before executing makes the manager use the second
                    // connection; afterwards the reader is closed but the caller's connection is
                    // left open.
                    onConnection.Connection = second;
                    loader = new NameLoader();
                    onConnection.ExecuteDataObject(loader);
                    Assert.Equal(new[] { "Ann", "Bob" }, loader.Names);
                    Assert.True(loader.Reader.IsClosed);
                    Assert.Equal(ConnectionState.Open, second.State);
                }

                var adults = new SelectSqlStatment();
                adults.Columns.Add("Id");
                adults.FromClause.Add("People");
                adults.WhereClause.Add("Age", SqlCondition.GreaterThan, 20);
                var named = new SelectSqlStatment();
                named.Columns.Add("Name");
                named.FromClause.Add("People");
                // The outer WHERE is switched to inline values before the subquery is attached,
                // and the result must be the single row with Age over 20.
                named.WhereClause.UseInlineValues = true;
                ((System.Collections.IList)named.WhereClause).Add("[Id]");
                named.WhereClause.In(adults);
                var found = new DataTable();
                Manager(db, named).ExecuteDataTable(found);
                Assert.Equal("Ann", found.Rows.Cast<DataRow>().Single()[0]);

                var delete = new DeleteSqlStatment { Table = new SqlTable("People") };
                // And joins the two conditions, so only ages strictly between 10 and 20 are
                // deleted: the row updated to 16 above, leaving one row.
                delete.Where.Add("Age", SqlCondition.LessThan, 20);
                delete.Where.And();
                delete.Where.Add("Age", SqlCondition.GreaterThan, 10);
                Manager(db, delete).ExecuteNonQuery();
                Assert.Equal(1L, db.Run("SELECT COUNT(*) FROM People"));
            }
        }

        [Fact]
        public void BatchOfTwoInsertsKeepsBothValues()
        {
            using (var db = new PeopleDatabase())
            {
                var manager = Manager(db, Insert("Cy"));
                // Both inserts produce a parameter named @Name; checking that rows 3 and 4 hold
                // the two names in order shows the batch keeps each statement's own value.
                manager.Statments.StatmentSeparetor = ";";
                manager.Statments.Add(Insert("Dee"));
                manager.ExecuteNonQuery();
                Assert.Equal("Cy,Dee", db.Run("SELECT group_concat(Name) FROM (SELECT Name FROM People WHERE Id > 2 ORDER BY Id)"));

                // Repeats the check for updates, where @Age and @Name both appear in each
                // statement.
                var first = new UpdateSqlStatment { Table = new SqlTable("People") };
                first.Set.Add("Age", 40);
                first.Where.Add("Name", "Ann");
                var second = new UpdateSqlStatment { Table = new SqlTable("People") };
                second.Set.Add("Age", 41);
                second.Where.Add("Name", "Bob");
                manager = Manager(db, first);
                manager.Statments.StatmentSeparetor = ";";
                manager.Statments.Add(second);
                manager.ExecuteNonQuery();
                Assert.Equal("40,41", db.Run("SELECT group_concat(Age) FROM (SELECT Age FROM People WHERE Id <= 2 ORDER BY Id)"));
            }
        }

        [Fact]
        public void ExcelManagerRefusesAnUnknownExtension()
        {
            // Both constructors throw NotSupportedException for these extensions.
            Assert.Throws<NotSupportedException>(() => new SqlExcelManager("people.csv"));
            Assert.Throws<NotSupportedException>(() => new SqlExcelManager("people.txt", false, true));
        }
    }

    public class SqlExecuterManagerTests
    {
        /// <summary>
        /// Ordering by Id keeps rows in insertion order, so the new row is at index 2.
        /// </summary>
        private static SelectSqlStatment SelectAll()
        {
            var select = new SelectSqlStatment();
            select.Columns.AddAll();
            select.FromClause.Add("People");
            select.OrderBy.Add("Id");
            return select;
        }

        [Fact]
        public void RunsStatementsAndFillsEntities()
        {
            using (var db = new PeopleDatabase())
            using (var connection = new SqliteConnection(db.ConnectionString))
            {
                // The connection is handed over closed.
                var manager = new SqlExecuterManager(connection);
                manager.ExecuteNonQuery(SqlStatmentManagerTests.Insert("Cy"));
                Assert.Equal(3L, manager.ExecuteScaler(new SelectFunctionSqlStatment("COUNT(*) FROM [People]")));
                // A connection passed in closed is closed again after each call.
                Assert.Equal(ConnectionState.Closed, connection.State);

                var table = new DataTable();
                manager.ExecuteDataTable(SelectAll(), table);
                Assert.Equal("Cy", table.Rows[2]["Name"]);

                var list = new PersonEntityList();
                // The collection entity gets one item per row.
                manager.ExecuteObject(SelectAll(), list);
                Assert.Equal(new[] { "Ann", "Bob", "Cy" }, list.ConvertAll(p => p.Name));

                var person = new PersonEntity();
                var bob = SelectAll();
                bob.WhereClause.Add("Name", "Bob");
                // The item entity is filled from the single row matching Name = 'Bob', with Age
                // read as a long.
                manager.ExecuteObject(bob, person);
                Assert.Equal("Bob", person.Name);
                Assert.Equal(15L, person.Age);

                // An object with no DataEntity attribute is rejected with a plain Exception
                // carrying this message.
                var e = Assert.Throws<Exception>(() => manager.ExecuteObject(bob, new object()));
                Assert.Equal("Object type not supported", e.Message);
            }
        }

        [Fact]
        public void RollBackUndoesTheTransaction()
        {
            using (var db = new PeopleDatabase())
            using (var connection = new SqliteConnection(db.ConnectionString))
            {
                var manager = new SqlExecuterManager(connection);
                // Statements run after BeginTransaction see their own uncommitted insert, so the
                // count is 3 until RollBack restores 2.
                manager.BeginTransaction();
                manager.ExecuteNonQuery(SqlStatmentManagerTests.Insert("Cy"));
                Assert.Equal(3L, manager.ExecuteScaler(new SelectFunctionSqlStatment("COUNT(*) FROM [People]")));
                manager.RollBack();
                Assert.Equal(2L, manager.ExecuteScaler(new SelectFunctionSqlStatment("COUNT(*) FROM [People]")));
            }
        }

        [Fact]
        public void CrossManagerTransactionNeedsTheSameConnection()
        {
            using (var db = new PeopleDatabase())
            using (var connection = new SqliteConnection(db.ConnectionString))
            using (var other = new SqliteConnection(db.ConnectionString))
            {
                var first = new SqlExecuterManager(connection);
                var second = new SqlExecuterManager(connection);
                // One transaction, created on the shared connection, is handed to both managers
                // and committed by the caller; the connection is closed before Run checks the
                // file.
                DbTransaction transaction = first.CreateCrossManagerTransaction();
                first.BeginTransaction(transaction);
                second.BeginTransaction(transaction);
                first.ExecuteNonQuery(SqlStatmentManagerTests.Insert("Cy"));
                second.ExecuteNonQuery(SqlStatmentManagerTests.Insert("Dee"));
                transaction.Commit();
                connection.Close();
                Assert.Equal(4L, db.Run("SELECT COUNT(*) FROM People"));

                // A manager whose connection is a different object is refused even though its
                // connection string is the same.
                var e = Assert.Throws<Exception>(() => new SqlExecuterManager(other).BeginTransaction(transaction));
                Assert.Equal("Connection Missmatch, this connection is not the same as the used connection", e.Message);
            }
        }
    }
}
