using Business.Contract.Model.Resource;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// An image field entry; its value is the image resource.
    /// </summary>
    public interface IImageIssueFieldHistory : IValueIssueFieldHistory<IResource>
    {
    }
}
