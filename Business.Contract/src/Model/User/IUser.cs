using System;
using System.Globalization;
using System.IO;

namespace Business.Contract.Model.User
{
    /// <summary>
    /// A user. Equality goes through IEquatable&lt;IUser&gt;.
    /// </summary>
    public interface IUser : IEntity, IEquatable<IUser>
    {
        /// <summary>
        /// Culture of the user, used for formatting.
        /// </summary>
        CultureInfo Locale { get; }

        /// <summary>
        /// Gets a delegate that allows you to access the users image
        /// </summary>
        Func<Stream> ImageStream { get; }

        /// <summary>
        /// Gets the users full name
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// E-mail address of the user.
        /// </summary>
        string Email { get; }
        /// <summary>
        /// Time the user was created.
        /// </summary>
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
