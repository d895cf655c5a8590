/*
 * Holds one issue status as a change-notifying entity that can be refreshed from another
 * IIssueStatus. Each public property writes its private backing field only when the new value
 * differs, then calls RaisePropertyChanged with its name, so assigning an equal value stays
 * silent. UpdateFrom copies every property through these setters, so a refresh raises
 * notifications only for values that really changed. Title, IsInitial and IsTerminal also feed
 * PropertiesToPrint, so their setters announce that property too. Equality with other statuses
 * goes by Id alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Business.Contract.Model.Issue.Status;

namespace Business.Model.Entity.Issue
{
    internal class IssueStatus : BaseEntity, Business.Contract.Model.IEntity, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueStatus>, IIssueStatus
    {
        private string _title;
        private bool _conditionalEditing;
        private int _sort;
        private Color _color;
        private DateTimeOffset _createdDate;
        private DateTimeOffset _receivedDate;
        private bool _isDraft;
        private bool _isInitial;
        private bool _isTerminal;
        private bool _isPassed;
        private IReadOnlyCollection<string> _editableIssueFieldTags;
        private IReadOnlyCollection<string> _tags;

        public IssueStatus(string id) : base(id)
        {
        }

        public string Title
        {
            get => _title;
            set
            {
                // Ordinal, case-sensitive comparison: "Open" to "open" counts as a change, while
                // null to null does not.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                // PropertiesToPrint reads Title, so it is announced before Title itself; any
                // property added to PropertiesToPrint needs the same call in its setter.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }

        public bool ConditionalEditing
        {
            get => _conditionalEditing;
            set
            {
                if (_conditionalEditing == value)
                {
                    return;
                }

                _conditionalEditing = value;
                RaisePropertyChanged(nameof(ConditionalEditing));
            }
        }

        public int Sort
        {
            get => _sort;
            set
            {
                if (_sort == value)
                {
                    return;
                }

                _sort = value;
                RaisePropertyChanged(nameof(Sort));
            }
        }

        public Color Color
        {
            get => _color;
            set
            {
                // Color equality looks at the color's name and kind as well as its ARGB value, so
                // replacing Color.Red with Color.FromArgb(255, 0, 0) still counts as a change.
                if (_color == value)
                {
                    return;
                }

                _color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // DateTimeOffset.Equals compares UTC instants, so 10:00 +02:00 and 08:00 +00:00
                // are equal, and the stored value keeps its old offset.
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

        public bool IsDraft
        {
            get => _isDraft;
            set
            {
                if (_isDraft == value)
                {
                    return;
                }

                _isDraft = value;
                RaisePropertyChanged(nameof(IsDraft));
            }
        }

        public bool IsInitial
        {
            get => _isInitial;
            set
            {
                if (_isInitial == value)
                {
                    return;
                }

                _isInitial = value;
                // PropertiesToPrint includes IsInitial, so it is announced first, as in the Title
                // setter.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(IsInitial));
            }
        }

        public bool IsTerminal
        {
            get => _isTerminal;
            set
            {
                if (_isTerminal == value)
                {
                    return;
                }

                _isTerminal = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(IsTerminal));
            }
        }

        public bool IsPassed
        {
            get => _isPassed;
            set
            {
                if (_isPassed == value)
                {
                    return;
                }

                _isPassed = value;
                RaisePropertyChanged(nameof(IsPassed));
            }
        }

        public IReadOnlyCollection<string> EditableIssueFieldTags
        {
            get => _editableIssueFieldTags;
            set
            {
                // The static object.Equals is true for the same reference or two nulls, and
                // otherwise defers to the collection's own Equals; a new collection holding the
                // same tags is therefore normally stored and announced as a change.
                if (Equals(_editableIssueFieldTags, value))
                {
                    return;
                }

                _editableIssueFieldTags = value;
                RaisePropertyChanged(nameof(EditableIssueFieldTags));
            }
        }

        public IReadOnlyCollection<string> Tags
        {
            get => _tags;
            set
            {
                if (Equals(_tags, value))
                {
                    return;
                }

                _tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }

        /// <summary>
        /// Copies all twelve settable properties from entity into this instance, but not Id; a null
        /// entity throws NullReferenceException on the first read. Because each assignment goes
        /// through its setter, only properties whose values differ raise notifications.
        /// </summary>
        public void UpdateFrom(IIssueStatus entity)
        {
            Title = entity.Title;
            ConditionalEditing = entity.ConditionalEditing;
            Sort = entity.Sort;
            Color = entity.Color;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            IsDraft = entity.IsDraft;
            IsInitial = entity.IsInitial;
            IsTerminal = entity.IsTerminal;
            IsPassed = entity.IsPassed;
            EditableIssueFieldTags = entity.EditableIssueFieldTags;
            Tags = entity.Tags;
        }

        /// <summary>
        /// Two statuses are equal when their Id values match, whatever their other properties hold;
        /// null is never equal.
        /// </summary>
        public bool Equals(IIssueStatus other)
        {
            return other != null && Id == other.Id;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            get
            {
                // Yields three key/value pairs; the booleans go through bool.ToString, so a
                // terminal status gives ("IsTerminal", "True").
                return new[] { ("Title", Title), ("IsInitial", IsInitial.ToString()), ("IsTerminal", IsTerminal.ToString()) };
            }
        }
    }
}
