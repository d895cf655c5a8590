/*
 * Holds a form template entity whose setters compare the incoming value with the stored one and
 * only assign and raise a property-changed notification when they differ, so assigning an equal
 * value produces no event. UpdateFrom copies every field from another IFormTemplate through those
 * same setters, so a synchronization pass notifies only about fields that really changed. Code and
 * Title also raise a change for PropertiesToPrint, which builds its printed pairs from those two
 * values. The explicit IEntity.Id implementation returns base.Id, so the synchronizer contract
 * sees the same identifier as the base entity.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Form;

namespace Business.Model.Entity.Form
{
    internal class FormTemplate : BaseEntity, IFormTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormTemplate>
    {
        /// <summary>
        /// Backing fields are read by the getters and written only inside the setters, after the
        /// equality check.
        /// </summary>
        private DateTimeOffset createdDate;
        private DateTimeOffset receivedDate;
        private int sort;
        private string code;
        private string description;
        private string title;
        private bool optional;
        private IReadOnlyCollection<string> tags;
        /// <inheritdoc />
        public FormTemplate(string id) : base(id)
        {
        }
        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            set
            {
                // DateTimeOffset.Equals compares instants, not offsets: 10:00 +00:00 and 12:00
                // +02:00 count as equal, so the stored offset is kept and nothing is raised.
                if (DateTimeOffset.Equals(createdDate, value)) return;
                createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }
        /// <inheritdoc />
        public DateTimeOffset ReceivedDate
        {
            get => receivedDate;
            set
            {
                // Same instant-based check as CreatedDate: a value differing only in offset leaves
                // the field and its offset unchanged.
                if (DateTimeOffset.Equals(receivedDate, value)) return;
                receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
            }
        }
        /// <inheritdoc />
        public int Sort
        {
            get => sort;
            set
            {
                if (sort == value) return;
                sort = value;
                RaisePropertyChanged(nameof(Sort));
            }
        }
        /// <inheritdoc />
        public string Code
        {
            get => code;
            set
            {
                // Ordinal comparison treats a case-only difference as a change, while two nulls
                // count as equal and are skipped.
                if (string.Equals(code, value, StringComparison.Ordinal)) return;
                code = value;
                // PropertiesToPrint reads Code, so listeners of the printed pairs are told before
                // the Code notification itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Code));
            }
        }
        /// <inheritdoc />
        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal)) return;
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
        /// <inheritdoc />
        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                // PropertiesToPrint also reads Title, so it is raised here as it is for Code.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }
        /// <inheritdoc />
        public bool Optional
        {
            get => optional;
            set
            {
                if (optional == value) return;
                optional = value;
                RaisePropertyChanged(nameof(Optional));
            }
        }
        /// <inheritdoc />
        public IReadOnlyCollection<string> Tags
        {
            get => tags;
            set
            {
                // Static object.Equals matches by reference unless the collection type overrides
                // Equals, so a new collection with the same items still counts as a change.
                if (Equals(tags, value)) return;
                tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }

        /// <inheritdoc />
        public void UpdateFrom(IFormTemplate entity)
        {
            // The source must not be null. Each value goes through its setter, so only differing
            // fields raise notifications, and Tags stores the source's collection reference.
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            Sort = entity.Sort;
            Code = entity.Code;
            Description = entity.Description;
            Title = entity.Title;
            Optional = entity.Optional;
            Tags = entity.Tags;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            ("Code", Code),
            ("Title", Title)
        };

        /// <inheritdoc />
        string EntitySynchronizer.Contract.Entity.IEntity.Id => base.Id;
    }
}
