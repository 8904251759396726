/*
 * Opens an Excel workbook through OLE DB and runs text queries against it. Every constructor goes
 * through Initilize, which stores the file name, version, header flag and IMEX value and builds
 * the inherited Connection from them at once; no member changes those fields later. A query is
 * chosen by an InitilizeGetSheet overload or by InitlizeGet, which only store command text that
 * the Text override exposes as a text command. GetSheets opens and closes the connection itself.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.IO;

namespace Utils.Data.Excel
{
    public enum ExcelVersion
    {
        Excel8,
        Excel12
    }
    public class SqlExcelManager : SqlManager
    {
        #region Private Methods
        /// <summary>
        /// Placeholders are {0} the file path, {1} the header flag and {2} the IMEX value; a bool
        /// fills {1} as "True" or "False", and {2} is 0 or 1.
        /// </summary>
        private const string defaultExcel8ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};" +
            "Extended Properties=\"Excel 8.0;HDR={1};IMEX={2};CHARSET=utf8\";";

        private const string defaultExcel12ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}" +
            ";Extended Properties=\"Excel 12.0;HDR={1};IMEX={2};CHARSET=utf8\";";

        ExcelVersion _version;
        bool _hdr;
        int _imex;
        string _fileName;
        string _commandText;

        /// <summary>
        /// Reads the version, file name and both flags, so those fields must be set before it runs;
        /// an enum value outside the two known versions throws NotSupportedException.
        /// </summary>
        private string ValideConnectionString()
        {
            switch (Version)
            {
                case ExcelVersion.Excel8:
                    return string.Format(defaultExcel8ConnectionString,
                        _fileName, _hdr, _imex);
                case ExcelVersion.Excel12:
                    return string.Format(defaultExcel12ConnectionString,
                        _fileName, _hdr, _imex);
                default:
                    throw new NotSupportedException();
            }
        }
        #endregion

        #region Constructors
        public SqlExcelManager(
            string FileName,
            bool RetriveAllDataAsStrings,
            bool TrateFirtRowAsColumnNames)
        {
            // Path.GetExtension keeps the dot and the case, so only an exact ".xls" or ".xlsx"
            // matches; ".XLS", no extension or any other extension throws, and such files need an
            // overload that takes an ExcelVersion.
            string ext = Path.GetExtension(FileName);
            if (ext == ".xls")
            {
                Initilize(
                    FileName,
                    ExcelVersion.Excel8,
                    RetriveAllDataAsStrings,
                    TrateFirtRowAsColumnNames);
            }
            else if (ext == ".xlsx")
            {
                Initilize(
                    FileName,
                    ExcelVersion.Excel12,
                    RetriveAllDataAsStrings,
                    TrateFirtRowAsColumnNames);
            }
            else
                throw new NotSupportedException(
                    "File extenstion not supported, use " +
                    "SqlExcelManager(string FileName, ExcelVersion version) to select an excel version"
                    );
        }

        /// <summary>
        /// Same extension rule as above, with strings mode off and the first row used as column
        /// names.
        /// </summary>
        public SqlExcelManager(string FileName)
        {
            string ext = Path.GetExtension(FileName);
            if (ext == ".xls")
            {
                Initilize(
                    FileName,
                    ExcelVersion.Excel8,
                    false,
                    true);
            }
            else if (ext == ".xlsx")
            {
                Initilize(
                    FileName,
                    ExcelVersion.Excel12,
                    false,
                    true);
            }
            else
                throw new NotSupportedException(
                    "File extenstion not supported, use " +
                    "SqlExcelManager(string FileName, ExcelVersion version) to select an excel version"
                    );
        }

        public SqlExcelManager(
            string FileName, ExcelVersion version)
        {
            Initilize(FileName, version, false, true);
        }

        public SqlExcelManager(
            string FileName, ExcelVersion version,
            bool RetriveAllDataAsStrings, bool TrateFirtRowAsColumnNames)
        {
            Initilize(FileName, version, RetriveAllDataAsStrings, TrateFirtRowAsColumnNames);
        }

        private void Initilize(
            string FileName, ExcelVersion version,
            bool RetriveAllDataAsStrings, bool TrateFirtRowAsColumnNames)
        {
            // The fields are assigned before the connection is built because
            // ValideConnectionString formats them; RetriveAllDataAsStrings true and
            // TrateFirtRowAsColumnNames false give "HDR=False;IMEX=1".
            _fileName = FileName;
            _version = version;
            _hdr = TrateFirtRowAsColumnNames;
            _imex = RetriveAllDataAsStrings ? 1 : 0;
            Connection = new OleDbConnection(ValideConnectionString());
        }

        #endregion

        public bool TrateFirtRowAsColumnNames
        {
            get { return _hdr; }
        }

        public bool RetriveAllDataAsStrings
        {
            get { return _imex == 1; }
        }

        public ExcelVersion Version
        {
            get { return _version; }
        }

        protected override CommandType CommandType
        {
            get { return CommandType.Text; }
        }

        /// <summary>
        /// Null until an InitilizeGetSheet or InitlizeGet call; each such call replaces the
        /// previous text.
        /// </summary>
        protected override string Text
        {
            get { return _commandText; }
        }

        /// <summary>
        /// Get the all tables (sheets ) names in excel file
        /// </summary>
        public DataTable GetSheets()
        {
            // The connection is opened for this call only and closed in finally whether GetSchema
            // succeeds or fails; a failure is rethrown as whatever TranslateException returns.
            try
            {
                OpenConnection();
                return 
                    Connection.GetSchema("Tables");
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// The name is wrapped in square brackets, so a ']' inside it would close the bracket early
        /// and is rejected; null passes through unchanged and yields "[$]".
        /// </summary>
        private static string CheckSheetName(string sheetName)
        {
            if (sheetName != null && sheetName.IndexOf(']') >= 0)
                throw new ArgumentException("Sheet name cannot contain ']'.", "sheetName");
            return sheetName;
        }

        public void InitilizeGetSheet(string sheetName)
        {
            // The "$" suffix addresses a whole worksheet: "Sales" gives "SELECT * FROM [Sales$]".
            _commandText = "SELECT * FROM [" + CheckSheetName(sheetName) + "$]";
        }

        public void InitilizeGetSheet(int sheetNumber)
        {
            // The number only forms a name: 3 selects the sheet named "sheet3", not the third
            // sheet by position.
            InitilizeGetSheet("sheet" + sheetNumber);
        }

        public void InitilizeGetSheet(string sheetName, int startIndex,
            int pagesize)
        {
            // Reads columns A to Z only; startIndex 2 and pagesize 10 give "[Sales$A2:Z12]", rows
            // 2 to 12 inclusive, which is eleven rows.
            _commandText = "SELECT * FROM [" + CheckSheetName(sheetName) +
                "$A" + startIndex + ":Z" + (startIndex +
                pagesize) + 
                "]";
        }

        public void InitilizeGetSheet(int sheetNumber, int startIndex,
            int pagesize)
        {
            InitilizeGetSheet("sheet" + sheetNumber, startIndex, pagesize);
        }

        public void InitlizeGet( string text )
        {
            _commandText = text;
        }
    }
}
