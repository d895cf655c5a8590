/*
 * Holds a category's icon, title, sort order and two timestamps as change-notifying properties on
 * top of BaseEntity. Each setter compares the old and new value and returns early when they are
 * equal, so RaisePropertyChanged fires only on a real change. Only the title is printed, so only
 * the Title setter also announces PropertiesToPrint. UpdateFrom pushes an incoming ICategory
 * through those same setters, so syncing from another instance notifies just for the fields that
 * differ.
 */
using Business.Contract.Model.Category;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;

namespace Business.Model.Entity.Category
{
    /// <summary>
    /// Category entity; setters skip unchanged values so listeners only see real changes.
    /// </summary>
    internal class Category : BaseEntity, ICategory, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ICategory>
    {
        /// <summary>
        /// The id goes to BaseEntity; every other field keeps its C# default (null strings, zero
        /// sort, default DateTimeOffset) until it is set or updated.
        /// </summary>
        public Category(string id) : base(id)
        {
        }

        private string icon;
        public string Icon
        {
            get => icon;
            set
            {
                // Ordinal comparison, so a change in letter case counts as a change.
                if (string.Equals(icon, value, StringComparison.Ordinal))
                {
                    return;
                }
                icon = value;
                RaisePropertyChanged();
            }
        }

        private string title;
        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }
                title = value;
                // Title appears in PropertiesToPrint, so that is announced as well.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged();
            }
        }

        private int sort;
        public int Sort
        {
            get => sort;
            set
            {
                // Example: setting Sort from 3 to 3 returns here silently, while 3 to 4 stores 4
                // and raises one change.
                if (sort == value)
                {
                    return;
                }
                sort = value;
                RaisePropertyChanged();
            }
        }

        private DateTimeOffset createdDate;
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            set
            {
                // DateTimeOffset.Equals compares the UTC instant, so the same moment with a
                // different offset counts as unchanged and the old offset is kept.
                if (DateTimeOffset.Equals(createdDate, value))
                {
                    return;
                }
                createdDate = value;
                RaisePropertyChanged();
            }
        }

        private DateTimeOffset receivedDate;
        public DateTimeOffset ReceivedDate
        {
            get => receivedDate;
            set
            {
                if (DateTimeOffset.Equals(receivedDate, value))
                {
                    return;
                }
                receivedDate = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Assigns through the setters, so only fields that differ raise notifications.
        /// </summary>
        public void UpdateFrom(ICategory entity)
        {
            // The setters run in this order, so listeners see Icon's change before Title's pair of
            // events, then Sort and the dates.
            Icon = entity.Icon;
            Title = entity.Title;
            Sort = entity.Sort;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            get
            {
                // Icon, Sort and the dates are not printed, which is why their setters never
                // announce PropertiesToPrint.
                yield return (nameof(Title), Title);
            }
        }
    }
}
