using System;

namespace Utils.Data
{
    /// <summary>
    /// Foreign-key violation; callers can also catch it as SqlBaseException.
    /// </summary>
    public class SqlForeignKeyException : SqlBaseException
    {
        public SqlForeignKeyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
