using System.Collections.Generic;

namespace Utils.Data.SqlDom
{
    public class SetSqlStatment:SqlStatment
    {
        private KeyValuePair<string, object> _param;

        public void SetParamter(string ParamName,object Value)
        {
            _param = new KeyValuePair<string, object>(ParamName, Value);

        }


        internal override void GetParams(System.Data.Common.DbCommand command)
        {
        }

        public override string ToString()
        {
          return "SET " + HelperStringFormater.FormatParam(_param.Key ) + " = " + _param.Value.ToString();
        }
    }
}
