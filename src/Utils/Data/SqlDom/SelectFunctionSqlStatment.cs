/*
 * Statement whose text is SELECT followed by FunctionName exactly as given, e.g. "GETDATE()" gives
 * "SELECT GETDATE()"; it binds no parameters.
 */
namespace Utils.Data.SqlDom
{
	using System.Data.Common;

    public class SelectFunctionSqlStatment : SqlStatment
    {
        public string FunctionName
        {
            get;set;
        }
        public SelectFunctionSqlStatment(string FunctionName)
        {
            this.FunctionName = FunctionName;
        }

        #region implemented abstract members of SqlStatment
        internal override void GetParams(DbCommand command)
        {
            // do nothing
        }
        #endregion
        

        public override string ToString()
        {
            // Nothing is bracketed or trimmed, so parentheses and arguments must be part of
            // FunctionName.
            return "SELECT " + FunctionName;
        }
    }
}
