/*
 * Shows the issue's created date as a read-only field whose text comes only from field history,
 * kept as the raw history string with no parsing or formatting. SetValueFromHistory stores that
 * raw value in CreatedDate. While the view model is activated, HasValue is bound to whether
 * CreatedDate is non-empty. ValueChanged never emits, IsEditable is false, and the
 * history-generation overrides report no change and return no entry, so the field is display only.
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
    public class IssueEditCreatedDateFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// The raw value of the created date field.
        /// </summary>
        [Reactive]
        public string CreatedDate { get; private set; }
        
        /// <inheritdoc />
        protected override IObservable<Unit> ValueChanged => Observable.Never<Unit>();

        /// <inheritdoc />
        public override bool IsEditable => false;
        
        /// <summary>
        /// C'tor.
        /// </summary>
        public IssueEditCreatedDateFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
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

            // HasValue is true for any non-empty CreatedDate and false for null or empty. The
            // subscription ends when the activation's disposables are disposed.
            this.WhenAnyValue(x => x.CreatedDate)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
        }
        
        /// <inheritdoc />
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            // A null history keeps the current CreatedDate and returns false. Otherwise the raw
            // value is taken as is, even when empty, and the method returns true.
            if (issueFieldHistory == null)
            {
                return false;
            }

            CreatedDate = issueFieldHistory.RawValue;
            
            return true;
        }

        /// <inheritdoc />
        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Always false; paired with the null returned below, so a read-only created date never
            // yields a history entry.
            return false;
        }

        /// <inheritdoc />
        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            return null;
        }
    }
}
