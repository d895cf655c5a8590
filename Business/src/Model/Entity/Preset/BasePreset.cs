/*
 * Base for preset entities that keeps created and received timestamps plus a raw text value,
 * raising change notification only when a setter really changes a value. Equality compares Id,
 * ContentType and RawValue and ignores both dates; the hash code combines the same three fields,
 * so presets that are equal also hash alike. UpdateFrom copies the mutable fields from another
 * preset, so a synchronization pass notifies only for fields that differ. Each subclass fixes
 * ContentType.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Preset;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Preset
{
    internal abstract class BasePreset : BaseEntity, IPreset, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IPreset>
    {
        private DateTimeOffset _createdDate;
        private DateTimeOffset _receivedDate;
        private string _rawValue;

        public abstract PresetContentType ContentType { get; }

        /// <inheritdoc />
        public BasePreset(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                // DateTimeOffset.Equals compares instants, so 10:00+02:00 replacing 08:00+00:00
                // counts as unchanged: no notification is raised and the old offset is kept.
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

        public string RawValue
        {
            get => _rawValue;
            set
            {
                // Ordinal comparison, so "a" to "A" is a change, while null to null is not.
                if (string.Equals(_rawValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _rawValue = value;
                RaisePropertyChanged(nameof(RawValue));
            }
        }

        public bool Equals(IPreset other)
        {
            // A null RawValue on both sides counts as equal: when other.RawValue is null the
            // result falls back to whether this RawValue is null too.
            return other != null && other.Id.Equals(Id) && other.ContentType == ContentType && (other.RawValue?.Equals(RawValue) ?? RawValue == null);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPreset);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running value and adds the next field's hash; overflow
            // wraps in the default unchecked context, and the default string comparer gives 0 for
            // a null RawValue.
            var hashCode = -1718644786;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(RawValue);
            hashCode = hashCode * -1521134295 + ContentType.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Id and ContentType are not copied; only the dates and RawValue are assigned, each
        /// raising a notification only if it changed.
        /// </summary>
        public void UpdateFrom(IPreset entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            RawValue = entity.RawValue;
        }
    }
}
