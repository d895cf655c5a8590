/*
 * A field history whose typed value is a string; Value equality compares string content.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.Entity.Issue.Field
{
    internal class StringIssueFieldHistory : BaseValueIssueFieldHistory<string>, IStringIssueFieldHistory
    {
        public StringIssueFieldHistory(string id)
            : base(id)
        {

        }
    }
}
