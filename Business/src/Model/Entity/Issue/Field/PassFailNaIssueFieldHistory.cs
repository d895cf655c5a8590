/*
 * A field history whose typed value is a PassFailNa; all behaviour comes from the generic base.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue.Field;

namespace Business.Model.Entity.Issue.Field
{
    internal class PassFailNaIssueFieldHistory : BaseValueIssueFieldHistory<PassFailNa>, IPassFailNaIssueFieldHistory
    {
        public PassFailNaIssueFieldHistory(string id)
            : base(id)
        {

        }
    }
}
