/*
 * Describes a stored-procedure call: its text is only the procedure name, StatmentType reports
 * CommandType.StoredProcedure, and two dictionaries hold input and output parameter values.
 * GetParams turns both dictionaries into command parameters, and GetDataFromParam reads output
 * values from a parameter collection back into OutputParameters.
 */
using System.Data;
using System.Collections.Generic;
using System.Data.Common;

namespace Utils.Data.SqlDom
{
    public class StoredProcedureCallSqlStatment:SqlStatment
    {
        #region Private Mehods
        internal override void GetParams(DbCommand command)
        {
            DbParameter param;
            // Dictionary keys are used verbatim as parameter names, with no FormatParam step or
            // renaming, and null values become DBNull; inputs are added before outputs.
            foreach (KeyValuePair<string, object> paramter in this.Parameters)
            {
                param = command.CreateParameter();
                param.ParameterName = paramter.Key;
                param.Value = HelperStringFormater.IfNullReturnDBNull(paramter.Value);
                command.Parameters.Add(param);
            }

            foreach (KeyValuePair<string, object> paramter in this.OutputParameters)
            {
                param = command.CreateParameter();
                param.ParameterName = paramter.Key;
                param.Value = HelperStringFormater.IfNullReturnDBNull(paramter.Value);
                // The dictionary value only seeds the output parameter; GetDataFromParam later
                // replaces it with the value the parameter holds.
                param.Direction = ParameterDirection.Output;

                command.Parameters.Add(param);
            }

           
        }


       
        #endregion

        private Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public Dictionary<string, object> Parameters
        {
            get { return _parameters; }
        }

        private Dictionary<string, object> _outParameters = new Dictionary<string, object>();
        public Dictionary<string, object> OutputParameters
        {
            get { return _outParameters; }
        }

        private string _procedureName;
        public string ProcedureName
        {
            get { return _procedureName; }
            set { _procedureName = value; }
        }

        public override string ToString()
        {
            return ProcedureName; 
        }

        internal override CommandType StatmentType()
        {
            return CommandType.StoredProcedure;
        }

        internal override void GetDataFromParam(object DataObject, DbParameterCollection paramters)
        {
            foreach (DbParameter param in paramters)
            {
                // Only parameters marked exactly Output are copied, under their own names, adding
                // keys not yet present; InputOutput and ReturnValue parameters are passed over.
                if (param.Direction == ParameterDirection.Output)
                {
                    this.OutputParameters[param.ParameterName] = param.Value; 
                }
            }
        }
    }
}
