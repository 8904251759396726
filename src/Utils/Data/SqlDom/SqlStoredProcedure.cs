/*
 * Renders a CREATE PROCEDURE script: the name, the parameter list, then a BEGIN ... END body that
 * starts with SET NOCOUNT ON and holds the statements joined by SqlStatmentCollection.
 */
using System.Text;

namespace Utils.Data.SqlDom
{
    public class SqlStoredProcedure
    {
        private SqlStatmentCollection _statments = new SqlStatmentCollection();

        private string _ProcName;

        private SqlParamsCollection _parameters = new SqlParamsCollection();
        public SqlParamsCollection Parameters
        {
            get { return _parameters; }
        }

        public string ProcName
        {
            get { return _ProcName; }
            set { _ProcName = value; }
        }

        public SqlStatmentCollection Statments
        {
            get { return _statments; }
        }

       

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            // ProcName is written as is; a null name gives "CREATE PROCEDURE " followed directly
            // by a line break.
            str.Append("CREATE PROCEDURE " + ProcName + "\n");
            if (Parameters.Count > 0)
            {
                str.Append(Parameters.ToString());
            }
            str.Append("\nAS\n");
            str.Append("BEGIN\n");
            str.Append("SET NOCOUNT ON;\n");

            
            // Skipped when empty because SqlStatmentCollection.ToString reads its first statement
            // and would throw; the body then holds only SET NOCOUNT ON.
            if (Statments.Count>0)
            {
                str.Append(Statments.ToString()) ; 
            }
           
        
            str.Append("\nEND\n");
            return str.ToString();
        }
    }

   
}
