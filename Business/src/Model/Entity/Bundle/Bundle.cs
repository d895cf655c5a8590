/*
 * Holds a bundle's colour, dates and title as a change-notifying entity. Each setter compares the
 * new value with the stored one, and only on a difference stores it and raises a notification.
 * UpdateFrom copies all four values through those setters, and only the title also feeds the
 * printed summary.
 */
using Business.Contract.Model.Bundle;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Business.Model.Entity.Bundle
{
    /// <summary>
    /// Bundle entity; setters skip unchanged values so listeners only see real changes.
    /// </summary>
    internal class Bundle : BaseEntity, Business.Contract.Model.IEntity, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IBundle>, IBundle
    {
        public Bundle(string id) : base(id)
        {
        }

        private Color color;
        public Color Color
        {
            get => color;
            set
            {
                // Color equality also compares name and known-color state, so the same ARGB under
                // another name counts as a change.
                if (color == value)
                {
                    return;
                }
                color = value;
                RaisePropertyChanged();
            }
        }

        private DateTimeOffset createdDate;
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            set
            {
                // Equality is on the instant alone: 10:00+02:00 and 08:00+00:00 count as equal, so
                // the setter returns and the stored offset is kept.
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

        private string title;
        public string Title
        {
            get => title;
            set
            {
                // Ordinal comparison is exact and case-sensitive, so a change from "Site A" to
                // "site a" is stored and raised; null equals only null.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }
                title = value;
                // Title is the only entry in PropertiesToPrint, so the printed summary is
                // announced as changed before the title itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Assigns through the setters, so only fields that differ raise notifications.
        /// </summary>
        public void UpdateFrom(IBundle entity)
        {
            // The order of these assignments is the order of the notifications. Each property
            // raises at most once, except a changed Title, which raises twice.
            Color = entity.Color;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            Title = entity.Title;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint 
		{
			get
			{
                yield return (nameof(Title), Title);
			}
		}
    }
}
