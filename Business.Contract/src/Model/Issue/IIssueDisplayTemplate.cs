using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// How issues of a template are shown: icon, positioning and header slots.
    /// </summary>
    public interface IIssueDisplayTemplate : IItemDisplayTemplate<IIssueHeaderDisplayFieldTemplate>
    {
    }
}
