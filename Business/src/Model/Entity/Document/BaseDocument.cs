/*
 * Abstract base for document entities, holding name, size, format, lifecycle dates and creators.
 * Each setter compares with the fitting equality: ordinal for strings, DateTimeOffset.Equals for
 * dates, Nullable.Equals for optional dates, and object.Equals for references. It raises a change
 * only when the value really differs. Derived documents call UpdateFrom first and then copy their
 * own fields, so this method defines the shared part of synchronization. Name also refreshes
 * PropertiesToPrint, since it is the only printed value.
 */
using Business.Contract.Model.Document;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Contract;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;

namespace Business.Model.Entity.Document
{
    internal abstract class BaseDocument : BaseEntity, IDocument, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IDocument>
    {
        private string _name;
        /// <summary>
        /// Stored as int, so a size can be at most int.MaxValue, which is 2,147,483,647 bytes.
        /// </summary>
        private int _fileSize;
        private FileFormatType _fileFormat;
        private DateTimeOffset _createdDate;
        private DateTimeOffset _lastModifiedDate;
        /// <summary>
        /// These two dates are nullable, so null stays distinct from every date value.
        /// </summary>
        private DateTimeOffset? _receivedDate;
        private DateTimeOffset? _syncedDate;
        private IUser _createdByUser;
        private ITeam _createdByTeam;

        public BaseDocument(string id) : base(id) { }

        /// <summary>
        ///     The name of the document.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                // The printed summary consists only of Name, so it is announced as changed before
                // Name itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        ///     The size of the file in bytes.
        /// </summary>
        public int FileSize
        {
            get => _fileSize;
            set
            {
                if (_fileSize == value)
                    return;

                _fileSize = value;
                RaisePropertyChanged(nameof(FileSize));
            }
        }

        /// <summary>
        ///     The format of the document.
        /// </summary>
        public FileFormatType FileFormat
        {
            get => _fileFormat;
            set
            {
                if (_fileFormat == value)
                    return;

                _fileFormat = value;
                RaisePropertyChanged(nameof(FileFormat));
            }
        }

        /// <summary>
        ///     The date the document was created.
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // DateTimeOffset.Equals compares the UTC instant, so 10:00+02:00 equals
                // 08:00+00:00. Assigning one over the other keeps the old offset and raises
                // nothing.
                if (DateTimeOffset.Equals(_createdDate, value))
                    return;

                _createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <summary>
        ///     The date the document was last modified.
        /// </summary>
        public DateTimeOffset LastModifiedDate
        {
            get => _lastModifiedDate;
            set
            {
                if (DateTimeOffset.Equals(_lastModifiedDate, value))
                    return;

                _lastModifiedDate = value;
                RaisePropertyChanged(nameof(LastModifiedDate));
            }
        }

        /// <summary>
        ///     The date the document was received in the app.
        /// </summary>
        public DateTimeOffset? ReceivedDate
        {
            get => _receivedDate;
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus any date as different,
                // so clearing a date that was set does notify.
                if (Nullable.Equals(_receivedDate, value))
                    return;

                _receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        /// <summary>
        ///     The date the document was synced with the server.
        /// </summary>
        public DateTimeOffset? SyncedDate
        {
            get => _syncedDate;
            set
            {
                if (Nullable.Equals(_syncedDate, value))
                    return;

                _syncedDate = value;
                RaisePropertyChanged(nameof(SyncedDate));
            }
        }

        /// <summary>
        ///     User that created the document.
        /// </summary>
        public IUser CreatedByUser
        {
            get => _createdByUser;
            set
            {
                if (Equals(_createdByUser, value))
                    return;

                _createdByUser = value;
                RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        /// <summary>
        ///     The team that created the document.
        /// </summary>
        public ITeam CreatedByTeam
        {
            get => _createdByTeam;
            set
            {
                if (Equals(_createdByTeam, value))
                    return;

                _createdByTeam = value;
                RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        /// <summary>
        /// Fields are copied dates first, then size, creators, name and format. Each assignment
        /// raises its own events in that order, so listeners can see a half-updated document during
        /// the call. Id is left as it is.
        /// </summary>
        public void UpdateFrom(IDocument entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            SyncedDate = entity.SyncedDate;
            LastModifiedDate = entity.LastModifiedDate;
            FileSize = entity.FileSize;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Name = entity.Name;
            FileFormat = entity.FileFormat;
        }

        /// <summary>
        /// Only the name is printed, and it may be null.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[] {("Name", Name)};
        /// <summary>
        /// The explicit IEntity.Id forwards to the inherited Id.
        /// </summary>
        string IEntity.Id => Id;
    }
}
