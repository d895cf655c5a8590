using Business.Contract.Model.Resource;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// An image field entry; its value is the image resource.
    /// </summary>
    public interface IImageFormFieldHistory : IValueFormFieldHistory<IResource>
    {
    }
}
