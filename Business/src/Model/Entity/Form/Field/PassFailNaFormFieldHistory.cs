using Business.Contract.Model.Common;
using Business.Contract.Model.Form.Field;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Form.Field
{
    /// <summary>
    /// A specialization of the <see cref="BaseValueFormFieldHistory{TValue}"/> for the <see cref="IPassFailNaFormFieldHistory"/>.
    /// </summary>
    internal class PassFailNaFormFieldHistory : BaseValueFormFieldHistory<PassFailNa>, IPassFailNaFormFieldHistory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PassFailNaFormFieldHistory"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public PassFailNaFormFieldHistory(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
