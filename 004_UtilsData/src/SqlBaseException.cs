using System;
using System.Diagnostics.CodeAnalysis;

namespace Utils.Data
{
    /// <summary>
    /// Base for the typed database errors; the causing error is kept as InnerException.
    /// </summary>
    public class SqlBaseException : Exception
    {
        public SqlBaseException(string message, Exception innerException)
            : base(message, innerException)
        {
      
        }
    }

}
