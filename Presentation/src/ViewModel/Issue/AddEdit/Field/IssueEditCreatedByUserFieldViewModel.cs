/*
 * Shows the issue's created-by user as a read-only field whose text comes only from field history.
 * SetValueFromHistory copies the history's raw value into CreatedByUser. Once the view model is
 * activated, a binding keeps the inherited HasValue flag true exactly while that string is
 * non-empty. ValueChanged never emits and IsEditable is false. Both history-generation overrides
 * report that nothing can be generated, so this field never produces a history entry of its own.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditCreatedByUserFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// The raw value of the created by user field.
        /// </summary>
        [Reactive]
        public string CreatedByUser { get; private set; }
        
        /// <inheritdoc />
        protected override IObservable<Unit> ValueChanged => Observable.Never<Unit>();

        /// <inheritdoc />
        public override bool IsEditable => false;
        
        /// <summary>
        /// C'tor.
        /// </summary>
        public IssueEditCreatedByUserFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate) : base(logger, schedulerProvider, eventTracker, errorTracker,
            issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory,
            issueFieldTemplate)
        {
        }

        /// <summary>
        /// Called when the view model is activated.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The binding is disposed with the activation's disposables, so it lives only while
            // the view model is active. A null or empty CreatedByUser, for example before any
            // history has been applied, yields HasValue false.
            this.WhenAnyValue(x => x.CreatedByUser)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
        }
        
        /// <inheritdoc />
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            // A null history leaves CreatedByUser unchanged and reports false. Any non-null
            // history is accepted and reports true, even one with an empty raw value.
            if (issueFieldHistory == null)
            {
                return false;
            }

            CreatedByUser = issueFieldHistory.RawValue;
            
            return true;
        }

        /// <inheritdoc />
        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Always false, so this field never reports a change. GenerateIssueFieldHistoryInfo
            // matches this by returning null.
            return false;
        }

        /// <inheritdoc />
        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            return null;
        }
    }
}
