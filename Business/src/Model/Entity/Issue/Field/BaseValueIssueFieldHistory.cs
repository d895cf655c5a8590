/*
 * Adds a typed Value to the shared field-history data. Both UpdateFrom overloads copy the shared
 * fields first; the typed value is then copied only when the source carries the same TValue.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.Entity.Issue.Field
{
    internal class BaseValueIssueFieldHistory<TValue> : BaseIssueFieldHistory, IValueIssueFieldHistory<TValue>, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueFieldHistory>
    {
        private TValue value;

        public BaseValueIssueFieldHistory(string id)
            : base(id)
        {

        }

        #region General Properties

        public TValue Value
        {
            get
            {
                return value;
            }

            set
            {
                // Uses object equality, so strings compare by content and enum values by value;
                // equal values raise no notice.
                if (Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        #endregion

        #region Navigation Properties



        #endregion

        #region Mapping

        /// <summary>
        /// Example: a string history updated from a pass/fail history copies the shared fields, but
        /// its Value stays as it was because the cast fails.
        /// </summary>
        public override void UpdateFrom(IIssueFieldHistory entity)
        {
            base.UpdateFrom(entity);

            if (entity is IValueIssueFieldHistory<TValue> casted)
            {
                this.Value = casted.Value;
            }
        }

        /// <summary>
        /// Chosen when the caller's static type is the typed interface. It always copies Value,
        /// including a null or default one.
        /// </summary>
        public void UpdateFrom(IValueIssueFieldHistory<TValue> entity)
        {
            base.UpdateFrom(entity);

            this.Value = entity.Value;
        }

        #endregion
    }
}
