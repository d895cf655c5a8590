/*
 * Holds one issue template as a change-notifying entity that can be refreshed from another
 * IIssueTemplate. Each setter stores a new value in its backing field only when it differs from
 * the current one, then calls RaisePropertyChanged with the property name. Code and Title make up
 * PropertiesToPrint, so their setters announce that property as well. UpdateFrom pushes every
 * property of the source through these setters, so only real differences raise notifications.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;

namespace Business.Model.Entity.Issue
{
    internal class IssueTemplate : BaseEntity, IIssueTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueTemplate>
    {
        private string _code;
        private string _title;
        private bool _isPublished;
        private string _publishMessage;
        private DateTimeOffset _createdDate;
        private DateTimeOffset _receivedDate;
        private IIssueDisplayTemplate _issueDisplayTemplate;
        private ISubcategory _subcategory;
        private IReadOnlyCollection<string> _tags;

        public IssueTemplate(string id) : base(id)
        {
        }

        public string Code
        {
            get => _code;
            set
            {
                // Ordinal comparison: a change in letter case alone, such as "ab" to "AB", is
                // stored and announced.
                if (string.Equals(_code, value, StringComparison.Ordinal))
                {
                    return;
                }

                _code = value;
                // PropertiesToPrint reads Code and Title, so both setters announce it before their
                // own name.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Code));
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
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }

        public bool IsPublished
        {
            get => _isPublished;
            set
            {
                if (_isPublished == value)
                {
                    return;
                }

                _isPublished = value;
                RaisePropertyChanged(nameof(IsPublished));
            }
        }

        public string PublishMessage
        {
            get => _publishMessage;
            set
            {
                if (string.Equals(_publishMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _publishMessage = value;
                RaisePropertyChanged(nameof(PublishMessage));
            }
        }

        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // Compares UTC instants only, so a value at the same moment with a different
                // offset leaves the stored offset unchanged.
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

        public IIssueDisplayTemplate IssueDisplayTemplate
        {
            get => _issueDisplayTemplate;
            set
            {
                // The static object.Equals treats the same reference or two nulls as no change;
                // otherwise the current value's own Equals decides, so the stored instance is
                // replaced only when that reports a difference.
                if (Equals(_issueDisplayTemplate, value))
                {
                    return;
                }

                _issueDisplayTemplate = value;
                RaisePropertyChanged(nameof(IssueDisplayTemplate));
            }
        }

        public ISubcategory Subcategory
        {
            get => _subcategory;
            set
            {
                if (Equals(_subcategory, value))
                {
                    return;
                }

                _subcategory = value;
                RaisePropertyChanged(nameof(Subcategory));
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
        /// Copies the nine settable properties from entity, but not Id; a null entity throws
        /// NullReferenceException at the first read. The order differs from declaration order, so
        /// when all of them change, listeners see IsPublished reported first and Tags last.
        /// </summary>
        public void UpdateFrom(IIssueTemplate entity)
        {
            IsPublished = entity.IsPublished;
            PublishMessage = entity.PublishMessage;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            IssueDisplayTemplate = entity.IssueDisplayTemplate;
            Title = entity.Title;
            Code = entity.Code;
            Subcategory = entity.Subcategory;
            Tags = entity.Tags;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            get
            {
                // Two pairs, Code first; a null Code or Title passes through as a null value.
                return new[] { ("Code", Code), ("Title", Title) };
            }
        }
    }
}
