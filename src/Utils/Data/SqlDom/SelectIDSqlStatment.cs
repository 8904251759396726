/*
 * Fixed parameterless statement reading @@IDENTITY, the last identity generated on the connection,
 * so it belongs on the insert's connection.
 */
namespace Utils.Data.SqlDom
{
	using System.Data.Common;

    public class SelectIDSqlStatment : SqlStatment
    {
        #region implemented abstract members of SqlStatment
        internal override void GetParams(DbCommand command)
        {
            // do nothing
        }
        #endregion
        

        public override string ToString()
        {
            return "SELECT @@IDENTITY";
        }
    }
}
