/*
 * Read-only auto-fill image field. It keeps a deferred stream factory instead of image bytes and
 * passes it, along with a not-copiable behavior, to the read-only base.
 */
using System;
using System.IO;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    /// <summary>
    /// The value type is a function returning a task of a stream, so the image is produced only
    /// when something invokes it.
    /// </summary>
    public class IssueAutoFillReadOnlyImageFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<Func<Task<Stream>>>
    {
        /// <summary>
        /// The constructor only hands the factory on and never calls it, so no stream is opened
        /// while the view model is built.
        /// </summary>
        public IssueAutoFillReadOnlyImageFieldViewModel
        (
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            INotCopiableIssueFieldAutoFillBehavior autoFillBehavior,
            bool isEditable,
            Func<Task<Stream>> value
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            issueFieldTemplate,
            autoFillBehavior,
            isEditable,
            value
        )
        {
        }
    }
}
