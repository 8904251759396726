using System;

namespace Utils.Data
{
    /// <summary>
    /// Login failure; callers can also catch it as SqlBaseException.
    /// </summary>
    public class SqlLoginException : SqlBaseException
    {
        public SqlLoginException(string message, Exception innerException)
            : base(message, innerException)
        {
      
        }
    }
}
