/*
 * Builds a FROM clause from one flat list: each Add appends a table, and each Join appends a join
 * marker, the joined table and its ON clause, in that order. ToString puts a comma before a table
 * only when the item before it is not a join marker, e.g. Add(A), Add(B), Join(C, on) gives " FROM
 * [A] , [B] INNER JOIN [C]" followed by the ON text.
 */
namespace Utils.Data.SqlDom
{
    using System;
	using System.Text;

    // Add the first value as a table but in case of both columns and table are to be specified use
    // the 2 parameters overriding
    public class SqlFromClause : System.Collections.CollectionBase
    {
		private struct SqlJoinClause
		{ 
			private SqlJoinType joinType;
			public SqlJoinClause(SqlJoinType joinType)
			{ 
			  this.joinType  = joinType;
			} 
			public override string ToString()
			{ 
			   return " " + Enums.ToString(joinType) + " ";
			} 
		} 

        public void Add(SqlTable Table)
        {
            List.Add(Table);
        }
        public void Add(string TableName)
        {
            List.Add(new SqlTable(TableName));
        }
        public void Add(string TableName, string AliasName)
        {
            List.Add(new SqlTable(TableName,AliasName));
        }
		public void Join(SqlTable table,SqlOnClause onClause,SqlJoinType joinType)
		{ 
            if(List.Count ==0)
			{ 
				throw new Exception("First Table Must be SqlTable Not join");
			} 
			List.Add(new SqlJoinClause(joinType));
			List.Add(table);
			List.Add(onClause);
		} 
		public void Join(SqlTable table,SqlOnClause onClause)
		{ 
			Join(table,onClause,SqlJoinType.InnerJoin);
		}
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append(" FROM ");
            // Item zero is read unchecked, so ToString needs at least one Add first.
            ret.Append(InnerList[0].ToString());
            // Skip the first item
            for (int x = 1; x < Count; x++)
            {
				object obj = List[x];
				if(obj is SqlTable && !(List[x-1] is SqlJoinClause ))
                ret.Append(" , ");
				
                ret.Append(obj.ToString( ));
            }
            return ret.ToString();
        }
    }
}
