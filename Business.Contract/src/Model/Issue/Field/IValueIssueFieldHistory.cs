/*
 * Issue field history entry whose recorded input is typed by TValue, added to the template and
 * metadata that every issue field history exposes.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History;

namespace Business.Contract.Model.Issue.Field
{
    public interface IValueIssueFieldHistory<TValue> : IIssueFieldHistory
    {
        /// <summary>
        /// Gets the inputted value.
        /// </summary>
        TValue Value { get; }
    }
}
