/*
 * Holds a process profile's metadata: a current flag, created and received timestamps, the
 * creating user and team, template code, title, code, digits and tags. Setters raise change
 * notification only when the value really changes. Title and ProcessTemplateCode also notify
 * PropertiesToPrint, because that sequence yields exactly those two values. UpdateFrom copies
 * every field except Id from another profile during synchronization.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Process;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Model.Entity.Process
{
    internal class ProcessProfile : BaseEntity, IProcessProfile, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessProfile>
    {
        private bool _isCurrent;
        private DateTimeOffset _createdDate;
        private DateTimeOffset _receivedDate;
        private IUser _createdByUser;
        private ITeam _createdByTeam;
        private string _processTemplateCode;
        private string _title;
        private string _code;
        private string _digits;
        private IReadOnlyCollection<string> _tags;

        /// <inheritdoc />
        public ProcessProfile(string id) : base(id)
        {

        }

        public bool IsCurrent
        {
            get => _isCurrent;
            set
            {
                if (_isCurrent == value)
                {
                    return;
                }

                _isCurrent = value;
                RaisePropertyChanged(nameof(IsCurrent));
            }
        }

        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // DateTimeOffset.Equals compares instants, so 12:00+01:00 replacing 11:00+00:00
                // counts as unchanged and keeps the old offset.
                if (DateTimeOffset.Equals(_createdDate, value))
                {
                    return;
                }

                _createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        public DateTimeOffset ReceivedDate
        {
            get => _receivedDate;
            set
            {
                if (DateTimeOffset.Equals(_receivedDate, value))
                {
                    return;
                }

                _receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        /// <inheritdoc />
        public IUser CreatedByUser
        {
            get => _createdByUser;
            set
            {
                // Static object.Equals: null to null is unchanged, otherwise the user object's
                // Equals decides.
                if (Equals(_createdByUser, value))
                {
                    return;
                }

                _createdByUser = value;
                RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        /// <inheritdoc />
        public ITeam CreatedByTeam
        {
            get => _createdByTeam;
            set
            {
                // Static object.Equals: null to null is unchanged, otherwise the team object's
                // Equals decides.
                if (Equals(_createdByTeam, value))
                {
                    return;
                }

                _createdByTeam = value;
                RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        public string ProcessTemplateCode
        {
            get => _processTemplateCode;
            set
            {
                if (string.Equals(_processTemplateCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _processTemplateCode = value;
                // PropertiesToPrint yields this value, so listeners to it must hear of the change;
                // it is raised before the property's own name.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(ProcessTemplateCode));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                // Title is also yielded by PropertiesToPrint, so both names are raised; Code and
                // Digits are not printed and raise only their own names.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                {
                    return;
                }

                _code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }

        public string Digits
        {
            get => _digits;
            set
            {
                if (string.Equals(_digits, value, StringComparison.Ordinal))
                {
                    return;
                }

                _digits = value;
                RaisePropertyChanged(nameof(Digits));
            }
        }

        public IReadOnlyCollection<string> Tags
        {
            get => _tags;
            set
            {
                // Static object.Equals on the collection object: a new collection holding the same
                // tags still counts as a change unless its type overrides Equals.
                if (Equals(_tags, value))
                {
                    return;
                }

                _tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }

        /// <summary>
        /// The argument must not be null. A change to ProcessTemplateCode or Title raises two
        /// notifications each.
        /// </summary>
        public void UpdateFrom(IProcessProfile entity)
        {
            IsCurrent = entity.IsCurrent;
            Code = entity.Code;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Digits = entity.Digits;
            ProcessTemplateCode = entity.ProcessTemplateCode;
            Title = entity.Title;
            Tags = entity.Tags;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            // The iterator is lazy, so each enumeration reads the current Title and template code;
            // it always yields these two pairs in this order, and their values may be null.
            get
            {
                yield return (nameof(Title), Title);
                yield return (nameof(ProcessTemplateCode), ProcessTemplateCode);
            }
        }
    }
}
