/*
 * Holds a subcategory's title, sort order, code, type, parent category and two timestamps as
 * change-notifying properties on top of BaseEntity. Each setter returns early when the new value
 * equals the stored one, so RaisePropertyChanged fires only on real changes. Title, Code and
 * SubcategoryType make up the printed form, so their setters also announce PropertiesToPrint. The
 * parent category is compared with object.Equals rather than by reference alone. UpdateFrom copies
 * an incoming ISubcategory through these setters, so only fields that differ raise notifications.
 */
using Business.Contract.Model.Category;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;

namespace Business.Model.Entity.Category
{

    /// <summary>
    /// Subcategory entity; setters skip unchanged values so listeners only see real changes.
    /// </summary>
    internal class Subcategory : BaseEntity, ISubcategory, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ISubcategory>
    {
        /// <summary>
        /// Only the id is passed on; Category stays null and the strings stay null until set or
        /// updated.
        /// </summary>
        public Subcategory(string id) : base(id)
        {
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
                // Title, Code and SubcategoryType all feed PropertiesToPrint, so each also
                // announces it.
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
                if (sort == value)
                {
                    return;
                }
                sort = value;
                RaisePropertyChanged();
            }
        }

        private string code;
        public string Code
        {
            get => code;
            set
            {
                // Ordinal comparison, so "ab" and "AB" count as different codes and the second
                // assignment notifies.
                if (string.Equals(code, value, StringComparison.Ordinal))
                {
                    return;
                }
                code = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged();
            }
        }

        private SubcategoryType subcategoryType;
        public SubcategoryType SubcategoryType
        {
            get => subcategoryType;
            set
            {
                // Enum values compare by their underlying number, so assigning a different name
                // with the same number raises nothing.
                if (subcategoryType == value)
                {
                    return;
                }
                subcategoryType = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged();
            }
        }

        private ICategory category;
        public ICategory Category
        {
            get => category;
            set
            {
                // Compared with the category's own Equals, not by reference alone.
                if (object.Equals(category, value))
                {
                    return;
                }
                category = value;
                RaisePropertyChanged();
            }
        }

        private DateTimeOffset createdDate;
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            set
            {
                // DateTimeOffset.Equals compares the UTC instant, so the same moment with another
                // offset is treated as unchanged and the old offset stays.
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
        public void UpdateFrom(ISubcategory entity)
        {
            // If an update changes Title, Code and SubcategoryType together, PropertiesToPrint is
            // announced three times, once by each setter, before each property's own event.
            Title = entity.Title;
            Sort = entity.Sort;
            Code = entity.Code;
            SubcategoryType = entity.SubcategoryType;
            // The source's category object itself is stored, so this subcategory then refers to
            // the same instance as the source.
            Category = entity.Category;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            get
            {
                // Title and Code are yielded as stored, so an unset value appears as null in its
                // pair.
                yield return (nameof(Title), Title);
                yield return (nameof(Code), Code);
                // The enum prints by name, or as its number when the value has no name.
                yield return (nameof(SubcategoryType), SubcategoryType.ToString());
            }
        }
    }
}
