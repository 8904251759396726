/*
 * Exception hierarchy for database failures: SqlBaseException carries a message and the original
 * exception, and three subclasses add nothing but a type, so callers can catch unique-constraint,
 * foreign-key or login failures apart or catch the base for all of them.
 */
namespace Utils.Data
{
    using System;

    public class SqlBaseException : System.Exception
    {
        public SqlBaseException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class SqlUniqueConstraintException : SqlBaseException
    {
        public SqlUniqueConstraintException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class SqlForeignKeyException : SqlBaseException
    {
        public SqlForeignKeyException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class SqlLoginException : SqlBaseException
    {
        public SqlLoginException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
