/*
 * A read-only auto-fill field whose value is a factory returning a task of a stream, not image
 * data itself. The delegate is stored as given and is not invoked here, so callers open the stream
 * when they need it. The inherited copy attempt always yields false, so this field is never part
 * of the save result.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillImageFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<Func<Task<Stream>>>
    {
        public IssueAutoFillImageFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            INotCopiableIssueFieldAutoFillBehavior autoFillBehavior,
            bool isEditable,
            Func<Task<Stream>> value
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueFieldTemplate, autoFillBehavior, isEditable, value)
        {
        }
    }
}
