/*
 * Builds "Missing entity" messages from an entity type and an optional reference, or takes a
 * ready-made message. The Type overload and the string overload both route through the same string
 * formatter.
 */
using System;

namespace Business.Contract.Exceptions
{
    /// <summary> Signifies that an entity could not be found. </summary>
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(Type entityType, string entityReference = null,
            Exception innerException = null)
            : base(ToMessageInternal(entityType, entityReference), innerException)
        {
        }

        public EntityNotFoundException(string entityType, string entityReference = null,
            Exception innerException = null)
            : base(ToMessageInternal(entityType, entityReference), innerException)
        {
        }

        public EntityNotFoundException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        private static string ToMessageInternal(Type entityType, string entityreference = null)
        {
            // Type.Name leaves out the namespace, so typeof(Order) contributes just "Order".
            return ToMessageInternal(entityType.Name, entityreference);
        }

        private static string ToMessageInternal(string entityType, string entityReference = null)
        {
            // A null, empty or whitespace reference falls back to a fixed phrase: ("Order", " ")
            // gives "Missing entity Order : no further information.", while ("Order", "42") gives
            // "Missing entity Order : 42".
            var referenceMessage = string.IsNullOrWhiteSpace(entityReference)
                                   ? "no further information."
                                   : entityReference;

            return "Missing entity " + entityType + " : " + referenceMessage;
        }
    }
}
