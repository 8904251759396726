using System;

namespace Utils.Data
{
    /// <summary>
    /// Unique-constraint violation; callers can also catch it as SqlBaseException.
    /// </summary>
    public class SqlUniqueConstraintException : SqlBaseException
    {
        public SqlUniqueConstraintException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
