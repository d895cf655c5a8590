/*
 * Connects the issue edit screen to one existing issue held in an IIssueContext. The constructor
 * hands the field view model factories to the base delegate and keeps the status factory, the
 * auto-fill service factory and the context. Each override reads `_issueContext.Issue` when it is
 * called: the template, the title, deletion, status, field view models and saving of field
 * histories all act on that issue. The edit permission is observed through a permission context
 * captured for the issue, and the auto-fill service is created only when it is first requested.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension.Helper.Permission;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
	/// <summary>
	/// Specializes the base delegate for a single issue; the many field factories are forwarded to
	/// the base unchanged.
	/// </summary>
	public class SingleIssueIssueEditViewModelDelegate : BaseIssueEditViewModelDelegate
	{
		private readonly Func<IIssueContext, IObservable<IEnumerable<BaseIssueEditFieldViewModel>>, AddIssueStatusViewModel> _addIssueStatusViewModelFactory;
		private readonly Func<IIssueContext, IIssueAutoFillService> _issueAutoFillServiceFactory;
		private readonly IIssueContext _issueContext;
		/// <summary>
		/// Holds the service until IssueAutoFillService is first read; later reads return the same
		/// instance.
		/// </summary>
		private Lazy<IIssueAutoFillService> _lazyIssueAutoFillService;

		public SingleIssueIssueEditViewModelDelegate(
			ILogger logger,
			ISchedulerProvider schedulerProvider,
			IIssueService issueService,
			IIssueStatusService issueStatusService,
			IIssueFieldService issueFieldService,
			IPermissionContextHelper permissionContextHelper,
			IIssuePermissionService issuePermissionService,
			Func<IIssueFieldTemplate, IssueEditCheckboxFieldViewModel> issueEditCheckboxFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditCreatedByTeamFieldViewModel> issueEditCreatedByTeamFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditCreatedByUserFieldViewModel> issueEditCreatedByUserFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditCreatedDateFieldViewModel> issueEditCreatedDateFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditDateFieldViewModel> issueEditDateFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditDateTimeFieldViewModel> issueEditDateTimeFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditDecimalFieldViewModel> issueEditDecimalFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditImageFieldViewModel> issueEditImageFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditIntegerFieldViewModel> issueEditIntegerFieldViewModelFactory,
			Func<IIssueFieldTemplate, IIssue, IssueEditLinkFieldViewModel> issueEditLinkFieldViewModelFactory,
			Func<IIssueFieldTemplate, ObservableDictionary<string, IssueEditListFieldViewModel>, IssueEditListFieldViewModel> issueEditListFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditPassFailNaFieldViewModel> issueEditPassFailNaFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyDateFieldViewModel> issueEditReadOnlyDateFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyDateTimeFieldViewModel> issueEditReadOnlyDateTimeFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyDecimalFieldViewModel> issueEditReadOnlyDecimalFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyImageFieldViewModel> issueEditReadOnlyImageFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyIntegerFieldViewModel> issueEditReadOnlyIntegerFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyTextFieldViewModel> issueEditReadOnlyTextFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditReadOnlyTimeFieldViewModel> issueEditReadOnlyTimeFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditSignatureFieldViewModel> issueEditSignatureFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditTeamListFieldViewModel> issueEditTeamListFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditTextFieldViewModel> issueEditTextFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditTimeFieldViewModel> issueEditTimeFieldViewModelFactory,
			Func<IIssueFieldTemplate, IssueEditUserListFieldViewModel> issueEditUserListFieldViewModelFactory,
			Func<IIssueContext, IObservable<IEnumerable<BaseIssueEditFieldViewModel>>, AddIssueStatusViewModel> addIssueStatusViewModelFactory,
			Func<IIssueContext, IIssueAutoFillService> issueAutoFillServiceFactory,
			IIssueContext issueContext
		) : base(
			logger,
			schedulerProvider,
			issueService,
			issueStatusService,
			issueFieldService,
			permissionContextHelper,
			issuePermissionService,
			issueEditCheckboxFieldViewModelFactory,
			issueEditCreatedByTeamFieldViewModelFactory,
			issueEditCreatedByUserFieldViewModelFactory,
			issueEditCreatedDateFieldViewModelFactory,
			issueEditDateFieldViewModelFactory,
			issueEditDateTimeFieldViewModelFactory,
			issueEditDecimalFieldViewModelFactory,
			issueEditImageFieldViewModelFactory,
			issueEditIntegerFieldViewModelFactory,
			issueEditLinkFieldViewModelFactory,
			issueEditListFieldViewModelFactory,
			issueEditPassFailNaFieldViewModelFactory,
			issueEditReadOnlyDateFieldViewModelFactory,
			issueEditReadOnlyDateTimeFieldViewModelFactory,
			issueEditReadOnlyDecimalFieldViewModelFactory,
			issueEditReadOnlyImageFieldViewModelFactory,
			issueEditReadOnlyIntegerFieldViewModelFactory,
			issueEditReadOnlyTextFieldViewModelFactory,
			issueEditReadOnlyTimeFieldViewModelFactory,
			issueEditSignatureFieldViewModelFactory,
			issueEditTeamListFieldViewModelFactory,
			issueEditTextFieldViewModelFactory,
			issueEditTimeFieldViewModelFactory,
			issueEditUserListFieldViewModelFactory
		)
		{
			addIssueStatusViewModelFactory.AssertNotNull(nameof(addIssueStatusViewModelFactory));
			issueAutoFillServiceFactory.AssertNotNull(nameof(issueAutoFillServiceFactory));
			// All three dependencies are checked before being stored, so later calls can assume
			// none of them is null.
			issueContext.AssertNotNull(nameof(issueContext));

			_addIssueStatusViewModelFactory = addIssueStatusViewModelFactory;
			_issueAutoFillServiceFactory = issueAutoFillServiceFactory;
			_issueContext = issueContext;
			// The factory and the context are read when Value is first accessed, not at
			// construction.
			_lazyIssueAutoFillService = new Lazy<IIssueAutoFillService>(() => _issueAutoFillServiceFactory(_issueContext));
		}

		/// <summary>
		/// The issue is read on each access, so the template follows the context's current issue.
		/// </summary>
		public override IIssueTemplate IssueTemplate => _issueContext.Issue.IssueTemplate;
		public override IIssueAutoFillService IssueAutoFillService => _lazyIssueAutoFillService.Value;

		/// <summary>
		/// Gives the status view model its own field view model stream, built from the same issue
		/// with no disableField observable.
		/// </summary>
		public override AddIssueStatusViewModel CreateAddIssueStatusViewModel() => _addIssueStatusViewModelFactory(_issueContext, ObserveIssueEditFieldViewModels());

		public override Task DeleteIssueAsync() => IssueService.RemoveIssueAsync(_issueContext.Issue);

		/// <summary>
		/// Each subscriber gets its own permission context and permission stream; disposing the
		/// subscription disposes both together through the CompositeDisposable.
		/// </summary>
		public override IObservable<bool> ObserveCanEdit() => Observable.Create<bool>(obs =>
		{
			var disposable = new CompositeDisposable();

			// The captured context is narrowed to this issue and is owned by the subscription's
			// disposable.
			var globalPermissionContext = PermissionContextHelper
			.CaptureContext()
			.WithIssueContext(_issueContext)
			.DisposeWith(disposable);

			// DistinctUntilChanged passes only real changes, so an Edit result that repeats (true
			// then true) reaches the subscriber once.
			IssuePermissionService
			.IsActionAllowed(IssuePermissionAction.Edit, globalPermissionContext)
			.DistinctUntilChanged()
			.Subscribe(obs)
			.DisposeWith(disposable);

			return disposable;
		});

		/// <summary>
		/// A missing latest status history maps to a null status instead of an error.
		/// </summary>
		public override IObservable<IIssueStatus> ObserveCurrentStatus() => IssueStatusService
			.ObserveLatestIssueStatusHistory(_issueContext.Issue)
			.Select(h => h?.IssueStatus);

		public override IObservable<IEnumerable<BaseIssueEditFieldViewModel>> ObserveIssueEditFieldViewModels(IObservable<bool> disableField = null)
		{
			// The issue is read once here, and the overload then builds the field view models for
			// it.
			var issue = _issueContext.Issue;

			return ObserveIssueEditFieldViewModels(issue, disableField);
		}

		/// <summary>
		/// Emits a single formatted title and completes. Only Mode.Edit picks the edit string;
		/// every other mode gets the add string.
		/// </summary>
		public override IObservable<string> ObserveTitle(IssueEditViewModel.Mode mode)
		{
			var subcategory = _issueContext.Issue.IssueTemplate.Subcategory;

			return mode == IssueEditViewModel.Mode.Edit
				? Observable.Return(string.Format(Strings.IssueEditEditIssueViewTitle, subcategory.Title))
				: Observable.Return(string.Format(Strings.IssueEditAddIssueViewTitle, subcategory.Title));
		}

		/// <summary>
		/// The field histories are stored against the context's issue, which is read at the time of
		/// saving.
		/// </summary>
		protected override Task SaveFieldsValueAsync(IEnumerable<IIssueFieldHistoryInfo> issueFieldHistoryInfos) => IssueFieldService.AddIssueFieldHistoriesAsync(_issueContext.Issue, issueFieldHistoryInfos);
	}
}
