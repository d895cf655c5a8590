/*
 * Adds a typed Value to the preset base, raising change notification only when the new value
 * differs. Value is not part of the inherited equality or hash code, so two presets differing only
 * in Value compare equal.
 */
using System.Reactive.Concurrency;
using Business.Contract.Model.Preset;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Preset
{
    internal abstract class BaseValuePreset<TValue> : BasePreset, IValuePreset<TValue>, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IValuePreset<TValue>>
    {
        private TValue _value;

        /// <inheritdoc />
        public BaseValuePreset(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public virtual TValue Value
        {
            get => _value;
            set
            {
                // Static object.Equals: two nulls are equal, otherwise the stored value's Equals
                // decides, so a new instance equal by that method raises nothing.
                if (Equals(_value, value))
                {
                    return;
                }

                _value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public void UpdateFrom(IValuePreset<TValue> entity)
        {
            // The base fields are copied first, then Value.
            base.UpdateFrom(entity);
            Value = entity.Value;
        }
    }
}
