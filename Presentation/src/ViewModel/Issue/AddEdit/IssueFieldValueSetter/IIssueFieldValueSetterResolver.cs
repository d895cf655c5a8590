/*
 * Returns the value setter for an issue edit field, with the value type chosen by the caller
 * through TIssueFieldValue. Unlike IFormFieldValueSetterResolver, it is looked up by the field
 * view model rather than by a template.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Resource;
using Business.Contract.Service;
using Business.Contract.Service.Form;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public interface IIssueFieldValueSetterResolver
    {
        IIssueFieldValueSetter<TIssueFieldValue> GetIssueFieldValueSetter<TIssueFieldValue>(
            BaseIssueEditFieldViewModel issueField);
    }
}
