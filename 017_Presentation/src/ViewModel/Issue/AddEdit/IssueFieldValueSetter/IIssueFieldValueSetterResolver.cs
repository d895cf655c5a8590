using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.AttachPDF;
using Business.Contract.Model.Issue.AttachResource;
using Business.Contract.Model.Issue.AttachTextMarker;
using Business.Contract.Model.Issue.CapturePhoto;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.MarkupBack;
using Business.Contract.Model.Issue.SelectResource;
using Business.Contract.Model.Notification;
using Business.Contract.Model.Property;
using Business.Contract.Model.Resource;
using Business.Contract.Service;
using Business.Contract.Service.Form;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    /// <summary>
    /// Resolves the value setter that fits an issue field and value type.
    /// </summary>
    public interface IIssueFieldValueSetterResolver
    {
        IIssueFieldValueSetter<TIssueFieldValue> GetIssueFieldValueSetter<TIssueFieldValue>(
            BaseIssueEditFieldViewModel issueField);
    }
}
