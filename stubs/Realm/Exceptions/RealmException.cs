// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the errors a database raises.
using System;

namespace Realms.Exceptions
{
    /// <summary>
    /// An error raised by a <see cref="Realm"/>.
    /// </summary>
    public class RealmException : Exception
    {
        internal RealmException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised on a change outside a write transaction, or on a second one.
    /// </summary>
    public class RealmInvalidTransactionException : RealmException
    {
        internal RealmInvalidTransactionException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised on adding an object that another database manages.
    /// </summary>
    public class RealmObjectManagedByAnotherRealmException : RealmException
    {
        internal RealmObjectManagedByAnotherRealmException(string message)
            : base(message)
        {
        }
    }
}
