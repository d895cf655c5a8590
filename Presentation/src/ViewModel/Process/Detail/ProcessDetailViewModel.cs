/*
 * Drives a process detail screen, tying the process held by the context to reactive properties and
 * to commands for navigation, permissions and an embedded plan viewer. The constructor checks and
 * stores its collaborators and captures a permission context for the drawing, location and
 * process. It then builds each command, and each command's availability comes from the process
 * state, the permission observables or the options. Each activation binds header texts, creation
 * info and the inaccessible-forms message onto the main thread. The Forms list is built only when
 * it is first read, and loading or unloading the plan viewer sets PlanViewerControlViewModel,
 * which in turn switches which of the two plan viewer commands is enabled.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Presentation.ViewModel.Common;
using System.Reactive;
using System.Threading.Tasks;
using Common.Drawing;
using Business.Contract.Service.Permission.Process;
using System.Collections.ObjectModel;
using DynamicData;
using DynamicData.Binding;
using System.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Extension.Entity.Form;
using Presentation.Extension.Entity.Process;
using Presentation.Contract.Context;
using Presentation.ViewModel.Form.Summary;
using Presentation.ViewModel.FormViewer;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Process.AddEdit;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Deleter;
using Business.Contract.Service.Form;
using Business.Contract.Extension.Model.Process;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model.Form;
using ApplicationService.Contract.Message;
using Common.Contract.Logger;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.Formatter.DateTime;
using Business.Contract.Model.Process;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.ViewModel.ItemController;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Item.Detail;
using Presentation.Contract.Service.PlanViewer;
using Business.Contract.Model.Permission.Process;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Helper.Process;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.ItemShare;
using Common.Reactive.Extensions;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using Presentation.Implementation.Context;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Process.Detail
{
	public class ProcessDetailViewModel : ContextualActivableBaseViewModel<IProcessContext>
	{
		/// <summary>
		/// Immutable switches that decide whether the screen may redirect to the full plan viewer
		/// and whether it may embed a plan viewer preview.
		/// </summary>
		public struct ProcessDetailOptions
		{
			private ProcessDetailOptions(
				bool allowRedirectionToPlanViewer,
				bool allowPlanViewerDisplay)
			{
				AllowRedirectionToPlanViewer = allowRedirectionToPlanViewer;
				AllowPlanViewerDisplay = allowPlanViewerDisplay;
			}

			public bool AllowRedirectionToPlanViewer { get; }

			public bool AllowPlanViewerDisplay { get; }

			/// <summary>
			/// Uses the defaults of From, so redirection is off and plan viewer display is on.
			/// </summary>
			public static ProcessDetailOptions Default() => From();

			public static ProcessDetailOptions From(
				bool allowRedirectionToPlanViewer = false,
				bool allowPlanViewerDisplay = true)
			{
				return new ProcessDetailOptions(
					allowRedirectionToPlanViewer,
					allowPlanViewerDisplay);
			}
		}

		private readonly Contract.Converter.DateTime.IDateTimeConverter _dateTimeConverter;
		private readonly Contract.Formatter.DateTime.IDateFormatter _dateFormatter;
		private readonly Contract.Formatter.CreatedBy.ICreatedByFormatter<IProcess> _processCreatedByFormatter;
		private readonly Contract.Converter.RecordDateLabel.IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;

		private readonly Func<IFormContext, FormSummaryViewModel> _formSummaryViewModelFactory;
		private readonly Func<IFormContext, FormViewerViewModel> _formViewerViewModelFactory;
		private readonly INavigationService _navigationService;
		private readonly IPlanViewerRedirectionService _planViewerRedirectionService;
		private readonly IFormService _formService;
		private readonly ISnackbarMessageService _snackbarMessageService;
		private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
		private readonly IProcessPermissionService _processPermissionService;
		private readonly IPermissionContextHelper _permissionContextHelper;
		private readonly IEntityDeleter<IProcess> _processDeleter;
		private readonly IItemDetailDisplaySettingsService _itemDetailDisplaySettingsService;
		private readonly IProcessHeaderDisplayFieldTemplateHelper _processHeaderDisplayFieldTemplateHelper;

		private readonly Func<IProcessContext, EditProcessViewModel> _editProcessViewModelFactory;
		private readonly Func<IProcessContext, AddFormToProcessViewModel> _addFormToProcessViewModelFactory;
		private readonly Func<IProcessContext, ItemControllerHistoryViewModel> _itemControllerHistoryViewModelFactory;
		private readonly Func<IProcessContext, ItemViewerListViewModel> _itemViewerListViewModelFactory;
		private readonly Func<IProcessContext, PlanViewerControlViewModel> _planViewerControlViewModelFactory;
		/// <summary>
		/// Never null after construction, because a missing options argument falls back to
		/// ProcessDetailOptions.Default().
		/// </summary>
		private readonly ProcessDetailOptions _options;

		private readonly ReactiveCommand<Unit, Unit> _editProcessCommand;
		private readonly ReactiveCommand<Unit, bool> _deleteProcessCommand;
		private readonly ReactiveCommand<Unit, Unit> _addOptionalFormCommand;
		private readonly ReactiveCommand<Unit, Unit> _backCommand;
		private readonly ReactiveCommand<FormSummaryViewModel, Unit> _showFormCommand;
		private readonly ReactiveCommand<Unit, Unit> _showOnPlanViewerCommand;
		private readonly ReactiveCommand<Unit, Unit> _showControllerHistoryCommand;
		private readonly ReactiveCommand<Unit, Unit> _shareProcessCommand;
		private readonly ReactiveCommand<Unit, Unit> _loadPlanViewerCommand;
		private readonly ReactiveCommand<Unit, Unit> _unloadPlanViewerCommand;
		/// <summary>
		/// Filled by InitForms only when Forms is first read, so the form subscriptions are not
		/// started just by constructing the view model.
		/// </summary>
		private readonly Lazy<ReadOnlyObservableCollection<FormSummaryViewModel>> _lazyForms;

		/// <summary>
		/// Captured once in the constructor and shared by every permission check below (create
		/// form, share). It is disposed together with the view model's Disposables.
		/// </summary>
		private readonly IConfigurableGlobalPermissionContext _permissionContext;

		public ProcessDetailViewModel(
			ILogger logger,
			ISchedulerProvider schedulerProvider,
			IEventTracker eventTracker,
			IErrorTracker errorTracker,
			IProcessContext context,
			IDateTimeConverter dateTimeConverter,
			IDateFormatter dateFormatter,
			ICreatedByFormatter<IProcess> processCreatedByFormatter,
			IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
			Func<IFormContext, FormSummaryViewModel> formSummaryViewModelFactory,
			Func<IFormContext, FormViewerViewModel> formViewerViewModelFactory,
			INavigationService navigationService,
			IPlanViewerRedirectionService planViewerRedirectionService,
			IFormService formService,
			ISnackbarMessageService snackbarMessageService,
			ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
			IProcessPermissionService processPermissionService,
			IPermissionContextHelper permissionContextHelper,
			IEntityDeleter<IProcess> processDeleter,
			IItemDetailDisplaySettingsService itemDetailDisplaySettingsService,
			IProcessHeaderDisplayFieldTemplateHelper processHeaderDisplayFieldTemplateHelper,
			Func<IProcessContext, EditProcessViewModel> editProcessViewModelFactory,
			Func<IProcessContext, AddFormToProcessViewModel> addFormToProcessViewModelFactory,
			Func<IProcessContext, ItemControllerHistoryViewModel> itemControllerHistoryViewModelFactory,
			Func<IProcessContext, ItemViewerListViewModel> itemViewerListViewModelFactory,
			Func<IProcessContext, PlanViewerControlViewModel> planViewerControlViewModelFactory,
			ProcessDetailOptions? options = null) : base(logger, schedulerProvider, eventTracker, errorTracker, context)
		{
			dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
			dateFormatter.AssertNotNull(nameof(dateFormatter));
			processCreatedByFormatter.AssertNotNull(nameof(processCreatedByFormatter));
			recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
			formSummaryViewModelFactory.AssertNotNull(nameof(formSummaryViewModelFactory));
			formViewerViewModelFactory.AssertNotNull(nameof(formViewerViewModelFactory));
			navigationService.AssertNotNull(nameof(navigationService));
			planViewerRedirectionService.AssertNotNull(nameof(planViewerRedirectionService));
			formService.AssertNotNull(nameof(formService));
			processPermissionService.AssertNotNull(nameof(processPermissionService));
			permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
			processDeleter.AssertNotNull(nameof(processDeleter));
			itemDetailDisplaySettingsService.AssertNotNull(nameof(itemDetailDisplaySettingsService));
			processHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(processHeaderDisplayFieldTemplateHelper));
			addFormToProcessViewModelFactory.AssertNotNull(nameof(addFormToProcessViewModelFactory));
			itemControllerHistoryViewModelFactory.AssertNotNull(nameof(itemControllerHistoryViewModelFactory));
			itemViewerListViewModelFactory.AssertNotNull(nameof(itemViewerListViewModelFactory));
			planViewerControlViewModelFactory.AssertNotNull(nameof(planViewerControlViewModelFactory));

			_dateTimeConverter = dateTimeConverter;
			_dateFormatter = dateFormatter;
			_processCreatedByFormatter = processCreatedByFormatter;
			_recordDateLabelConverter = recordDateLabelConverter;

			_formSummaryViewModelFactory = formSummaryViewModelFactory;
			_formViewerViewModelFactory = formViewerViewModelFactory;
			_navigationService = navigationService;
			_planViewerRedirectionService = planViewerRedirectionService;
			_formService = formService;
			_processPermissionService = processPermissionService;
			_snackbarMessageService = snackbarMessageService;
			_snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
			_permissionContextHelper = permissionContextHelper;
			_processDeleter = processDeleter;
			_itemDetailDisplaySettingsService = itemDetailDisplaySettingsService;
			_processHeaderDisplayFieldTemplateHelper = processHeaderDisplayFieldTemplateHelper;

			_editProcessViewModelFactory = editProcessViewModelFactory;
			_addFormToProcessViewModelFactory = addFormToProcessViewModelFactory;
			_itemControllerHistoryViewModelFactory = itemControllerHistoryViewModelFactory;
			_itemViewerListViewModelFactory = itemViewerListViewModelFactory;
			_planViewerControlViewModelFactory = planViewerControlViewModelFactory;
			_options = options ?? ProcessDetailOptions.Default();

			// Id, DrawingId and Coordinates are snapshots taken at construction and do not follow
			// later changes to the context. DrawingId is null when the context has no drawing.
			Id = Context.Process.Id;
			DrawingId = Context.Drawing?.Id;
			Coordinates = Context.Process.Coordinates;
			_lazyForms = this.CreateLazyReadOnlyObservableCollection(InitForms);

			// Form and issue are passed as null because this screen checks permissions at process
			// level only, with drawing, location and process as scope.
			_permissionContext = _permissionContextHelper
				.CaptureContext(
					Context.Drawing,
					form: null,
					issue: null,
					Context.Location,
					Context.Process)
				.DisposeWith(Disposables);

			// Both conditions must hold: options display = true but template PlanViewerPreview =
			// false gives false, and the setting below is then never read.
			CanShowPlanViewer =
				_options.AllowPlanViewerDisplay &&
				Context.Process.ProcessTemplate.ProcessDisplayTemplate.PlanViewerPreview;

			// Blocks on the settings task in the constructor. Because && short-circuits, the
			// settings are fetched only when CanShowPlanViewer is true.
			WillShowPlanViewer = CanShowPlanViewer &&
				_itemDetailDisplaySettingsService.GetSettingsAsync().GetAwaiter().GetResult().AutoLoadPlanViewerControl;

			// Observable.Return emits a single value computed right now, so edit and delete stay
			// enabled only for a process that did not exist on the server at construction. They
			// are not re-evaluated if the process syncs later.
			var editProcessCanExecute = Observable.Return(!Context.Process.ExistsOnServer).ObserveOn(SchedulerProvider.MainThreadScheduler);

			_editProcessCommand = ReactiveCommand.CreateFromTask(
					() =>
					{
						EventTracker.UserEvent($"Edit {Context.Process.ToLogString()}");
						return _navigationService.PresentModalAsync(() => _editProcessViewModelFactory(Context));
					},
					editProcessCanExecute)
				.HandleException(this);

			// Returns true and leaves the screen only when the deleter reports success; on false
			// the user stays on this screen and the command yields false.
			_deleteProcessCommand = ReactiveCommand.CreateFromTask(
					async () =>
					{
						EventTracker.UserEvent($"Delete {Context.Process.ToLogString()}");

						if (await _processDeleter.TryDeleteAsync(Context.Process))
						{
							await _navigationService.PopNavigationStackAsync();
							return true;
						}

						return false;
					},
					editProcessCanExecute)
				.HandleException(this);

			// Add form is enabled only when CreateForm is allowed and at least one form template
			// passes the permission filter. For example, allowed = true with three templates that
			// the filter all rejects yields false. The value stays false until both combined
			// streams have emitted, and a null template list counts as none.
			var isFormAclAvailable = DeferObservableSubscriptionToFirstActivation(
					() =>
					{
						// The template task emits once, but CombineLatest re-applies the filter
						// whenever the permission filter observable emits a new predicate.
						var availableFormTemplates = _formService.GetFormTemplatesAsync(Context.Process.ProcessTemplate)
							.ToObservable()
							.CombineLatest(_processPermissionService.ActionOptionFilter<IFormTemplate>(ProcessPermissionAction.CreateForm, _permissionContext), (templates, filter) => templates.Where(filter));
						
						return _processPermissionService.IsActionAllowed(ProcessPermissionAction.CreateForm, _permissionContext)
							.CombineLatest(availableFormTemplates.Select(t => t != null && t.Any()), (a, b) => a && b);
					}, false, SchedulerProvider.MainThreadScheduler);
			_addOptionalFormCommand = ReactiveCommand.CreateFromTask(
					() =>
					{
						EventTracker.UserEvent("Add optional form");

						return _navigationService.PresentModalAsync(() => _addFormToProcessViewModelFactory(Context));
					},
					isFormAclAvailable)
				.HandleException(this);

			_showControllerHistoryCommand = ReactiveCommand.CreateFromTask(
					() =>
					{
						EventTracker.UserEvent("Show controller history");

						return _navigationService.PresentModalAsync(() => _itemControllerHistoryViewModelFactory(Context));
					})
				.HandleException(this);
			
			// Share starts disabled (false) and then follows the Share permission for the captured
			// permission context.
			var shareIsAvailable = DeferObservableSubscriptionToFirstActivation(
				() => _processPermissionService.IsActionAllowed(ProcessPermissionAction.Share, _permissionContext), 
				false, SchedulerProvider.MainThreadScheduler);
			_shareProcessCommand = ReactiveCommand.CreateFromTask(
					() =>
					{
						EventTracker.UserEvent("Share process");

						return _navigationService.PresentModalAsync(() => _itemViewerListViewModelFactory(Context));
					},
					shareIsAvailable
				)
				.HandleException(this);

			// Back only pops the navigation stack, with no confirmation or state change.
			_backCommand = ReactiveCommand.CreateFromTask(() =>
				{
					EventTracker.UserEvent("Back");
					return _navigationService.PopNavigationStackAsync();
				})
				.HandleException(this);

			// Opens the full form viewer using the context of the tapped summary view model, so
			// the viewer shows the same form as the summary.
			_showFormCommand = ReactiveCommand.CreateFromTask<FormSummaryViewModel>(
					formVm =>
					{
						EventTracker.UserEvent($"Open {formVm.Context.Form.ToLogString()}");

						return _navigationService.PresentModalAsync(() => _formViewerViewModelFactory(formVm.Context));
					})
				.HandleException(this);

			// Availability is fixed at construction by AllowRedirectionToPlanViewer, which
			// defaults to false.
			_showOnPlanViewerCommand = ReactiveCommand.CreateFromTask(
					() =>
					{
						EventTracker.UserEvent("Show process on plan viewer");
						
						// Without both a drawing and a location there is nothing to center on, so
						// a warning snackbar is shown and the command completes without
						// redirecting.
						if (Context.Drawing == null || Context.Location == null)
						{
							var snackbarMessageConfig = _snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(Strings.IssueOrProcessNoReadPermissionOfDrawingOrLocationWarningMessage);
							_snackbarMessageService.Show(snackbarMessageConfig);
							return Task.CompletedTask;
						}

						// Asks the plan viewer to open on this drawing and location and to center
						// on the process.
						var navigationInfo = new NavigationInfo
						{
							Drawing = Context.Drawing,
							Location = Context.Location,
							Process = Context.Process,
							Action = Contract.Service.PlanViewer.Action.Center
						};

						return _planViewerRedirectionService.RedirectToPlanViewerAsync(navigationInfo);
					},
					Observable.Return(_options.AllowRedirectionToPlanViewer))
				.HandleException(this);

			// Enabled only while plan viewer display is allowed and no control view model exists.
			// Before first activation the value is false.
			var loadPlanViewerCanExecute = DeferObservableSubscriptionToFirstActivation(
				() =>
				{
					if (!_options.AllowPlanViewerDisplay)
					{
						return Observable.Return(false);
					}

					return this
						.WhenAnyValue(x => x.PlanViewerControlViewModel)
						.Select(x => x == null);
				}, false, SchedulerProvider.MainThreadScheduler);
			// Synchronous command: it starts the load and returns at once. The control view model
			// arrives later on the main thread.
			_loadPlanViewerCommand = ReactiveCommand.Create(() =>
				{
					EventTracker.UserEvent("Loading plan viewer");
					LoadPlanViewer();
				}, loadPlanViewerCanExecute);

			// Mirror of the load condition, so when display is allowed, exactly one of load or
			// unload is enabled once PlanViewerControlViewModel has been observed.
			var unloadPlanViewerCanExecute = DeferObservableSubscriptionToFirstActivation(
				() =>
				{
					if (!_options.AllowPlanViewerDisplay)
					{
						return Observable.Return(false);
					}

					return this
						.WhenAnyValue(x => x.PlanViewerControlViewModel)
						.Select(x => x != null);
				}, false, SchedulerProvider.MainThreadScheduler);
			_unloadPlanViewerCommand = ReactiveCommand.Create(() =>
			{
				EventTracker.UserEvent("Unloading plan viewer");
				UnloadPlanViewer();
			}, unloadPlanViewerCanExecute);
		}

		public string Id { get; }

		public string DrawingId { get; }

		public PointD Coordinates { get; }

		[Reactive]
		public string Title { get; private set; }

		[Reactive]
		public string Subtitle { get; private set; }

		[Reactive]
		public string ClientId { get; private set; }

		[Reactive]
		public string ExternalReference { get; private set; }

		/// <summary>
		/// Falls back to the placeholder text whenever the context has no drawing or the drawing
		/// has no title.
		/// </summary>
		public string DrawingName => Context.Drawing?.Title
			?? Strings.DrawingTitleMissingReadPermissionPlaceholder;

		/// <summary>
		/// Same fallback rule as DrawingName, applied to the location.
		/// </summary>
		public string LocationName => Context.Location?.Title
			?? Strings.LocationTitleMissingReadPermissionPlaceholder;

		[Reactive]
		public string CreationInfo { get; private set; }

		[Reactive]
		public string CreationInfoTooltip { get; private set; }

		/// <summary>
		/// Null when every form is accessible; otherwise an info message (see the binding in
		/// WhenActivated).
		/// </summary>
		[Reactive]
		public InformativeMessage InaccessibleFormsInformativeMessage { get; private set; }

		/// <summary>
		/// Starts from the auto-load setting and is then set to true by LoadPlanViewer and to false
		/// by UnloadPlanViewer.
		/// </summary>
		[Reactive]
		public bool WillShowPlanViewer { get; private set; }

		[Reactive]
		public bool CanShowPlanViewer { get; private set; }

		/// <summary>
		/// Null means no plan viewer is loaded. Its value drives both the load and unload command
		/// availability.
		/// </summary>
		[Reactive]
		public PlanViewerControlViewModel PlanViewerControlViewModel { get; private set; }

		public ReactiveCommand<Unit, Unit> LoadPlanViewerCommand => _loadPlanViewerCommand;

		public ReactiveCommand<Unit, Unit> UnloadPlanViewerCommand => _unloadPlanViewerCommand;

		public ReactiveCommand<Unit, Unit> EditProcessCommand => _editProcessCommand;

		public ReactiveCommand<Unit, bool> DeleteProcessCommand => _deleteProcessCommand;

		public ReactiveCommand<Unit, Unit> AddOptionalFormCommand => _addOptionalFormCommand;
		
		public ReactiveCommand<Unit, Unit> ShowControllerHistoryCommand => _showControllerHistoryCommand;

		public ReactiveCommand<Unit, Unit> ShareProcessCommand => _shareProcessCommand;

		public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

		public ReactiveCommand<FormSummaryViewModel, Unit> ShowFormCommand => _showFormCommand;

		public ReactiveCommand<Unit, Unit> ShowOnPlanViewerCommand => _showOnPlanViewerCommand;

		/// <summary>
		/// The first read runs InitForms through the lazy wrapper; later reads return the same
		/// collection.
		/// </summary>
		public ReadOnlyObservableCollection<FormSummaryViewModel> Forms => _lazyForms.Value;

		/// <summary>
		/// Auto-loads the plan viewer only on the first activation, and only if the constructor
		/// decided WillShowPlanViewer, so returning to the screen does not reload it.
		/// </summary>
		protected override void OnFirstActivation()
		{
			base.OnFirstActivation();

			if (WillShowPlanViewer)
			{
				LoadPlanViewer();
			}
		}

		/// <summary>
		/// Every binding here is tied to the activation's disposables, so it is removed on
		/// deactivation and re-subscribed on the next activation.
		/// </summary>
		protected override void WhenActivated(CompositeDisposable disposables)
		{
			base.WhenActivated(disposables);

			// Number only triggers the update; the client id is recomputed from the whole process
			// each time Number changes.
			this.WhenAnyValue(x => x.Context.Process.Number)
				.Select(_ => Context.Process.GetClientId())
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.ClientId)
				.DisposeWith(disposables);

			this.WhenAnyValue(x => x.Context.Process.ExternalReference)
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.ExternalReference)
				.DisposeWith(disposables);

			// Title and subtitle come from header field templates on the process display template
			// rather than from fixed process fields.
			_processHeaderDisplayFieldTemplateHelper
				.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Process.ProcessTemplate.ProcessDisplayTemplate.TitleHeaderFieldTemplate)
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.Title)
				.DisposeWith(disposables);

			_processHeaderDisplayFieldTemplateHelper
				.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Process.ProcessTemplate.ProcessDisplayTemplate.SubtitleHeaderFieldTemplate)
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.Subtitle)
				.DisposeWith(disposables);

			// Uses the received date when present and otherwise the created date, converted to
			// local time. For example, ReceivedDate null and CreatedDate set gives the created
			// date, formatted, plus the creator text inserted into the localized title string.
			this.WhenAnyValue(
					x => x.Context.Process,
					x => x.Context.Process.ReceivedDate,
					x => x.Context.Process.CreatedDate,
					(process, receivedDate, createdDate) =>
						string.Format(
							Strings.ProcessDetailViewCreatedByUserTitle,
							_dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(receivedDate ?? createdDate)),
							_processCreatedByFormatter.Format(process)))
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.CreationInfo)
				.DisposeWith(disposables);

			// The null-conditional operator skips the whole chain, including DisposeWith, when the
			// context has no process.
			Context.Process?.ToObservableRecordDateLabel(_recordDateLabelConverter)
				.Select(l => l.Tooltip)
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.CreationInfoTooltip)
				.DisposeWith(disposables);

			// Maps the count to a message: 0 gives null (no banner), while 2 gives the
			// inaccessible-forms info message.
			_formService.ObserveInaccessibleFormCount(Context.Process)
				.Select(unaccessibleFormCount =>
				{
					if (unaccessibleFormCount > 0)
					{
						return InformativeMessage.Info(Strings.ProcessDetailViewInaccessibleFormsMessage);
					}

					return null;
				})
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, x => x.InaccessibleFormsInformativeMessage)
				.DisposeWith(disposables);
		}

		/// <summary>
		/// Bridges the service's form stream into a source list and projects it into a main-thread
		/// bound, sorted collection of summary view models. These subscriptions live until the view
		/// model is disposed, not just while it is active.
		/// </summary>
		private ReadOnlyObservableCollection<FormSummaryViewModel> InitForms()
		{
			_formService.ObserveForms(Context.Process)
				.BindToSourceList(out var formList)
				.Subscribe()
				.DisposeWith(Disposables);

			// Set once a form has been opened automatically, so later change sets never open it
			// again.
			var formAutoOpened = false;
			// Sort order is ascending by Rank, then by ReceivedDate with null placed last (treated
			// as MaxValue), then by CreatedDate. For example, with two forms of equal Rank, one
			// received and one not, the received form comes first.
			formList.Connect()
				.Transform(f => _formSummaryViewModelFactory(new FormContext
				{
					Form = f
				}))
				.Sort(
					SortExpressionComparer<FormSummaryViewModel>.Ascending(x => x.Context.Form.Rank)
						.ThenBy(x => x.Context.Form.ReceivedDate ?? DateTimeOffset.MaxValue)
						.ThenBy(x => x.Context.Form.CreatedDate),
					SortOptions.None)
				.DisposeMany()
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.Bind(out var forms)
				.SubscribeWithExceptionHandling(
					this,
					_ =>
					{
						// On process creation, open the form automatically if there is one. This behavior is only allowed if:
						// - the process does not exist on the server yet
						// - the process was created less than 10 seconds ago
						// - there is a unique form available
						if (!Context.Process.ExistsOnServer &&
							DateTimeOffset.Now - Context.Process.CreatedDate < TimeSpan.FromSeconds(10) &&
							forms.Count == 1 &&
							!formAutoOpened)
						{
							// All four conditions from the comment above must hold on the same
							// change set; after the flag is set, the branch cannot run again.
							Logger.Info("Automatically opens the only form available");

							var formVm = forms.FirstOrDefault();
							formAutoOpened = true;
							// The returned task is not awaited, so the change-set callback returns
							// without waiting for the modal to open.
							_navigationService.PresentModalAsync(() => _formViewerViewModelFactory(formVm.Context));
						}
					},
					true)
				.DisposeWith(Disposables);

			return forms;
		}

		/// <summary>
		/// Sets WillShowPlanViewer right away, then builds the control view model on the thread
		/// pool. It registers the control with Disposables and assigns it on the main thread, which
		/// disables load and enables unload.
		/// </summary>
		private void LoadPlanViewer()
		{
			Logger.Info("Loading plan viewer");

			WillShowPlanViewer = true;

			Task.Run(() =>
			{
				return _planViewerControlViewModelFactory(Context)
					.DisposeWith(Disposables);
			}).ToObservable()
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.PlanViewerControlViewModel);
		}

		/// <summary>
		/// Clears the reference, which re-enables load. The control created earlier remains in
		/// Disposables and is disposed with the view model.
		/// </summary>
		private void UnloadPlanViewer()
		{
			Logger.Info("Unloading plan viewer");

			WillShowPlanViewer = false;
			PlanViewerControlViewModel = null;
		}
	}
}
