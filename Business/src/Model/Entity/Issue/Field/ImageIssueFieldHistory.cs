/*
 * A field history whose typed value is an image resource; all behaviour comes from the generic
 * base.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Resource;

namespace Business.Model.Entity.Issue.Field
{
    internal class ImageIssueFieldHistory : BaseValueIssueFieldHistory<IResource>, IImageIssueFieldHistory
    {
        public ImageIssueFieldHistory(string id)
            : base(id)
        {

        }
    }
}
