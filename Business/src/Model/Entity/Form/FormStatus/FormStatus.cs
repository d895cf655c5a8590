/*
 * Holds one form status: its flags, color, dates, sort order, two tag lists and title. Every
 * setter stores a value and raises a property-change notice only when the value differs under that
 * property's comparison. UpdateFrom copies each property from another IFormStatus through these
 * setters, so copying an unchanged status raises nothing. The title and the initial, passed and
 * terminal flags also raise a notice for the printed summary, which lists exactly those four. Two
 * statuses count as equal under IFormStatus when their Ids match, whatever their other values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Business.Contract.Model.Form.FormStatus;

namespace Business.Model.Entity.Form.FormStatus
{
    /// <summary>
    /// A status a form can be in. Its flags and title feed the printed summary.
    /// </summary>
    internal class FormStatus : BaseEntity, Business.Contract.Model.IEntity, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormStatus>, IFormStatus
    {
        /// <summary>
        /// Backing fields start at their type defaults (false, zero, default Color, default
        /// DateTimeOffset, null), and the setters compare against these, so assigning a default
        /// value to a new instance raises no notice.
        /// </summary>
        private bool conditionalEditing;
        private bool isDraft;
        private bool isInitial;
        private bool isPassed;
        private bool isTerminal;
        private Color color;
        private DateTimeOffset createdDate;
        private DateTimeOffset receivedDate;
        private int sort;
        /// <summary>
        /// Both tag collections stay null until they are assigned, and nothing here replaces null
        /// with an empty collection.
        /// </summary>
        private IReadOnlyCollection<string> editableFormFieldTags;
        private IReadOnlyCollection<string> tags;
        private string title;

        /// <inheritdoc />
        public FormStatus(string id) : base(id)
        {
        }
        /// <inheritdoc />
        public bool ConditionalEditing
        {
            get => conditionalEditing;
            set
            {
                // The early return keeps repeated assignments of the same value silent, and every
                // setter in this class uses the same check, store, raise order.
                if (conditionalEditing == value) return;
                conditionalEditing = value;
                RaisePropertyChanged(nameof(ConditionalEditing));
            }
        }
        /// <inheritdoc />
        public bool IsDraft
        {
            get => isDraft;
            set
            {
                if (isDraft == value) return;
                isDraft = value;
                RaisePropertyChanged(nameof(IsDraft));
            }
        }
        /// <inheritdoc />
        public bool IsInitial
        {
            get => isInitial;
            set
            {
                if (isInitial == value) return;
                isInitial = value;
                // IsInitial, IsPassed, IsTerminal and Title each raise the summary notice, because
                // PropertiesToPrint reads them.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                // The field is already stored when both notices go out, so a listener on either
                // name reads the new value through the getter or PropertiesToPrint.
                RaisePropertyChanged(nameof(IsInitial));
            }
        }
        /// <inheritdoc />
        public bool IsPassed
        {
            get => isPassed;
            set
            {
                if (isPassed == value) return;
                isPassed = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(IsPassed));
            }
        }
        /// <inheritdoc />
        public bool IsTerminal
        {
            get => isTerminal;
            set
            {
                if (isTerminal == value) return;
                isTerminal = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(IsTerminal));
            }
        }
        /// <inheritdoc />
        public Color Color
        {
            get => color;
            set
            {
                // Color equality also compares the name and known-color state, so two colors with
                // the same ARGB value but different origins count as a change.
                if (color == value) return;
                color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }
        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            set
            {
                // The static DateTimeOffset.Equals compares UTC instants, so 12:00 +02:00
                // replacing 10:00 +00:00 counts as unchanged, keeps the stored offset and raises
                // nothing.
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
        public IReadOnlyCollection<string> EditableFormFieldTags
        {
            get => editableFormFieldTags;
            set
            {
                // Reference equality: a new collection with the same contents still raises a
                // notice.
                if (Equals(editableFormFieldTags, value)) return;
                // The collection is stored by reference, so changes made later through a mutable
                // collection behind this interface show up here without any notice.
                editableFormFieldTags = value;
                RaisePropertyChanged(nameof(EditableFormFieldTags));
            }
        }
        /// <inheritdoc />
        public IReadOnlyCollection<string> Tags
        {
            get => tags;
            set
            {
                if (Equals(tags, value)) return;
                tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }
        /// <inheritdoc />
        public string Title
        {
            get => title;
            set
            {
                // Ordinal comparison treats a case-only edit such as "Open" to "open" as a change
                // that raises both notices, while two nulls compare equal.
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }
        /// <inheritdoc />
        public bool Equals(IFormStatus other) => other != null && Id == other.Id;
        /// <inheritdoc />
        public void UpdateFrom(IFormStatus entity)
        {
            // A null entity throws here before any field changes; otherwise each property goes
            // through its setter, so only the values that differ raise notices.
            ConditionalEditing = entity.ConditionalEditing;
            IsDraft = entity.IsDraft;
            // If, for example, IsInitial and Title both differ, one update raises the summary
            // notice twice, once from each of those setters.
            IsInitial = entity.IsInitial;
            IsPassed = entity.IsPassed;
            IsTerminal = entity.IsTerminal;
            Color = entity.Color;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            Sort = entity.Sort;
            EditableFormFieldTags = entity.EditableFormFieldTags;
            Tags = entity.Tags;
            Title = entity.Title;
        }
        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            ("Title", Title),
            ("IsInitial", IsInitial.ToString()),
            ("IsTerminal", IsTerminal.ToString()),
            ("IsPassed", IsPassed.ToString())
        };
        /// <inheritdoc />
        string EntitySynchronizer.Contract.Entity.IEntity.Id => base.Id;
    }
}
