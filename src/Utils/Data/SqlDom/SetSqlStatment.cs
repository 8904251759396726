/*
 * Renders a single "SET parameter = value-parameter" statement and adds the value as a command
 * parameter.
 */
using System.Collections.Generic;

namespace Utils.Data.SqlDom
{
    public class SetSqlStatment:SqlStatment
    {
        private KeyValuePair<string, object> _param;
        private SqlSetValueClause _value;

        /// <summary>
        /// Must be called before GetParams or ToString, which both read _value and would otherwise
        /// hit null.
        /// </summary>
        public void SetParamter(string ParamName,object Value)
        {
            _param = new KeyValuePair<string, object>(ParamName, Value);
            // The value goes in as its own parameter, e.g. "SET @Total = @TotalValue".
            _value = new SqlSetValueClause(ParamName + "Value", Value);
        }


        internal override void GetParams(System.Data.Common.DbCommand command)
        {
            System.Data.Common.DbParameter param = command.CreateParameter();
            // UniqueKey may rename the key when the command already holds it, and ToString prints
            // the renamed key, so parameters are added before the text is built.
            param.ParameterName = _value.UniqueKey(command);
            param.Value = HelperStringFormater.IfNullReturnDBNull(_value.Value);
            command.Parameters.Add(param);
        }

        public override string ToString()
        {
          return "SET " + HelperStringFormater.FormatParam(_param.Key ) + " = " + _value.Entry.Key;
        }
    }
}
