/*
 * Dashboard entity with a type, title, sort index, JSON text fields, an external link, creators
 * and tags, each stored through a compare-then-notify setter. Strings are compared ordinally,
 * enums and ints by value, and references with object.Equals. UpdateFrom pulls every field from
 * another IDashboard through these setters, so applying an unchanged dashboard raises no events.
 * Type and Title also announce PropertiesToPrint, because they are the two values it prints.
 */
using Business.Contract.Model.Dashboard;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;

namespace Business.Model.Entity.Dashboard
{
    /// <inheritdoc />
    /// <summary>
    ///     App Dashboard Implementation
    /// </summary>
    internal class Dashboard : BaseEntity, IDashboard, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IDashboard>
    {
        private DashboardType _type;
        private string _title;
        private int _sort;
        private string _attributes;
        private string _externalMeta;
        private string _externalReference;
        private IUser _createdByUser;
        private ITeam _createdByTeam;
        private IReadOnlyCollection<string> _tags;

        public Dashboard(string id) : base(id)
        {
        }

        /// <summary>
        ///     Type of the dashboard content.
        /// </summary>
        public DashboardType Type
        {
            get => _type;
            set
            {
                if (_type == value)
                    return;

                _type = value;
                // The printed summary is built from Type, so it is announced as changed before
                // Type itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        ///     Title of the dashboard.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison is case-sensitive: changing "Home" to "home" still counts as
                // a change and notifies. Two nulls compare equal.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        ///     Sort index of the dashboard item.
        /// </summary>
        public int Sort
        {
            get => _sort;
            set
            {
                // Sort raises only its own event because it does not appear in PropertiesToPrint.
                if (_sort == value)
                    return;

                _sort = value;
                RaisePropertyChanged(nameof(Sort));
            }
        }

        /// <summary>
        ///     Dashboard content attributes. Contents are stored as a JSON string.
        /// </summary>
        public string Attributes
        {
            get => _attributes;
            set
            {
                // The JSON is compared as raw text, so the same JSON with different whitespace or
                // key order still counts as a change.
                if (string.Equals(_attributes, value, StringComparison.Ordinal))
                    return;

                _attributes = value;
                RaisePropertyChanged(nameof(Attributes));
            }
        }

        /// <summary>
        ///     Meta information of the dashboard item. Contents are stored as JSON string.
        /// </summary>
        public string ExternalMeta
        {
            get => _externalMeta;
            set
            {
                if (string.Equals(_externalMeta, value, StringComparison.Ordinal))
                    return;

                _externalMeta = value;
                RaisePropertyChanged(nameof(ExternalMeta));
            }
        }

        /// <summary>
        ///     Reference of the external content that dashboard item needs to be linked.
        /// </summary>
        public string ExternalReference
        {
            get => _externalReference;
            set
            {
                if (string.Equals(_externalReference, value, StringComparison.Ordinal))
                    return;

                _externalReference = value;
                RaisePropertyChanged(nameof(ExternalReference));
            }
        }

        /// <summary>
        ///     User created the dashboard.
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
        ///     Team created the dashboard.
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
        /// object.Equals on a collection type that does not override Equals compares references. A
        /// new collection holding identical strings is then stored and raises a notification.
        /// </summary>
        public IReadOnlyCollection<string> Tags
        {
            get => _tags;
            set
            {
                if (Equals(_tags, value))
                    return;

                _tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }

        /// <summary>
        /// Id is not copied, so the target keeps its own identity. Each assignment raises its own
        /// events in the order listed, so a listener can observe a partly updated dashboard.
        /// </summary>
        public void UpdateFrom(IDashboard entity)
        {
            Type = entity.Type;
            Title = entity.Title;
            Sort = entity.Sort;
            Attributes = entity.Attributes;
            ExternalMeta = entity.ExternalMeta;
            ExternalReference = entity.ExternalReference;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Tags = entity.Tags;
        }

        /// <summary>
        /// Type.ToString() gives the enum member name, or the number when the value is not a
        /// defined member. Title may be null.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
            {("Type", Type.ToString()), ("Title", Title)};

        /// <summary>
        /// The explicit IEntity.Id just forwards to the inherited Id.
        /// </summary>
        string IEntity.Id => Id;
    }
}
