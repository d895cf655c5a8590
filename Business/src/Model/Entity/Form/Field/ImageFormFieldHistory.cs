using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Resource;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Form.Field
{
    /// <summary>
    /// A specialization of the <see cref="BaseValueFormFieldHistory{TValue}"/> for the <see cref="IImageFormFieldHistory"/>.
    /// </summary>
    internal class ImageFormFieldHistory : BaseValueFormFieldHistory<IResource>, IImageFormFieldHistory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageFormFieldHistory"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public ImageFormFieldHistory(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
