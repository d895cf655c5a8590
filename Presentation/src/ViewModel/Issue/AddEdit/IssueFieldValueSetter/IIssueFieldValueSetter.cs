/*
 * Generic setter for an issue field value of type TIssueFieldValue. SetFieldValueAsync writes a
 * value and ClearFieldValueAsync clears it; both take the target field view model, all issue field
 * view models and data input info, and both return a bool asynchronously. Computation info is
 * optional and defaults to null. Unlike IFormFieldValueSetter, there is no form argument and no
 * session.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public interface IIssueFieldValueSetter<TIssueFieldValue>
    {
        Task<bool> ClearFieldValueAsync(
            BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null
        );

        Task<bool> SetFieldValueAsync(
            BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            TIssueFieldValue value,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null
        );
    }
}
