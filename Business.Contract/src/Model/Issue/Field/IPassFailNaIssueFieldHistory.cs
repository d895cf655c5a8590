using Business.Contract.Model.Common;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// A pass / fail / n.a. field entry.
    /// </summary>
    public interface IPassFailNaIssueFieldHistory : IValueIssueFieldHistory<PassFailNa>
    {
    }
}
