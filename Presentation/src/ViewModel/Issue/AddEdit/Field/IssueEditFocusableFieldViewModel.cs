/*
 * Adds a bindable focus flag to the base issue field view model. Subclasses can then react to
 * focus changes, for example by deferring value handling until the user leaves the field. The
 * constructor passes every dependency straight to the base class.
 */
using Common.Contract.Logger;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Factory.Issue.Field.History.MetaData;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    /// <summary>
    /// Abstract, so only concrete field view models that need focus tracking derive from it.
    /// </summary>
    public abstract class IssueEditFocusableFieldViewModel : BaseIssueEditFieldViewModel, IFocusableField
    {
        /// <summary>
        /// Reactive, so derived classes can observe focus through WhenAnyValue alongside their
        /// value properties.
        /// </summary>
        [Reactive]
        public bool IsFocused { get; set; }

        protected IssueEditFocusableFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate) : base(logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            issueEditFieldViewModelDelegate,
            issueFieldTemplateHelper,
            issueFieldHistoryMetaDataFactory,
            issueFieldTemplate)
        {
        }
    }
}
