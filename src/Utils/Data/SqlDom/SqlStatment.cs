/*
 * Base for statements run by SqlExecuterManager, which adds parameters with GetParams, takes the
 * text from ToString and the command type from StatmentType, and afterwards passes parameters back
 * through GetDataFromParam.
 */
namespace Utils.Data.SqlDom
{
    using System.Data;
	using System.Data.Common;
	using System;
 
    public abstract class SqlStatment
    {
        internal abstract void GetParams(DbCommand command);
        internal virtual CommandType StatmentType()
        {
            return CommandType.Text;
        }
        internal virtual void GetDataFromParam(Object DataObject, DbParameterCollection paramters)
        {
        }

        public string AppendString
        {
            get;
            set;
        }
        

        public override string ToString()
        {
            return AppendString;
        }
    }
}
