using Business.Contract.Model.Form.Field;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Form.Field
{
    /// <summary>
    /// A specialization of the <see cref="BaseValueFormFieldHistory{TValue}"/> for the <see cref="IStringFormFieldHistory"/>.
    /// </summary>
    internal class StringFormFieldHistory : BaseValueFormFieldHistory<string>, IStringFormFieldHistory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringFormFieldHistory"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public StringFormFieldHistory(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
