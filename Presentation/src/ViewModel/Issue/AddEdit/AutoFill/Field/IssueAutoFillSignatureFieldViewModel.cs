/*
 * Auto-fill signature field built on the read-only base. Its value is a deferred stream factory,
 * so the signature image is loaded only when that delegate is invoked, and the behavior must be
 * the not-copiable kind.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;
using System.Reactive;
using System.Reactive.Concurrency;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    /// <summary>
    /// This has the same value type and base as the read-only image field, so the two differ only
    /// in their class type.
    /// </summary>
    public class IssueAutoFillSignatureFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<Func<Task<Stream>>>
    {
        /// <summary>
        /// The factory is forwarded without being called, so no stream or task is created during
        /// construction.
        /// </summary>
        public IssueAutoFillSignatureFieldViewModel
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
