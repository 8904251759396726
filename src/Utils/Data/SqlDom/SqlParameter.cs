/*
 * Describes a stored-procedure parameter declaration by name, SqlDbType, size, optional default
 * and output flag, and renders it as declaration text. The shorter constructors chain to the full
 * one with size 0 and a null default.
 */
using System;
using System.Data;

namespace Utils.Data.SqlDom
{
    public class SqlParameter
    {
        private int _size;

        private string _paramName;
        private SqlDbType _type;
        private object _defautValue;
        private bool _isOutParam;

        public SqlParameter(string ParamName, SqlDbType DbType, int Size, object DefaultValue)
        {
            _paramName = ParamName;
            _type = DbType;
            _defautValue = DefaultValue;
            _size = Size;
        }

        public SqlParameter(string ParamName, SqlDbType DbType, int Size):this(ParamName,DbType,Size,null)
        {
        }

        public SqlParameter(string ParamName, SqlDbType DbType, object DefaultValue):this(ParamName,DbType,0,DefaultValue)
        {       
        }

        public SqlParameter(string ParamName, SqlDbType DbType):this(ParamName,DbType,0,null)
        {
        }


        public bool IsOutput
        {
            get { return _isOutParam; }
            set { _isOutParam = value; }
        }

        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }


        public string ParamName
        {
            get { return _paramName; }
            set { _paramName = value; }
        }

        public SqlDbType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public object DefaultValue
        {
            get { return _defautValue; }
            set { _defautValue = value; }
        }

        /// <summary>
        /// "Id", NVarChar, size 50, default "x" and IsOutput true give FormatParam("Id") + "
        /// NVarChar(50) = " + IfStringAddQuates("x") + " OUTPUT"; the type part is the enum
        /// member's name.
        /// </summary>
        public override string ToString()
        {
            string str = HelperStringFormater.FormatParam(ParamName) + " ";
            str += _type.ToString();
            // Only Char, NChar, NVarChar and VarChar get a length, rendered as "(0)" when size is
            // 0; other types such as Decimal or VarBinary never get one.
            if (_type == SqlDbType.Char || _type == SqlDbType.NChar || _type == SqlDbType.NVarChar
                || _type == SqlDbType.VarChar)
            {
                str += "(" + _size.ToString() + ")";
            }
            // A null default omits the " = ..." part; any other default is turned into a string
            // before quoting.
            if (DefaultValue!=null)
            {
                str += " = " + HelperStringFormater.IfStringAddQuates(DefaultValue.ToString());
            }

            if (IsOutput)
                str += " OUTPUT";


            return str;
        }
    }
}
