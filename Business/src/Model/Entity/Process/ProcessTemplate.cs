/*
 * Holds a process template's dates, code, title, display template, subcategory and tags as an
 * entity that raises change notifications. Each setter compares the new value with the stored one
 * and returns early when they are equal, so only real changes are stored and notified. UpdateFrom
 * pushes another template's values through these same setters, so a sync pass notifies only the
 * fields that differ. Code and Title also raise PropertiesToPrint, which yields those two as
 * key/value pairs for the base entity's printed summary.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Business.Contract.Model.Process;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Process
{
    /// <summary>
    /// Template that a process is created from. Code and Title also drive the printed summary.
    /// </summary>
    internal class ProcessTemplate : BaseEntity, IProcessTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessTemplate>
    {
        /// <summary>
        /// Backing fields, written only by their property setters, so every stored change goes with
        /// a notification.
        /// </summary>
        private DateTimeOffset _createdDate;
        private DateTimeOffset _receivedDate;
        private string _code;
        private string _title;
        private IProcessDisplayTemplate _processDisplayTemplate;
        private ISubcategory _subcategory;
        private IReadOnlyCollection<string> _tags;

        /// <inheritdoc />
        public ProcessTemplate(string id) : base(id)
        {

        }

        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // DateTimeOffset.Equals compares the instant, so 10:00+02:00 replacing 08:00+00:00
                // counts as unchanged and the old offset is kept.
                if (DateTimeOffset.Equals(_createdDate, value))
                {
                    return;
                }

                _createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <inheritdoc />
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

        public string Code
        {
            get => _code;
            set
            {
                // With ordinal comparison, "abc" to "ABC" is a change, null to null is not, and
                // null to an empty string is.
                if (string.Equals(_code, value, StringComparison.Ordinal))
                {
                    return;
                }

                _code = value;
                // PropertiesToPrint depends on Code, so it is notified alongside it.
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
                // PropertiesToPrint is raised before Title, in the same order as the Code setter
                // uses.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }

        public IProcessDisplayTemplate ProcessDisplayTemplate
        {
            get => _processDisplayTemplate;
            set
            {
                // The display template is compared with Equals, so an equal instance is neither
                // stored nor notified.
                if (Equals(_processDisplayTemplate, value))
                {
                    return;
                }

                _processDisplayTemplate = value;
                RaisePropertyChanged(nameof(ProcessDisplayTemplate));
            }
        }

        public ISubcategory Subcategory
        {
            get => _subcategory;
            set
            {
                // Uses the subcategory's own Equals if it overrides it, otherwise reference
                // identity.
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
                // Compared by reference: a new collection with the same tags raises a change,
                // while editing the same instance in place raises nothing.
                if (Equals(_tags, value))
                {
                    return;
                }

                _tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }

        /// <summary>
        /// Copies every field from another template. The nested display template is shared by
        /// reference and not copied into a separate instance. The entity must not be null.
        /// </summary>
        public void UpdateFrom(IProcessTemplate entity)
        {
            // Assignment order sets notification order. If both Code and Title change, listeners
            // see PropertiesToPrint, Code, PropertiesToPrint, Title.
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            Code = entity.Code;
            Title = entity.Title;
            ProcessDisplayTemplate = entity.ProcessDisplayTemplate;
            Subcategory = entity.Subcategory;
            Tags = entity.Tags;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            get
            {
                // Yielded lazily, so each enumeration reads the current Code and Title. A null
                // value is passed on as null.
                yield return (nameof(Code), Code);
                yield return (nameof(Title), Title);
            }
        }
    }
}
