/*
 * While a project is open, runs field computation in the background on each newly created form.
 * Each form is checked for a computation template and for edit permission. Computation is then set
 * up through the form viewer computation delegate with a single compute-all trigger, and the code
 * waits for the first matching result before tearing the setup down. Snackbars announce the start
 * and the end. A failure is logged at info level and swallowed, so later forms are still handled.
 */
using ApplicationService.Contract.Message;
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Service.ComputedField;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Extension.Entity.Form;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Initializer
{
	public class FormComputationOnCreationAppInitializer : IAppInitializer
	{
		private readonly ILogger _logger;
		private readonly ISchedulerProvider _schedulerProvider;
		private readonly IProjectManager _projectManager;
		private readonly IFormService _formService;
		private readonly IComputedFieldService _computedFieldService;
		private readonly IFormViewerComputationDelegate _formViewerComputationDelegate;
		private readonly IFormPermissionService _formPermissionService;
		private readonly IPermissionContextHelper _permissionContextHelper;
		private readonly ISnackbarMessageService _snackbarMessageService;
		private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

		public FormComputationOnCreationAppInitializer(
			ILogger logger,
			ISchedulerProvider schedulerProvider,
			IProjectManager projectManager,
			IFormService formService,
			IComputedFieldService computedFieldService,
			IFormViewerComputationDelegate formViewerComputationDelegate,
			IFormPermissionService formPermissionService,
			IPermissionContextHelper permissionContextHelper,
			ISnackbarMessageService snackbarMessageService,
			ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
		{
			logger.AssertNotNull(nameof(logger));
			schedulerProvider.AssertNotNull(nameof(schedulerProvider));
			projectManager.AssertNotNull(nameof(projectManager));
			formService.AssertNotNull(nameof(formService));
			computedFieldService.AssertNotNull(nameof(computedFieldService));
			formViewerComputationDelegate.AssertNotNull(nameof(formViewerComputationDelegate));
			formPermissionService.AssertNotNull(nameof(formPermissionService));
			permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
			snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
			snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

			_logger = logger;
			_schedulerProvider = schedulerProvider;
			_projectManager = projectManager;
			_formService = formService;
			_computedFieldService = computedFieldService;
			_formViewerComputationDelegate = formViewerComputationDelegate;
			_formPermissionService = formPermissionService;
			_permissionContextHelper = permissionContextHelper;
			_snackbarMessageService = snackbarMessageService;
			_snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
		}

		public IDisposable Init()
		{
			// The outer Switch drops the previous project's form stream whenever the current
			// project changes, so forms are only handled for the latest project.
			return _projectManager.WhenAnyValue(m => m.CurrentProject)
				.Select(project =>
				{
					if (project == null)
					{
						// With no project, a never-ending empty stream keeps the outer Switch
						// waiting without processing any forms until a project is set.
						return Observable.Never<Unit>();
					}

					return _formService.ObserveCreatedForms()
						.Where(form => form != null)
						.Synchronize()
						.ObserveOn(_schedulerProvider.TaskPoolScheduler)
						.Select(form =>
						{
							return ComputeFormAsync(form).ToObservable()
								.Catch((Exception ex) =>
								{
									// Returning Empty instead of rethrowing keeps one failed form
									// from terminating the whole subscription.
									_logger.Info($"Computation of form {form.ToLogString()} failed: {ex}");

									return Observable.Empty<Unit>();
								});
						})
						.Switch();
				})
				.Switch()
				.Subscribe();
		}

		/// <summary>
		/// Returns early, with no snackbar shown, when there is no template or no edit permission.
		/// Any exception propagates to the Catch in Init.
		/// </summary>
		private async Task ComputeFormAsync(IForm form)
		{
			// Check if the computation template of the form has computation setup enabled.
			// We expect the template to be available in offline database already since it's being downloaded with project.

			var computationTemplate = await _computedFieldService.GetComputationTemplateAsync(form.FormTemplate);

			if (computationTemplate == null)
			{
				_logger.Info($"No computation setup for form {form.ToLogString()}");

				return;
			}

			// Create the context to compute the form
			var permissionContext = _permissionContextHelper
				.CaptureContext()
				.With(form);

			// Only do the computation when edit permission is available.
			var hasEditPermission = await _formPermissionService
				.IsActionAllowed(FormPermissionAction.Edit, permissionContext)
				.FirstAsync();

			// The permission context is only needed for the check above, so it is released before
			// computing.
			permissionContext.Dispose();

			if (!hasEditPermission)
			{
				_logger.Info($"Edit permission is not granted for form {form.ToLogString()}");

				return;
			}

			var computationTrigger = ComputeAllComputationTrigger.Create();

			var computationExecution = new Subject<ComputationExecutionResult>();
			// The subject and this awaiting task are set up before SetupFieldComputation. Because
			// a Subject does not replay, a result pushed during setup would otherwise be lost.
			// Results tagged with this trigger or with no trigger both count, and FirstAsync
			// completes on the first one.
			var computationResult = computationExecution
				.Where(r => r.ComputationTrigger == computationTrigger || r.ComputationTrigger == null)
				.FirstAsync()
				.ToTask();

			_logger.Info($"Computing form {form.ToLogString()}");
			_snackbarMessageService.Show(
				_snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(
					string.Format(Strings.FormCreationComputationInProgressMessage, form.FormTemplate.Title)
				)
			);

			IDisposable disposable = null;

			try
			{
				// Forces an editable, unsuspended setup whose trigger stream emits the compute-all
				// trigger once. Results are reported into the subject.
				disposable = _formViewerComputationDelegate
					.SetupFieldComputation(
						form: form,
						isFormEditable: Observable.Return(true),
						suspendComputation: Observable.Return(false),
						triggerComputation: Observable.Return(computationTrigger),
						resultObserver: computationExecution
					);

				var result = await computationResult;

				_logger.Info($"Computation of {form.ToLogString()} resulted as [{result.ExecutionStatus}]");
			}
			finally
			{
				// Dispose the subscriptions to free up memory
				disposable?.Dispose();
			}

			// Only reached when the computation finished without throwing. A thrown exception
			// skips this message and is logged by Init's Catch.
			_snackbarMessageService.Show(
				_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(
					Strings.FormCreationComputationTerminatedMessage
				)
			);
		}
	}
}
