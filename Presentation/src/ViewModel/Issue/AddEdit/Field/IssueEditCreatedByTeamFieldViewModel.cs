/*
 * Read-only field that shows the team recorded in the issue's history. It takes its text only from
 * SetValueFromHistory and keeps HasValue in step with it while the view model is active. It never
 * reports a value change and never produces history info. As a result, the base reset observers
 * and CurrentValueIsDifferentFromLatestHistory never fire for it, and its history command always
 * shows the stored latest history.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;

using ReactiveUI.Fody.Helpers;
using ReactiveUI;

using Common.Contract.Logger;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Common.Field;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Business.Contract.Service.Issue;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.History;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditCreatedByTeamFieldViewModel : BaseIssueEditFieldViewModel
    {
        #region construction

        public IssueEditCreatedByTeamFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate)
             : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
        }

        #endregion // construction

        #region properties

        #region overriden properties

        /// <summary>
        /// The getter always returns false, so SetIsEditable has no effect on what this property
        /// reports.
        /// </summary>
        public override bool IsEditable => false;

        #endregion // overriden properties

        #region [ReactiveProperty] CreatedByTeam

        private string _createdByTeam;

        [Reactive]
        public string CreatedByTeam
        {
            get => _createdByTeam;
            private set => this.RaiseAndSetIfChanged(ref _createdByTeam, value);
        }

        #endregion [ReactiveProperty] CreatedByTeam

        #region protected properties

        /// <summary>
        /// Never emits. The base reset subscriptions and CurrentValueIsDifferentFromLatestHistory,
        /// which waits for this source in CombineLatest, therefore never produce anything.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => Observable.Never<Unit>();

        #endregion // protected properties

        #endregion // properties

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current team first, so HasValue is correct as soon as
            // activation happens. It is false for both null and empty text.
            this.WhenAnyValue(x => x.CreatedByTeam).Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // RawValue is shown unchanged. An empty RawValue still counts as restored and makes
            // HasValue false.
            CreatedByTeam = issueFieldHistory.RawValue;
            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Reporting no difference means the show-history command falls back to
            // LatestFieldHistory.
            return false;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            return null;
        }
    }
}
