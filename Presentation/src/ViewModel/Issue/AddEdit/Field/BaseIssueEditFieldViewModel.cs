/*
 * Base view model for one editable issue field. It keeps the field's latest known history and its
 * input metadata in a shared DataContainer, and decides whether the value now in the field differs
 * from that history. Subclasses supply ValueChanged, SetValueFromHistory and the two history-info
 * generators. UpdateFrom pushes incoming history into the field with the reset observers paused.
 * While the view model is active, each user change resets DataInputInfo to Manual and clears
 * ComputationInfo. CurrentValueIsDifferentFromLatestHistory and ShowFieldHistoryInfoCommand both
 * depend on the subclass's CanGenerateIssueFieldHistoryInfo to tell an uncommitted change from
 * stored history.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;

using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

using Presentation.Extension;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Resource;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public abstract partial class BaseIssueEditFieldViewModel :
        ActivableBaseViewModel,
        IValidatableViewModel,
        IFieldHistoryIssueEditFieldViewModel
    {
        #region class members

        #region fields

        private readonly IIssueFieldTemplateHelper _issueFieldTemplateHelper;
        private readonly IIssueFieldHistoryMetaDataFactory _issueFieldHistoryMetaDataFactory;
        private readonly IIssueFieldTemplate _issueFieldTemplate;
        private readonly IIssueEditFieldViewModelDelegate _issueEditFieldViewModelDelegate;
        /// <summary>
        /// Per-field state that this class, its subclasses and the field value setters read and
        /// write. It is created once in the constructor and never replaced, so WhenAnyValue chains
        /// through it stay bound to the same object.
        /// </summary>
        private readonly DataContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _showFieldHistoryInfoCommand;

        #endregion fields
        #endregion class members

        #region construction

        /*
         * We need to set this backing field in constructor because in subclasses we may check its properties
         * in WhenActivated method and validations need to be setup only once.
         */
        public ValidationContext ValidationContext { get; } = new ValidationContext();

        #region protected constructors

        /// <summary>
        /// Each dependency is checked with AssertNotNull before it is stored. The label and
        /// mandatory flag are copied from the template once, here, so later changes to the template
        /// are not picked up.
        /// </summary>
        protected BaseIssueEditFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            issueEditFieldViewModelDelegate.AssertNotNull(nameof(issueEditFieldViewModelDelegate));
            issueFieldTemplateHelper.AssertNotNull(nameof(issueFieldTemplateHelper));
            issueFieldHistoryMetaDataFactory.AssertNotNull(nameof(issueFieldHistoryMetaDataFactory));
            issueFieldTemplate.AssertNotNull(nameof(issueFieldTemplate));

            _issueEditFieldViewModelDelegate = issueEditFieldViewModelDelegate;
            _issueFieldTemplateHelper = issueFieldTemplateHelper;
            _issueFieldHistoryMetaDataFactory = issueFieldHistoryMetaDataFactory;
            _issueFieldTemplate = issueFieldTemplate;

            _propertyIsolationContainer = new DataContainer();

            FieldLabel = _issueFieldTemplate.Property;
            IsMandatory = _issueFieldTemplate.IsMandatory;

            // The command's can-execute observable wraps the delegate's CanShowFieldHistoryInfo as
            // read once, at construction.
            _showFieldHistoryInfoCommand = ReactiveCommand.CreateFromTask(
                () =>
                {
                    // If the field holds a value or metadata that differs from the latest history,
                    // the history info is built from the current, uncommitted field state.
                    if (CanGenerateIssueFieldHistoryInfo())
                    {
                        Logger.Debug("Showing not committed field hisotry info");
                        var notCommitedFieldHistoryInfo = GenerateIssueFieldHistoryInfo();

                        return _issueEditFieldViewModelDelegate.ShowFieldHistoryInfoAsync(notCommitedFieldHistoryInfo);
                    }
                    else
                    {
                        // Otherwise the stored latest history is shown as is. This can be null if
                        // no history has reached the field yet.
                        return _issueEditFieldViewModelDelegate.ShowFieldHistoryInfoAsync(_propertyIsolationContainer.LatestFieldHistory);
                    }
                },
                Observable.Return(_issueEditFieldViewModelDelegate.CanShowFieldHistoryInfo)).HandleException(this, true);
        }

        #endregion protected constructors

        #endregion construction

        #region observable properties

        #region properties

        #region [ReactiveProperty] FieldLabel

        private string _fieldLabel;

        [Reactive]
        public string FieldLabel
        {
            get => _fieldLabel;
            // The protected setter lets subclasses change the label after construction.
            protected set => this.RaiseAndSetIfChanged(ref _fieldLabel, value);
        }

        #endregion // [ReactiveProperty] FieldLabel

        #region [ReactiveProperty] IsMandatory

        private bool _isMandatory;

        [Reactive]
        public bool IsMandatory
        {
            get => _isMandatory;
            private set => this.RaiseAndSetIfChanged(ref _isMandatory, value);
        }

        #endregion // [ReactiveProperty] IsMandatory

        #region [ReactiveProperty] IsEditable

        private bool _isEditable;

        /// <summary>
        /// Virtual so a subclass can fix what the getter returns. Only SetIsEditable writes the
        /// backing field.
        /// </summary>
        [Reactive]
        public virtual bool IsEditable
        {
            get => _isEditable;
            private set => this.RaiseAndSetIfChanged(ref _isEditable, value);
        }

        #endregion // [ReactiveProperty] IsEditable

        #region [ReactiveProperty] HasValue

        private bool _hasValue;

        /// <summary>
        /// Subclasses keep this in step with their own value. HasValueSetOrToBeRestored checks it
        /// before anything else.
        /// </summary>
        [Reactive]
        public bool HasValue
        {
            get => _hasValue;
            protected set => this.RaiseAndSetIfChanged(ref _hasValue, value);
        }

        #endregion // [ReactiveProperty] HasValue

        #endregion properties

        #endregion observable properties

        #region properties

        #region interface IIssueEditFieldViewModel

        public IIssueFieldTemplate IssueFieldTemplate => _issueFieldTemplate;

        public ReactiveCommand<Unit, Unit> ShowFieldHistoryInfoCommand => _showFieldHistoryInfoCommand;

        #endregion interface IIssueEditFieldViewModel

        #region protected properties

        protected IIssueFieldTemplateHelper IssueFieldTemplateHelper => _issueFieldTemplateHelper;

        protected IIssueFieldHistoryMetaDataFactory IssueFieldHistoryMetaDataFactory => _issueFieldHistoryMetaDataFactory;

        /// <summary>
        /// Subclasses return false to keep DataInputInfo when the value changes. ComputationInfo is
        /// still cleared in that case.
        /// </summary>
        protected virtual bool ShouldAutoResetDataInputInfoOnValueChanged => true;


        #endregion protected properties

        #region internal properties

        /// <summary>
        /// Internal so field value setters can write DataInputInfo directly after changing a
        /// field's value.
        /// </summary>
        internal DataContainer IsolationContainer => _propertyIsolationContainer;

        internal CompositeDisposable CompositeDisposable => Disposables;

        #endregion // internal properties

        #endregion // properties

        #region methods

        #region protected abstract methods

        /// <summary>
        /// Must emit once for each change of the field's value. WhenActivated and
        /// CurrentValueIsDifferentFromLatestHistory both depend on it, and an observable that never
        /// emits switches both off.
        /// </summary>
        protected abstract IObservable<Unit> ValueChanged { get; }

        #endregion protected abstract methods

        #region virtual protected methods

        /*
             * The order of causes and consequences are important
             * 1) SetIssueFieldTemplateBasedOnLatestHistory when latest history goes to default value because of removing issue field
             * 2) DataInputInfo automatically resets
             */
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The base activation runs first, before this class adds its two reset subscriptions
            // to the same disposables.
            base.WhenActivated(disposables);

            if (ShouldAutoResetDataInputInfoOnValueChanged)
            {
                // Subscribed before the ComputationInfo reset, so on a single emission
                // DataInputInfo becomes Manual first. The Where filter is checked at each
                // emission, so changes made inside SuspendValueChangedResetObservers are ignored.
                this.WhenAnyObservable(x => x.ValueChanged)
                    .Where(_ => IsolationContainer.AutoResetValuesOnValueChanged)
                    .Subscribe(_ => IsolationContainer.DataInputInfo = DataInputInfo.Manual)
                    .DisposeWith(disposables);
            }

            // This subscription always runs, whatever ShouldAutoResetDataInputInfoOnValueChanged
            // returns, so a user edit always drops stale computation info.
            this.WhenAnyObservable(x => x.ValueChanged)
                .Where(_ => IsolationContainer.AutoResetValuesOnValueChanged)
                .Subscribe(_ => IsolationContainer.ComputationInfo = null)
                .DisposeWith(disposables);
        }

        #endregion virtual protected methods

        #region abstract protected methods

        /// <summary>
        /// Returns true when the field's current value or metadata differs from
        /// IsolationContainer.LatestFieldHistory.
        /// </summary>
        internal abstract bool CanGenerateIssueFieldHistoryInfo();

        /// <summary>
        /// Builds the history info for the current field state. Subclasses may return null when
        /// nothing should be committed.
        /// </summary>
        internal abstract IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo();

        /// <summary>
        /// Puts the history's value into the field. The result is stored as
        /// LatestFieldHistoryValueRestored, so it should be false when nothing was restored, for
        /// example for a null history.
        /// </summary>
        protected abstract bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory);

        #endregion // abstract protected methods

        #region protected methods

        /// <summary>
        /// The empty info carries the container's current DataInputInfo and ComputationInfo, so
        /// clearing a field still records how it was cleared.
        /// </summary>
        protected virtual IIssueFieldHistoryInfo GenerateEmptyFieldHistoryInfo(IIssueFieldTemplate issueFieldTemplate)
        {
            var dataInputInfo = IsolationContainer.DataInputInfo;
            var computationInfo = IsolationContainer.ComputationInfo;
            var emptyFieldHistoryMetaData = IssueFieldHistoryMetaDataFactory.CreateEmptyIssueFieldHistoryMetaData(dataInputInfo, computationInfo);

            return new EmptyIssueFieldHistoryInfo(issueFieldTemplate, emptyFieldHistoryMetaData);
        }

        protected virtual bool AreSameFieldHistoryValue(IIssueFieldHistory currentIssueFieldHistory, string newValue)
        {
            // Null and empty count as equal. For example, no latest history compared with a new
            // value of "" gives "" == "", which is true.
            var currentValueRawValue = currentIssueFieldHistory?.RawValue;
            currentValueRawValue ??= string.Empty;
            newValue ??= string.Empty;

            return currentValueRawValue == newValue;
        }
        /// <summary>
        /// Two null metadata objects are equal; a missing input type counts as Manual, and
        /// computation info is compared by its computed flag and error.
        /// </summary>
        protected virtual bool AreSameFieldHistoryMetaData(IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData,
            IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            // When only one side is null, its input type is read as Manual and its Extra and
            // computation fields as null. The comparison then goes on below.
            if (currentIssueFieldHistoryMetaData == null && newIssueFieldHistoryMetaData == null)
            {
                return true;
            }

            var currentDataInputInfo = currentIssueFieldHistoryMetaData?.DataInputInfo;
            var newDataInputInfo = newIssueFieldHistoryMetaData?.DataInputInfo;

            // The input type and Extra must both match. Any other DataInputInfo members are not
            // compared.
            if ((currentDataInputInfo?.DataInputType ?? DataInputType.Manual) != (newDataInputInfo?.DataInputType ?? DataInputType.Manual)
                || currentDataInputInfo?.Extra != newDataInputInfo?.Extra)
            {
                return false;
            }

            // Metadata that does not implement IComputableIssueFieldHistoryMetaData yields a null
            // ComputationInfo. Two such objects count as equal here.
            var currentComputationInfo = (currentIssueFieldHistoryMetaData as IComputableIssueFieldHistoryMetaData)?.ComputationInfo;
            var newComputationInfo = (newIssueFieldHistoryMetaData as IComputableIssueFieldHistoryMetaData)?.ComputationInfo;

            // Only IsComputed and ComputationError are compared. Computation infos that differ in
            // other members still count as the same.
            return currentComputationInfo?.IsComputed == newComputationInfo?.IsComputed
                && currentComputationInfo?.ComputationError == newComputationInfo?.ComputationError;
        }
        #endregion protected methods

        #region internal methods

        /// <summary>
        /// Takes the history as the field's latest and restores its value and input metadata
        /// without counting the restore as a user change.
        /// </summary>
        public void UpdateFrom(IIssueFieldHistory issueFieldHistory)
        {
            // LatestFieldHistory is set before the value is restored. ValueChanged subscribers
            // that run during the restore therefore already see the new history.
            IsolationContainer.LatestFieldHistory = issueFieldHistory;

            // Pausing the reset observers stops the restore from resetting DataInputInfo to Manual
            // and clearing ComputationInfo, as a user edit would. Otherwise the metadata set on
            // the next lines could be wiped.
            using (SuspendValueChangedResetObservers())
            {
                IsolationContainer.LatestFieldHistoryValueRestored = SetValueFromHistory(issueFieldHistory);
                // A history without metadata or input info falls back to Manual.
                IsolationContainer.DataInputInfo = issueFieldHistory?.MetaData?.DataInputInfo ?? DataInputInfo.Manual;
                // ComputationInfo becomes null unless the metadata is computable, so computation
                // info from an earlier history does not carry over.
                IsolationContainer.ComputationInfo = (issueFieldHistory?.MetaData as IComputableIssueFieldHistoryMetaData)?.ComputationInfo;
            }
        }

        /// <summary>
        /// The flag is a plain boolean. The first handle disposed turns resets back on, even if
        /// another suspension is still open.
        /// </summary>
        internal IDisposable SuspendValueChangedResetObservers()
        {
            IsolationContainer.AutoResetValuesOnValueChanged = false;
            return Disposable.Create(() =>
            {
                IsolationContainer.AutoResetValuesOnValueChanged = true;
            });
        }

        /// <summary>
        /// While the flag is true, CurrentValueIsDifferentFromLatestHistory drops its emissions.
        /// Disposing the handle sets the flag back to false, and that change itself makes the
        /// observable emit again.
        /// </summary>
        internal IDisposable SuspendCurrentValueIsDifferentFromLatestHistoryObservable()
        {
            IsolationContainer.CurrentValueIsDifferentFromLatestHistoryObservableIsSuspended = true;
            return Disposable.Create(() =>
            {
                IsolationContainer.CurrentValueIsDifferentFromLatestHistoryObservableIsSuspended = false;
            });
        }
        /// <summary>
        /// Reports whether the field has a value now or will get one from its latest history.
        /// </summary>
        internal bool HasValueSetOrToBeRestored()
        {
            if (HasValue)
            {
                return true;
            }

            // The history was already restored into an active field, and HasValue is false. The
            // field is therefore really empty, so the stored history is not consulted.
            if (IsolationContainer.LatestFieldHistoryValueRestored && IsActivated)
            {
                return false;
            }

            // Image history is checked by its Value object rather than its RawValue.
            if (IsolationContainer.LatestFieldHistory is IImageIssueFieldHistory imageFieldHistory)
            {
                return imageFieldHistory.Value != null;
            }

            // For example, an inactive field with HasValue false and a history whose RawValue is
            // "x" returns true.
            if (IsolationContainer.LatestFieldHistory != null)
            {
                return !string.IsNullOrEmpty(IsolationContainer.LatestFieldHistory.RawValue);
            }

            return false;
        }

        /// <summary>
        /// A pause switch for seamless updating of issue template.
        /// E.g. we don't want to update values of issue template with empty values (that may occur as a result of
        /// ThrottleIssueFieldHistoryChangeBehavior if we have two same properties after each other).
        /// </summary>
        internal IObservable<bool> CurrentValueIsDifferentFromLatestHistory => ValueChanged
            .CombineLatest(
                this.WhenAnyValue(x => x._propertyIsolationContainer.LatestFieldHistory),
                this.WhenAnyValue(x => x._propertyIsolationContainer.LatestFieldHistoryValueRestored),
                this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentValueIsDifferentFromLatestHistoryObservableIsSuspended),
                (_, historyForEdit, restored, suspended) => (historyForEdit, restored, suspended))
            .Where(x => !x.suspended)
            .Select(x =>
            {
                // CombineLatest emits only after ValueChanged has emitted at least once. After
                // that it also re-evaluates when the latest history, the restored flag or the
                // suspension flag changes.
                var (currentIssueFieldHistory, restored) = (x.historyForEdit, x.restored);
                // If a history exists but SetValueFromHistory could not restore it, the field's
                // content is not compared against it, and false is reported.
                if (currentIssueFieldHistory != null && !restored)
                {
                    return false;
                }

                // In every other case the subclass's comparison decides, including when there is
                // no history at all.
                return CanGenerateIssueFieldHistoryInfo();
            });



        /// <summary>
        /// Writes the backing field, so a subclass that overrides the IsEditable getter can still
        /// ignore this value.
        /// </summary>
        public void SetIsEditable(bool isEditable)
        {
            IsEditable = isEditable;
        }
        #endregion internal methods

        #endregion methods

        #region [private|protected|internal] types

        /// <summary>
        /// Reactive holder for the per-field state shared by the view model, its subclasses and the
        /// value setters. Its property changes drive the WhenAnyValue chains in
        /// CurrentValueIsDifferentFromLatestHistory.
        /// </summary>
        internal class DataContainer : ReactiveObject, IPropertyIsolationContainer
        {
            #region reactive properties

            #region [ReactiveProperty] LatestFieldHistory

            private IIssueFieldHistory _latestFieldHistory;

            /// <summary>
            /// Indicates last defined data of this field (can actually be both a reaction to a user input or an incoming update from remote change).
            /// </summary>
            [Reactive]
            public IIssueFieldHistory LatestFieldHistory
            {
                get => _latestFieldHistory;
                set => this.RaiseAndSetIfChanged(ref _latestFieldHistory, value);
            }
            #endregion [ReactiveProperty] LatestFieldHistory

            #region [ReactiveProperty] LatestFieldHistoryValueRestored

            private bool _latestFieldHistoryValueRestored;

            /// <summary>
            /// Indicates if latest field history's actual native value (localized divider or date format) was restored
            /// from latest field history's original representation (e.g. meter => localized value, value => decimal => backend decimal)
            /// If <c>false</c> than value is not yet defined and there is nothing to marshall, thus actual value is defined in input
            /// field itself.
            /// </summary>
            [Reactive]
            public bool LatestFieldHistoryValueRestored
            {
                get => _latestFieldHistoryValueRestored;
                set => this.RaiseAndSetIfChanged(ref _latestFieldHistoryValueRestored, value);
            }
            #endregion [ReactiveProperty] LatestFieldHistoryValueRestored


            #region [ReactiveProperty] ComputationInfo

            private IComputationInfo _computationInfo;

            [Reactive]
            public IComputationInfo ComputationInfo
            {
                get => _computationInfo;
                set => this.RaiseAndSetIfChanged(ref _computationInfo, value);
            }
            #endregion [ReactiveProperty] ComputationInfo

            #region [ReactiveProperty] DataInputInfo

            private IDataInputInfo _dataInputInfo;

            [Reactive]
            public IDataInputInfo DataInputInfo
            {
                get => _dataInputInfo;
                set => this.RaiseAndSetIfChanged(ref _dataInputInfo, value);
            }

            #endregion [ReactiveProperty] DataInputInfo

            #region [ReactiveProperty] AutoResetValuesOnValueChanged

            /// <summary>
            /// Starts as true, so value changes reset the metadata until a caller suspends the
            /// resets.
            /// </summary>
            private bool _autoResetValuesOnValueChanged = true;

            /// <summary>
            /// This is a switch for indicating that if ValueChanged observable emits then DataInputInfo and
            /// ComputationInfo should be resetted to Manual
            /// </summary>
            [Reactive]
            public bool AutoResetValuesOnValueChanged
            {
                get => _autoResetValuesOnValueChanged;
                set => this.RaiseAndSetIfChanged(ref _autoResetValuesOnValueChanged, value);
            }

            #endregion [ReactiveProperty] AutoResetValuesOnValueChanged

            #region [ReactiveProperty] CurrentValueIsDifferentFromLatestHistoryObservableSuspended

            private bool _currentValueIsDifferentFromLatestHistoryObservableIsSuspended;

            /// <summary>
            /// Use this switch if you don't want to update Issue template history with unwanted values
            /// (like empty values caused by ThrottleIssueFieldHistoryChangeBehavior in <see cref="BaseIssueEditFieldViewModel.CurrentValueIsDifferentFromLatestHistory"/> property.
            /// </summary>
            [Reactive]
            public bool CurrentValueIsDifferentFromLatestHistoryObservableIsSuspended
            {
                get => _currentValueIsDifferentFromLatestHistoryObservableIsSuspended;
                set => this.RaiseAndSetIfChanged(ref _currentValueIsDifferentFromLatestHistoryObservableIsSuspended, value);
            }


            #endregion [ReactiveProperty] CurrentValueIsDifferentFromLatestHistoryObservableSuspended

            #endregion // reactive properties

            public DataContainer()
            {
                // The fully qualified name is needed because the property being set is also called
                // DataInputInfo. A new field therefore starts as manual input.
                DataInputInfo = Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo.Manual;
                AutoResetValuesOnValueChanged = true;
            }
        }

        #endregion // [private|protected|internal] types
    }
}
