/*
 * Builds SELECT text from optional DISTINCT and TOP parts, a column list, a FROM clause, an
 * optional WHERE collection and an optional ORDER BY list, then appends whatever the base
 * statement's ToString returns. Only the WHERE collection supplies parameters, and through it any
 * sub-queries nested inside.
 */
using System.Text;

namespace Utils.Data.SqlDom
{
    public class SelectSqlStatment:SqlStatment
    {
        private SqlColumnsCollection _columns=new SqlColumnsCollection();
        private SqlWhereCollection _whereClause=new SqlWhereCollection();
        private SqlFromClause _fromClause = new SqlFromClause();
        private SqlColumnsCollection _orderBy = new SqlColumnsCollection(true);

        public SelectSqlStatment()
        {
            // Makes the WHERE collection render its own " WHERE " keyword, so ToString does not
            // add one.
            this.WhereClause.UseWhereWord = true;
            this.Columns.UserAliases = true;
        }

        private uint? _iTop = null;
        public uint? Top
        {
            get { return _iTop; }
            set { _iTop = value; }
        }

        private bool _bIsDistinct = false;
        public bool IsDistinct
        {
            get { return _bIsDistinct; }
            set { _bIsDistinct = value; }
        }


        public SqlColumnsCollection OrderBy
        {
            get 
            { 
                return _orderBy; 
            }
        }

        public SqlFromClause FromClause
        {
            get { return _fromClause; }
            set { _fromClause = value; }
        }


        public SqlWhereCollection WhereClause
        {
            get { return _whereClause; }
        }

        public SqlColumnsCollection Columns
        {
            get { return _columns; }
        }



        public override string ToString()
        {
            StringBuilder script = new StringBuilder();
            script.Append("SELECT ");

            if (IsDistinct)
            {
                script.Append(" DISTINCT ");
            }

            // IsDistinct true and Top 10 give "SELECT  DISTINCT  TOP 10 " before the columns; the
            // doubled spaces come from the padded fragments.
            if (_iTop.HasValue )
            {
                script.Append(" TOP " + _iTop.Value.ToString() + " ");
            }

            script.Append(Columns.ToString());

            script.Append(FromClause.ToString());

            

            // Empty WHERE and ORDER BY collections are skipped, so neither " WHERE ( )" nor a bare
            // " ORDER BY " appears.
            if (_whereClause.Count > 0)
            {
                script.Append(WhereClause.ToString());
            }

            if (_orderBy.Count > 0)
            {
                script.Append(" ORDER BY ");
                script.Append(this._orderBy.ToString());
            }
            return script.ToString() + base.ToString();
        }

        /// <summary>
        /// Columns, FROM and ORDER BY add no parameters; SqlWhereCollection calls this method for
        /// SELECT statements placed in it by In or NotIn.
        /// </summary>
        internal override void GetParams(System.Data.Common.DbCommand command)
        {
            this._whereClause.GetParamns(command);
        }
    }
}
