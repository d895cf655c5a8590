using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Business.Contract.Model.User;
using ReactiveUI;
using Realms;

namespace Business.Model.Entity.User
{
    /// <summary>
    /// Class User.
    /// </summary>
    /// <seealso cref="Business.Model.Entity.BaseEntity" />
    /// <seealso cref="Business.Contract.Model.User.IUser" />
    internal class User : BaseEntity, IUser, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IUser>
    {
        /// <summary>
        /// The locale
        /// </summary>
        private CultureInfo _locale;
        /// <summary>
        /// The created date
        /// </summary>
        private DateTimeOffset _createdDate;
        /// <summary>
        /// The received date
        /// </summary>
        private DateTimeOffset _receivedDate;
        /// <summary>
        /// The image stream
        /// </summary>
        private Func<Stream> _imageStream;
        /// <summary>
        /// The display name
        /// </summary>
        private string _displayName;
        /// <summary>
        /// The email
        /// </summary>
        private string _email;

        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public User(string id) : base(id)
        {
        }

        /// <summary>
        /// Gets or sets the locale.
        /// </summary>
        /// <value>The locale.</value>
        public CultureInfo Locale
        {
            get => _locale;
            set
            {
                if (object.Equals(_locale, value))
                {
                    return;
                }

                _locale = value;
                this.RaisePropertyChanged(nameof(Locale));
            }
        }
        
        /// <summary>
        /// The created date 
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get => this._createdDate;

            set
            {
                if (DateTimeOffset.Equals(_createdDate, value))
                {
                    return;
                }

                this._createdDate = value;
                this.RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <summary>
        /// The received date
        /// </summary>
        public DateTimeOffset ReceivedDate
        {
            get => this._receivedDate;

            set
            {
                if (DateTimeOffset.Equals(_receivedDate, value))
                {
                    return;
                }

                this._receivedDate = value;
                this.RaisePropertyChanged(nameof(ReceivedDate));
            }
        }



        /// <summary>
        /// Gets or sets the image stream.
        /// </summary>
        /// <value>The image stream.</value>
        public Func<Stream> ImageStream
        {
            get => _imageStream;
            set
            {
                if (object.Equals(_imageStream, value))
                {
                    return;
                }

                _imageStream = value;
                this.RaisePropertyChanged(nameof(ImageStream));
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName
        {
            get => _displayName;
            set
            {
                if (string.Equals(_displayName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _displayName = value;
                // A PropertiesToPrint notification is raised because ToString output depends on
                // DisplayName.
                this.RaisePropertyChanged(nameof(PropertiesToPrint));
                this.RaisePropertyChanged(nameof(DisplayName));
            }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                // Email is part of the printed summary, so its change also notifies
                // PropertiesToPrint.
                this.RaisePropertyChanged(nameof(PropertiesToPrint));
                this.RaisePropertyChanged(nameof(Email));
            }
        }

        /// <summary>
        /// Updates from.
        /// </summary>
        /// <param name="entity">The <see cref="User"/> entity.</param>
        public void UpdateFrom(IUser entity)
        {
            // Each assignment goes through its setter, so only fields that really differ raise a
            // notification.
            this.Locale = entity.Locale;
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.ImageStream = entity.ImageStream;
            this.DisplayName = entity.DisplayName;
            this.Email = entity.Email;
        }

        /// <summary>
        /// Determines whether the specified <see cref="User" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="User" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="User" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(IUser other)
        {
            if (other is null)
            {
                return false;
            }

            // Equality depends only on Id and CreatedDate, so two users differing only in name or
            // email count as equal.
            return this.Id == other.Id && this.CreatedDate == other.CreatedDate;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
            => new[]
            {
                ("DisplayName", DisplayName),
                ("Email", Email),
            };

        /// <summary>
        /// The explicit interface implementation passes the base Id through to the IEntity
        /// contract.
        /// </summary>
        string EntitySynchronizer.Contract.Entity.IEntity.Id => Id;
    }
}
