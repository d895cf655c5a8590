/*
 * Edits an issue field whose value is one user, team or team profile chosen in a modal picker. The
 * change command presents the picker, waits for it to close, then stores the chosen entry in a
 * nested reactive container or clears it. Activation bindings turn that selection into the
 * displayed User text and the HasValue flag. History generation serializes the selection with
 * metadata and compares both with the latest stored history, so an unchanged field yields nothing.
 * Loading from history sets only the display text, never the selection.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Picker.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditUserListFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// Can execute only while IsEditable is true, because the WhenAnyValue observable passed as
        /// the second argument gates it.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _changeUserCommand;

        private readonly INavigationService _navigationService;
        private readonly Func<UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> _userPickerViewModelFactory;

        /// <summary>
        /// Keeps the picked user apart from the display string User, so ValueChanged and history
        /// generation depend only on an actual pick, not on text loaded from history.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        public IssueEditUserListFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            INavigationService navigationService,
            Func<UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory)
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                issueEditFieldViewModelDelegate,
                issueFieldTemplateHelper,
                issueFieldHistoryMetaDataFactory,
                issueFieldTemplate)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));

            this._navigationService = navigationService;
            this._userPickerViewModelFactory = userPickerViewModelFactory;

            this._propertyIsolationContainer = new PropertyIsolationContainer();

            this._changeUserCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    var viewModel = this._userPickerViewModelFactory.Invoke(
                        UserPickerViewModel.UserPickerOptions.From(
                            closeWhenValueSelected: true,
                            allowClearAction: true,
                            selectionMode: UserPickerViewModel.SelectionMode.ByUser |
                                UserPickerViewModel.SelectionMode.ByTeam |
                                UserPickerViewModel.SelectionMode.ByTeamProfile));
                    // Subscribes before presenting, since ToTask subscribes at once and so cannot
                    // miss the first action the picker emits.
                    var dataInputResultObservable = viewModel.ActionObservable.FirstAsync().ToTask();

                    await this._navigationService.PresentModalAsync(viewModel: viewModel, autoDisposeViewModel: true);

                    // Waits until the picker is hidden, so the field changes only after the modal
                    // has gone.
                    await viewModel.WhenAnyValue(x => x.IsShown)
                        .Where(x => !x)
                        .FirstOrDefaultAsync();

                    var result = await dataInputResultObservable;

                    // Clear must reset User here explicitly, because the binding in WhenActivated
                    // ignores null selections and would leave the old name on screen.
                    if (result.Action == DataInputResultAction.Clear)
                    {
                        this._propertyIsolationContainer.SelectedUser = null;
                        this.User = null;
                    }
                    else if (result.Action == DataInputResultAction.Set)
                    {
                        this._propertyIsolationContainer.SelectedUser = result.Value!.User;
                    }
                },
                this.WhenAnyValue(x => x.IsEditable));
        }

        [Reactive]
        public String? User { get; private set; }

        public ReactiveCommand<Unit, Unit> ChangeUserCommand => this._changeUserCommand;

        internal PropertyIsolationContainer PropertyContainer => this._propertyIsolationContainer;

        protected override IObservable<Unit> ValueChanged
        {
            get
            {
                // WhenAnyValue emits the current value on subscription; Skip(1) drops it, so only
                // later picks count as changes.
                return this
                    .WhenAnyValue(x => x._propertyIsolationContainer.SelectedUser)
                    .Skip(1)
                    .Select(_ => Unit.Default);
            }
        }

        protected override void WhenActivated(
            CompositeDisposable disposables)
        {
            base.WhenActivated(disposables: disposables);
            // HasValue is true for any non-empty display text, whether it comes from a pick or
            // from history.
            this.WhenAnyValue(x => x.User)
                .Select(t => !String.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(compositeDisposable: disposables);

            // Null is filtered out, so clearing the text is left to the Clear branch of the
            // command.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.SelectedUser)
                .Where(user => user != null)
                .Select(user => user!.DisplayName)
                .BindTo(this, t => t.User, scheduler: this.SchedulerProvider.MainThreadScheduler!)
                .DisposeWith(compositeDisposable: disposables);
        }

        protected override Boolean SetValueFromHistory(
            IIssueFieldHistory? issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // Only the text is restored; SelectedUser stays null, which
            // CanGenerateIssueFieldHistoryInfo uses to tell a loaded value from a new pick.
            this.User = issueFieldHistory.RawValue;

            return true;
        }

        internal override Boolean CanGenerateIssueFieldHistoryInfo()
        {
            var (
                fieldValue,
                user,
                fieldHistoryMetaData) = this.ExtractFieldValue();

            // Text is shown but nothing was picked, e.g. after SetValueFromHistory, so no history
            // is produced and the loaded value is not overwritten with an empty one.
            if (user == null && !String.IsNullOrEmpty(this.User))
            {
                return false;
            }

            // Returns false only when both the serialized value and the metadata match the latest
            // history; a metadata-only difference still produces an entry.
            if (AreSameFieldHistoryValue(
                    currentIssueFieldHistory: this.IsolationContainer.LatestFieldHistory,
                    newValue: fieldValue))
            {
                if (AreSameFieldHistoryMetaData(
                    this.IsolationContainer.LatestFieldHistory?.MetaData,
                    fieldHistoryMetaData))
                {
                    return false;
                }
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo? GenerateIssueFieldHistoryInfo()
        {
            var (
                fieldValue,
                _,
                fieldHistoryMetaData) = this.ExtractFieldValue();

            if (!this.CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // An empty serialized value means no selection; an empty entry is produced only when
            // there is earlier history to clear, otherwise null.
            if (String.IsNullOrEmpty(fieldValue))
            {
                if (this.IsolationContainer.LatestFieldHistory == null)
                {
                    return null;
                }

                return this.GenerateEmptyFieldHistoryInfo(this.IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(this.IssueFieldTemplate, fieldValue, fieldHistoryMetaData);
        }

        /// <summary>
        /// Both history methods call this, so they judge and build from the same serialized value,
        /// user and metadata.
        /// </summary>
        private (String, IUser?, IUserListIssueFieldHistoryMetaData) ExtractFieldValue()
        {
            var user = this._propertyIsolationContainer.SelectedUser;

            var fieldValue = this.IssueFieldTemplateHelper.SerializeFieldHistoryValue(
                fieldTemplate: this.IssueFieldTemplate,
                value: user);

            var fieldHistoryMetaData = this.IssueFieldHistoryMetaDataFactory.CreateUserListIssueFieldHistoryMetaData(
                user: user,
                dataInputInfo: this.IsolationContainer.DataInputInfo);

            return (fieldValue, user, fieldHistoryMetaData);
        }

        /// <summary>
        /// Exposed internally through PropertyContainer, so code in the same assembly can set
        /// SelectedUser directly.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public IUser? SelectedUser { get; set; }
        }
    }
}
