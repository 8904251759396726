namespace Utils.Data.SqlDom
{
	using System.Text;
	using System.Data.Common;


	/// <summary>
	/// An UPDATE of one table. The WHERE clause is left out when no conditions exist, which updates
	/// every row.
	/// </summary>
	public class UpdateSqlStatment : SqlStatment
	{ 
		private SqlWhereCollection _where = new SqlWhereCollection();
		private SqLSetCollection _set = new SqLSetCollection();
		private SqlTable _table = new SqlTable();

		public UpdateSqlStatment()
		{ 
			// The where collection writes its own WHERE keyword; the setter turns it on for a
			// replacing collection too.
			_where.UseWhereWord = true;
		} 

		public SqlTable Table
		{ 
			get {return _table; }
			set {_table = value; }
		} 
		public SqlWhereCollection Where
		{ 
			get {return _where; }
			set {_where = value; _where.UseWhereWord = true; }
		} 

		public SqLSetCollection Set
		{ 
			get {return _set; }
			set {_set = value; }
		} 

		public override string ToString()
		{ 
			// UPDATE tableA SET [colB] =2 WHERE [colA] = 2

			StringBuilder ret =new StringBuilder();
			ret.Append("UPDATE ");
			ret.Append(Table.ToString());
			ret.Append(" ");
			ret.Append(Set.ToString());
			ret.Append(" ");
			if(_where.Count > 0)
				ret.Append(Where.ToString());
			return ret.ToString();
		} 

		#region implemented abstract members of SqlStatment
		/// <summary>
		/// Set parameters are added before where parameters.
		/// </summary>
		internal override void GetParams(DbCommand command)
		{ 
			Set.GetParams(command);
			Where.GetParamns(command);
		} 

		#endregion
	}
}
