/*
 * Exception for a permission that was not granted. Its three constructors pass the message and
 * inner exception straight to the base Exception and add no state of their own.
 */
namespace Presentation.Exceptions
{
    using System;

    public class PermissionNotGrantedException : Exception
    {
        public PermissionNotGrantedException()
            : base()
        {
        }

        public PermissionNotGrantedException(string message)
            : base(message)
        {
        }

        public PermissionNotGrantedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
