/*
 * Drawing set entity that carries creation and receipt dates, creators, a sort order and a title.
 * Each value sits behind a setter that stores it and notifies only on a real change. UpdateFrom
 * copies all six values from another IDrawingSet through those setters, so applying identical data
 * again raises nothing. Here ReceivedDate is not nullable, and Title changes notify only Title.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;
using System;

namespace Business.Model.Entity.Drawing
{
    internal class DrawingSet : BaseEntity, IDrawingSet, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IDrawingSet>
    {
        private DateTimeOffset _createdDate;
        /// <summary>
        /// This field cannot be null. Until it is assigned, it holds default(DateTimeOffset).
        /// </summary>
        private DateTimeOffset _receivedDate;
        private IUser _createdByUser;
        private ITeam _createdByTeam;
        private int _sort;
        private string _title;

        public DrawingSet(string id) : base(id)
        {
        }

        /// <summary>
        ///     The date the drawings were created.
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // The comparison is by UTC instant, so 12:00+01:00 and 11:00+00:00 count as equal
                // and the stored offset is kept.
                if (DateTimeOffset.Equals(_createdDate, value))
                    return;

                _createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <summary>
        ///     The date the drawings was received in the app.
        /// </summary>
        public DateTimeOffset ReceivedDate
        {
            get => _receivedDate;
            set
            {
                if (DateTimeOffset.Equals(_receivedDate, value))
                    return;

                _receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        /// <summary>
        ///     User that created the drawing set.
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
        ///     The team that created the drawing set.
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
        ///     Sort order of the drawing set.
        /// </summary>
        public int Sort
        {
            get => _sort;
            set
            {
                // Sort is compared by value, so assigning the same index again raises no event.
                if (_sort == value)
                    return;

                _sort = value;
                RaisePropertyChanged(nameof(Sort));
            }
        }

        /// <summary>
        ///     The title of the drawing set.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison makes a change in case alone a real change. Two nulls compare
                // equal.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Id is not copied. Events fire in the order of the assignments below, dates first and
        /// Title last.
        /// </summary>
        public void UpdateFrom(IDrawingSet entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Sort = entity.Sort;
            Title = entity.Title;
        }

        /// <summary>
        /// The explicit IEntity.Id forwards to the inherited Id.
        /// </summary>
        string IEntity.Id => Id;
    }
}
