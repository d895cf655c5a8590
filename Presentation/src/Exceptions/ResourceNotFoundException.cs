/*
 * Exception for a resource that cannot be found. The constructor builds the message from the id,
 * so id "abc" gives "Cannot find resource abc.", and the inner exception is null when omitted.
 */
namespace Presentation.Exceptions
{
    using System;

    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string resourceId, Exception innerException = null)
            : base(ToMessageInternal(resourceId), innerException)
        {
        }

        private static string ToMessageInternal(string resourceId)
        {
            return $"Cannot find resource {resourceId}.";
        }
    }
}
