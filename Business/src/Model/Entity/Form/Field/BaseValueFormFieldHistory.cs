using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Form.Field
{
    /// <summary>
    /// An entity that represents the history of a typed form field. This is used to track changes to the field's value.
    /// </summary>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    internal class BaseValueFormFieldHistory<TValue> : BaseFormFieldHistory, IValueFormFieldHistory<TValue>, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormFieldHistory>
    {
        /// <summary>
        /// The value.
        /// </summary>
        private TValue value;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseValueFormFieldHistory{TValue}"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public BaseValueFormFieldHistory(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public TValue Value
        {
            get => this.value;
            set
            {
                // The static Equals handles null on either side, and for value types it boxes both
                // values before comparing.
                if (Equals(this.value, value))
                {
                    return;
                }

                this.value = value;

                this.RaisePropertyChanged(nameof(this.Value));
            }
        }

        /// <inheritdoc />
        public override void UpdateFrom(IFormFieldHistory entity)
        {
            base.UpdateFrom(entity);

            // A source whose value type differs from TValue keeps this instance's current Value;
            // only the shared base properties are copied.
            if (entity is IValueFormFieldHistory<TValue> valueEntity)
            {
                this.Value = valueEntity.Value;
            }
        }

        /// <summary>
        /// Updates this instance from a specific type of entity.
        /// </summary>
        /// <param name="entity">The entity with new values.</param>
        public void UpdateFrom(IValueFormFieldHistory<TValue> entity)
        {
            // The base properties are copied first, so their notifications fire before the Value
            // notification.
            base.UpdateFrom(entity);
            this.Value = entity.Value;
        }

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
