/*
 * Edit-form field view model for a link-type issue field: it shows the field's raw text, and its
 * edit command builds a LinkFieldWrapper and hands it to the link field service. The wrapper
 * receives a history stream and an editability stream. The history stream prefers
 * IssueFieldHistoryInfo, wrapped in a private adapter, over the container's latest stored history.
 * Assignments to IssueFieldHistoryInfo after its first value signal ValueChanged to the base
 * class. That info is returned as the field's new history only when its link metadata lists
 * changes.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.ViewModel.LinkField;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditLinkFieldViewModel : BaseIssueEditFieldViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _editCommand;
        private readonly IIssue _issue;
        /// <summary>
        /// Called once per edit command run with this view model, the field template, the history
        /// stream and the IsEditable stream.
        /// </summary>
        private readonly Func<IssueEditLinkFieldViewModel, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper> _linkFieldWrapperFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        [Reactive]
        public string Value { get; internal set; }

        public ReactiveCommand<Unit, Unit> EditCommand => _editCommand;

        [Reactive]
        internal IIssueFieldHistoryInfo IssueFieldHistoryInfo { get; set; }

        internal IIssue Issue => _issue;

        public IssueEditLinkFieldViewModel(
            ILogger logger
            , ISchedulerProvider schedulerProvider
            , IEventTracker eventTracker
            , IErrorTracker errorTracker
            , IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate
            , IIssueFieldTemplateHelper issueFieldTemplateHelper
            , IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory
            , IIssueFieldTemplate issueFieldTemplate
            , IIssue issue
            , Func<IssueEditLinkFieldViewModel, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper> linkFieldWrapperFactory
            , ILinkFieldService<LinkFieldWrapper> linkFieldService) :
            base(
                logger
                , schedulerProvider
                , eventTracker
                , errorTracker
                , issueEditFieldViewModelDelegate
                , issueFieldTemplateHelper
                , issueFieldHistoryMetaDataFactory
                , issueFieldTemplate)
        {
            issue.AssertNotNull(nameof(issue));
            linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _issue = issue;
            _linkFieldWrapperFactory = linkFieldWrapperFactory;
            _linkFieldService = linkFieldService;

            // Each run builds a fresh wrapper. A cancelled edit is swallowed, so the command
            // completes normally. Other exceptions flow to HandleException and ThrownExceptions.
            _editCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Info("Edit command exec...");

                // The history stream re-emits whenever either the container's latest history or
                // IssueFieldHistoryInfo changes.
                var linkFieldWrapper = _linkFieldWrapperFactory(
                    this
                    , IssueFieldTemplate
                    , this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory, x => x.IssueFieldHistoryInfo)
                        .Select(x =>
                        {
                            var (fieldHistory, issueFieldHistoryInfo) = x;

                            // Non-null info wins, so the wrapper sees the edited state rather than
                            // the stored one. Once IssueFieldHistoryInfo is set,
                            // LatestFieldHistory updates are masked until it becomes null again.
                            if (issueFieldHistoryInfo is not null)
                            {
                                return new IssueFieldHistoryInfoAdapter(issueFieldHistoryInfo);
                            }

                            return fieldHistory;
                        })
                    , this.WhenAnyValue(x => x.IsEditable));

                try
                {
                    await _linkFieldService.ManageLinkFieldAsync(linkFieldWrapper);
                }
                catch (OperationCanceledException)
                {
                }
            }).HandleException(this);
        }

        /// <summary>
        /// WhenAnyValue emits the current value on subscription. Skip(1) drops that emission, so
        /// only later assignments count as changes.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(x => x.IssueFieldHistoryInfo)
                .Skip(1)
                .Select(_ => Unit.Default);

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Null or empty text gives HasValue false; any other text gives true. The binding
            // lasts only while activated.
            this.WhenAnyValue(x => x.Value)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            // Command failures are logged here. The subscription ends with the activation.
            _editCommand.ThrownExceptions.Subscribe(ex =>
            {
                Logger.Error(ex);
            }).DisposeWith(disposables);
        }

        /// <summary>
        /// Null history leaves Value untouched and reports false. Otherwise the raw value is shown
        /// as is.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory is null)
            {
                return false;
            }

            Value = issueFieldHistory.RawValue;

            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Null info gives false, and so does metadata with an empty Changes sequence. The cast
            // requires the metadata to implement ILinkIssueFieldHistoryMetaData; any other type
            // throws InvalidCastException.
            return IssueFieldHistoryInfo != null &&
                   ((ILinkIssueFieldHistoryMetaData) IssueFieldHistoryInfo.MetaData).Changes.Any();
        }

        /// <summary>
        /// Returns the same info instance held by the property, or null when there are no changes.
        /// </summary>
        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            return IssueFieldHistoryInfo;
        }
       
        /// <summary>
        /// Presents pending history info as an IIssueFieldHistory so it can travel on the same
        /// stream as stored history. It has no user, team or id, reports itself as neither
        /// synchronized nor on the server, and is dated at construction time.
        /// </summary>
        private class IssueFieldHistoryInfoAdapter : ReactiveObject, IIssueFieldHistory
        {
            public IssueFieldHistoryInfoAdapter(IIssueFieldHistoryInfo issueFieldHistoryInfo)
            {
                IssueFieldTemplate = issueFieldHistoryInfo.IssueFieldTemplate;
                MetaData = issueFieldHistoryInfo.MetaData;
                // Only string-typed info supplies RawValue. For any other info, RawValue stays
                // null and Value's lazy result is null too.
                if (issueFieldHistoryInfo is IIssueFieldHistoryInfo<string> issueFieldHistoryInfoTyped)
                {
                    RawValue = issueFieldHistoryInfoTyped.Value;
                }
                // The lazy value just returns RawValue, so Value and RawValue always agree.
                Value = new Lazy<string>(() => RawValue);
                CreatedDate = DateTimeOffset.Now;
            }

            public IIssueFieldTemplate IssueFieldTemplate { get; }
            public IUser CreatedByUser { get; }
            public ITeam CreatedByTeam { get; }
            public IIssueFieldHistoryMetaData MetaData { get; }
            public Lazy<string> Value { get; }
            public string RawValue { get; }
            public string Id { get; }
            public bool IsSynchronized => false;
            public bool ExistsOnServer => false;
            public DateTimeOffset CreatedDate { get; }
            public DateTimeOffset? ReceivedDate => null;
            public void Dispose() { }
        }
    }
}
