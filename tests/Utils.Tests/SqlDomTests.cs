/*
 * Checks the SQL text that the SqlDom builders produce by building statements in code and
 * comparing their ToString output with exact expected strings, so any change to spacing, brackets
 * or keywords breaks these tests. SelectAdults builds a SELECT that the SQLite manager tests also
 * execute, so its text here and its result there depend on the same statement. The other tests
 * cover DISTINCT, TOP, joins and ORDER BY editing; INSERT, UPDATE and DELETE with parameter or
 * inline values; the one-line statements; statement batches; foreign entities; and the CREATE
 * PROCEDURE script.
 */
using System.Data;
using Utils.Data.SqlDom;
using Xunit;

namespace Utils.Tests
{
    public class SqlDomTests
    {
        /// <summary>
        /// Returns a new statement on each call, so callers can run or change it without affecting
        /// one another. The columns are qualified by the table alias p and carry their own output
        /// aliases.
        /// </summary>
        public static SelectSqlStatment SelectAdults()
        {
            var select = new SelectSqlStatment();
            var people = new SqlTable("People", "p");
            select.Columns.Add(new SqlColumn("Id", people, "PersonId"));
            select.Columns.Add(new SqlColumn("Name", people, "PersonName"));
            select.FromClause.Add(people);
            // The value 20 is not written into the SQL; the expected text shows it as a parameter
            // named after the column, @Age.
            select.WhereClause.Add("Age", SqlCondition.GreaterThan, 20);
            select.OrderBy.Add("Name", SqlOrderByType.Dessending);
            return select;
        }

        [Fact]
        public void Select_WritesColumnsAliasesWhereAndOrderBy()
        {
            // Each column is written as alias.[Name] as OutputAlias, the WHERE wraps each
            // condition and the whole group in parentheses, and ORDER BY puts the direction right
            // after the bracketed name with no space between them.
            Assert.Equal("SELECT p.[Id] as PersonId,p.[Name] as PersonName FROM [People] p WHERE ( ( [Age] > @Age ) ) ORDER BY [Name]DESC",
                SelectAdults().ToString());
        }

        [Fact]
        public void Select_WritesDistinctTopAllColumnsAndJoins()
        {
            // With both DISTINCT and TOP set, the expected text has DISTINCT before TOP and extra
            // spaces around both keywords.
            var select = new SelectSqlStatment { IsDistinct = true, Top = 5 };
            // AddAll with a table name writes [p].* instead of listing columns.
            select.Columns.AddAll("p");
            var people = new SqlTable("People", "p");
            var pets = new SqlTable("Pets", "q");
            select.FromClause.Add(people);
            select.FromClause.Join(pets, new SqlOnClause(new SqlColumn("Id", people), new SqlColumn("OwnerId", pets)), SqlJoinType.LeftOuterJoin);
            // A table added by name after a join is written after a comma, with no alias.
            select.FromClause.Add("Toys");
            // Add without a direction defaults to ascending and is written ASC.
            select.OrderBy.Add("Name");
            select.OrderBy.Add("Age", "p", SqlOrderByType.Dessending);

            Assert.Equal("SELECT  DISTINCT  TOP 5 [p].*  FROM [People] p LEFT OUTER JOIN [Pets] q ON p.[Id] = q.[OwnerId] , [Toys] ORDER BY [Name]ASC,[p].[Age]DESC",
                select.ToString());
            // ORDER BY rejects AddAll with InvalidOperationException, and the next assertion
            // proves the list still holds both items afterwards.
            Assert.Throws<System.InvalidOperationException>(() => select.OrderBy.AddAll());

            // Removing index 0 drops the Name item, leaving only [p].[Age].
            select.OrderBy.RemoveAt(0);
            Assert.EndsWith("ORDER BY [p].[Age]DESC", select.ToString());
            // Clear followed by Add shows the collection can be reused once emptied.
            select.OrderBy.Clear();
            select.OrderBy.Add("Id");
            Assert.EndsWith("ORDER BY [Id]ASC", select.ToString());
        }

        [Fact]
        public void JoinTypes_WriteTheirKeywords()
        {
            var from = new SqlFromClause();
            // Joining before any table has been added throws; Assert.Throws matches the exact
            // type, so it must be System.Exception itself and not a subclass.
            Assert.Throws<System.Exception>(() => from.Join(new SqlTable("B"), null));
            from.Add("A");
            // A SqlColumn given a table name and an empty alias writes [A].[Id], while one given a
            // SqlTable writes the alias unbracketed, as in p.[Id]. Join without a type defaults to
            // INNER JOIN.
            from.Join(new SqlTable("B"), new SqlOnClause(new SqlColumn("Id", "A", ""), new SqlColumn("Id", "B", "")));
            // SqlJoinType.OuterJoin is written as FULL OUTER JOIN.
            from.Join(new SqlTable("C"), new SqlOnClause(new SqlColumn("Id", "A", ""), new SqlColumn("Id", "C", "")), SqlJoinType.OuterJoin);
            // The FROM text begins with a space so it can be appended straight after a column
            // list.
            Assert.Equal(" FROM [A] INNER JOIN [B] ON [A].[Id] = [B].[Id] FULL OUTER JOIN [C] ON [A].[Id] = [C].[Id]", from.ToString());
            // The join types not used in a statement above are checked through their keyword text
            // alone.
            Assert.Equal("CROSS JOIN", Enums.ToString(SqlJoinType.CrossJoin));
            Assert.Equal("NATURAL JOIN", Enums.ToString(SqlJoinType.NaturalJoin));
            Assert.Equal("RIGHT OUTER JOIN", Enums.ToString(SqlJoinType.RightOuterJoin));
        }

        [Fact]
        public void InsertUpdateDeleteAndTheSmallStatements()
        {
            var insert = new InsertSqlStatment { Table = new SqlTable("People") };
            insert.Values.Add("Name", "Ann");
            insert.Values.Add("Age", 30);
            // By default each value becomes a parameter named @ plus its column name.
            Assert.Equal("INSERT INTO [People] ( [Name] , [Age]) Values( @Name , @Age) ", insert.ToString());
            // Inline mode writes literals instead: strings in single quotes, numbers bare.
            insert.Values.UseInlineValues = true;
            Assert.Equal("INSERT INTO [People] ( [Name] , [Age]) Values( 'Ann' , 30) ", insert.ToString());
            // A null value is written as NULL in inline mode.
            insert.Values.Add("Nick", null);
            Assert.Equal("INSERT INTO [People] ( [Name] , [Age] , [Nick]) Values( 'Ann' , 30 , NULL) ", insert.ToString());
            // An insert with no Table throws when its text is built.
            Assert.Throws<System.Exception>(() => new InsertSqlStatment().ToString());

            var update = new UpdateSqlStatment { Table = new SqlTable("People") };
            update.Set.Add("Age", 31);
            Assert.Equal("UPDATE [People] SET [Age] = @Age ", update.ToString());
            update.Where.Add("Name", "Ann");
            // The WHERE text follows the SET text with two spaces between them.
            Assert.Equal("UPDATE [People] SET [Age] = @Age  WHERE ( ( [Name] = @Name ) )", update.ToString());
            // Replacing Where with a new collection drops the earlier Name condition.
            update.Where = new SqlWhereCollection();
            update.Where.Add("Id", 2);
            update.Set.UseInlineValues = true;
            update.Set.Add("Nick", null);
            // Age, added before inline mode was turned on, is still written @Age, while the null
            // Nick is written NULL.
            Assert.Equal("UPDATE [People] SET [Age] = @Age , [Nick] = NULL  WHERE ( ( [Id] = @Id ) )", update.ToString());

            var delete = new DeleteSqlStatment { Table = new SqlTable("People") };
            Assert.Equal("DELETE FROM [People] ", delete.ToString());
            delete.Where.Add("Age", SqlCondition.LessThan, 18);
            // Or makes the next condition join with OR; each condition keeps its own parentheses.
            delete.Where.Or();
            delete.Where.Add("Name", SqlCondition.Like, "A%");
            Assert.Equal("DELETE FROM [People]  WHERE ( ( [Age] < @Age ) OR ( [Name] LIKE @Name ) )", delete.ToString());

            var set = new SetSqlStatment();
            // The expected text sets @Total from a second parameter named with the suffix Value,
            // so the value itself never appears in the SQL.
            set.SetParamter("Total", 3);
            Assert.Equal("SET @Total = @TotalValue", set.ToString());
            Assert.Equal("SELECT @@IDENTITY", new SelectIDSqlStatment().ToString());
            // The function text is written after SELECT exactly as given.
            Assert.Equal("SELECT max(2, 5)", new SelectFunctionSqlStatment("max(2, 5)").ToString());
            // A procedure call's text is only the procedure name.
            Assert.Equal("AddNumbers", new StoredProcedureCallSqlStatment { ProcedureName = "AddNumbers" }.ToString());

            var batch = new SqlStatmentCollection { StatmentSeparetor = ";" };
            batch.Add(new SelectIDSqlStatment());
            batch.Add(set);
            // Statements are joined by "\n\r", a space, the separator, a space and "\n\r" again,
            // with nothing after the last one.
            Assert.Equal("SELECT @@IDENTITY\n\r ; \n\rSET @Total = @TotalValue", batch.ToString());
        }

        [Fact]
        public void ForeignEntity_ShowsItsName()
        {
            var entities = new Utils.Data.ForeignEntityCollection { new Utils.Data.ForeignEntity { ID = 7, Name = "Blue" } };
            Assert.Equal("Blue", entities[0].ToString());
            // ToString returns Name, so an entity without a name gives null.
            Assert.Null(new Utils.Data.ForeignEntity { ID = 8 }.ToString());
        }

        [Fact]
        public void StoredProcedure_WritesTheCreateScript()
        {
            var proc = new SqlStoredProcedure { ProcName = "GetAdults" };
            proc.Parameters.Add("Id", SqlDbType.Int);
            proc.Parameters.Add("Name", SqlDbType.NVarChar, 50);
            // Casting to object selects the default-value overload rather than the int size
            // overload used on the line above.
            proc.Parameters.Add("Age", SqlDbType.Int, (object)18);
            proc.Parameters.Add("Nick", SqlDbType.NVarChar, 20, "Ann");
            // The bool overload marks the parameter as output, written OUTPUT in the script.
            proc.Parameters.Add("Total", SqlDbType.Int, true);
            proc.Statments.Add(new SelectFunctionSqlStatment("1"));

            // The first parameter goes on the line after the name and the others start with " , ";
            // defaults follow " = " with strings quoted, sizes go in parentheses, and the body
            // sits between BEGIN and END after SET NOCOUNT ON.
            Assert.Equal("CREATE PROCEDURE GetAdults\n@Id Int\n , @Name NVarChar(50)\n , @Age Int = 18\n , @Nick NVarChar(20) = 'Ann'\n , @Total Int OUTPUT\n" +
                "\nAS\nBEGIN\nSET NOCOUNT ON;\nSELECT 1\nEND\n", proc.ToString());
        }
    }
}
