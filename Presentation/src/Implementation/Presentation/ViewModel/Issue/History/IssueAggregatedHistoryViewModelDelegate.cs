/*
 * Builds one history view model per issue state snapshot, comparing each snapshot's old and new
 * field histories to mark what changed. BuildAggregatedItemHistoryViewModels computes the snapshot
 * label, author, dates, sync flag, status, title and subtitle at once. Building the per-field rows
 * is deferred into a Lazy that runs on the first read of Fields. Field rows are chosen first by
 * display-template kind and then by field content type, and each row's change flag comes from
 * IsNewChange. The nested private classes hold the results in get-only properties, and link and
 * image commands go through the link field and navigation services.
 */
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Issue;
using Business.Contract.Service.ItemHistory;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.Helper.Issue;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Resource;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Service.Hyperlink;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.LinkField;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Entity.Common;
using Presentation.Resources.i18n;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.History
{
	public class IssueAggregatedHistoryViewModelDelegate : IIssueAggregatedHistoryViewModelDelegate
	{
		private readonly IEventTracker _eventTracker;
		private readonly IErrorTracker _errorTracker;
		private readonly IIssueService _issueService;
		private readonly IIssueHeaderDisplayFieldTemplateHelper _issueHeaderDisplayFieldTemplateHelper;
		private readonly IIssueDisplayFieldTemplateHelper _issueDisplayFieldTemplateHelper;
		private readonly INavigationService _navigationService;
		private readonly IHyperlinkService _hyperlinkService;
		private readonly ICreatedByFormatter _createdByFormatter;
		private readonly IDateTimeConverter _dateTimeConverter;
		private readonly IDateTimeFormatter _dateTimeFormatter;

		private readonly IFontBasedIconFactory _fontBasedIconFactory;

		/// <summary>
		/// Turns an image field's resource into its view model; called while the resource row is
		/// built, not when the user opens it.
		/// </summary>
		private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;

		/// <summary>
		/// Invoked only inside the modal-presentation lambda, so a preview view model is created
		/// only when the user opens an image.
		/// </summary>
		private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel>
			_documentPreviewViewModelFactory;

		/// <summary>
		/// Called only when a link command runs; it gets the historical field value wrapped in
		/// Observable.Return together with a constant false, so the wrapper sees that snapshot's
		/// value rather than the live one.
		/// </summary>
		private readonly Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>,
				LinkFieldWrapper>
			_linkFieldWrapperFactory;

		private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

		public IssueAggregatedHistoryViewModelDelegate(IEventTracker eventTracker,
			IErrorTracker errorTracker,
			IIssueService issueService,
			IIssueHeaderDisplayFieldTemplateHelper issueHeaderDisplayFieldTemplateHelper,
			IIssueDisplayFieldTemplateHelper issueDisplayFieldTemplateHelper,
			INavigationService navigationService,
			IHyperlinkService hyperlinkService,
			ICreatedByFormatter createdByFormatter,
			IDateTimeConverter dateTimeConverter,
			IDateTimeFormatter dateTimeFormatter,
			IFontBasedIconFactory fontBasedIconFactory,
			Func<IResource, ResourceViewModel> resourceViewModelFactory,
			Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory,
			Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>
				linkFieldWrapperFactory,
			ILinkFieldService<LinkFieldWrapper> linkFieldService
		)
		{
			// Every dependency is checked before any of them is stored in a field.
			eventTracker.AssertNotNull(nameof(eventTracker));
			errorTracker.AssertNotNull(nameof(errorTracker));
			issueService.AssertNotNull(nameof(issueService));
			issueHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(issueHeaderDisplayFieldTemplateHelper));
			issueDisplayFieldTemplateHelper.AssertNotNull(nameof(issueDisplayFieldTemplateHelper));
			navigationService.AssertNotNull(nameof(navigationService));
			hyperlinkService.AssertNotNull(nameof(hyperlinkService));
			createdByFormatter.AssertNotNull(nameof(createdByFormatter));
			dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
			dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));
			fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
			resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
			documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));
			linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
			linkFieldService.AssertNotNull(nameof(linkFieldService));

			_eventTracker = eventTracker;
			_errorTracker = errorTracker;
			_issueService = issueService;
			_issueHeaderDisplayFieldTemplateHelper = issueHeaderDisplayFieldTemplateHelper;
			_issueDisplayFieldTemplateHelper = issueDisplayFieldTemplateHelper;
			_navigationService = navigationService;
			_hyperlinkService = hyperlinkService;
			_createdByFormatter = createdByFormatter;
			_dateTimeConverter = dateTimeConverter;
			_dateTimeFormatter = dateTimeFormatter;
			_fontBasedIconFactory = fontBasedIconFactory;
			_resourceViewModelFactory = resourceViewModelFactory;
			_documentPreviewViewModelFactory = documentPreviewViewModelFactory;
			_linkFieldWrapperFactory = linkFieldWrapperFactory;
			_linkFieldService = linkFieldService;
		}

		/// <summary>
		/// Returns one view model per snapshot, in input order; an empty snapshot list gives an
		/// empty list. Per-field rows are built only when a result's Fields is first read.
		/// </summary>
		public IEnumerable<IAggregatedItemHistoryViewModel> BuildAggregatedItemHistoryViewModels(
			IIssueContext issueContext,
			IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots)
		{
			var aggregatedIssueHistory = new List<AggregatedItemHistoryViewModel>();

			var issueDisplayTemplate = issueContext.Issue.IssueTemplate.IssueDisplayTemplate;

			// Waits synchronously on the template lookup; the one list is fetched once and shared
			// by the deferred field builders of all snapshots.
			var issueDisplayFieldTemplates =
				_issueService.GetIssueDisplayFieldTemplatesAsync(issueContext.Issue.IssueTemplate).Result;

			foreach (var snapshot in snapshots)
			{
				// A missing old state becomes an empty dictionary, so every lookup misses and the
				// old history is null; a field that has a new history with an Id then counts as
				// changed.
				var oldFieldStates = snapshot.OldState?.LatestFieldHistories ??
									 new Dictionary<string, IIssueFieldHistory>();

				var newFieldStates = snapshot.NewState?.LatestFieldHistories ??
									 new Dictionary<string, IIssueFieldHistory>();

				// The status title wins whenever any change is a status change, even if fields
				// changed in the same snapshot.
				var snapshotType = snapshot.Changes.Any(c => c is IStateChange<IIssueStatusHistory>)
					? Strings.IssueHistoryAggregatedHistorySnapshotTypeStatusChangedTitle
					: Strings.IssueHistoryAggregatedHistorySnapshotTypeEditedTitle;

				var createdBy = _createdByFormatter.Format(snapshot.User, snapshot.Team);

				var localSnapshotStartDateTime =
					_dateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(snapshot.SnapshotStartDate));

				// Synchronized only when the status history and every non-null field history are
				// synchronized; null entries in the dictionary are skipped here and below.
				var synchronized = snapshot.NewState.LatestStatusHistory.IsSynchronized &&
								   newFieldStates.Values
									   .Where(h => h != null)
									   .All(h => h.IsSynchronized);

				// For a synchronized snapshot this is the latest received date across field
				// histories and the status history. For example, fields received at 10:00 and
				// 10:05 and status at 10:02 gives 10:05, converted to local time and formatted. An
				// unsynchronized snapshot gets an empty string.
				var lastChange = !synchronized
					? string.Empty
					: _dateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(
						newFieldStates.Values
							.Where(h => h != null)
							.Select(h => h.ReceivedDate!.Value)
							.Append(snapshot.NewState.LatestStatusHistory.ReceivedDate!.Value)
							.Max()));

				var date = new RecordDateLabel(localSnapshotStartDateTime, lastChange, synchronized);

				// The status counts as changed when its Id differs from the old status Id; with no
				// old state the comparison is against null, so a status with an Id is flagged.
				var status = new StatusState(new StatusLabel(snapshot.NewState.LatestStatusHistory.IssueStatus.Title,
						snapshot.NewState.LatestStatusHistory.IssueStatus.Color),
					snapshot.NewState.LatestStatusHistory.IssueStatus.Id != snapshot.OldState?.LatestStatusHistory
						?.IssueStatus?.Id,
					snapshot.NewState.LatestStatusHistory.Note,
					ReactiveCommand.CreateFromTask<string>(SelectHyperlinkAsync));

				// Title and subtitle are evaluated eagerly for every snapshot, unlike the field
				// rows below.
				var title = CreateIssueFieldHeaderDisplayFieldTemplateTextState(issueContext,
					issueDisplayTemplate.TitleHeaderFieldTemplate,
					oldFieldStates,
					newFieldStates);
				var subtitle = CreateIssueFieldHeaderDisplayFieldTemplateTextState(issueContext,
					issueDisplayTemplate.SubtitleHeaderFieldTemplate,
					oldFieldStates,
					newFieldStates);

				// Nothing here runs until Fields is read. Lazy's default mode then builds the list
				// once and caches it. The closure keeps this snapshot's two dictionaries alive
				// until then.
				var lazyFields = new Lazy<IEnumerable<IFieldViewModel>>(() =>
				{
					var fieldViewModels = new List<IFieldViewModel>();

					// Rows appear in ascending Sort order; OrderBy is stable, so templates with
					// equal Sort keep their original order.
					foreach (var issueDisplayFieldTemplate in issueDisplayFieldTemplates
						.OrderBy(t => t.Sort))
					{
						// A failure in one field is reported and that row is skipped, so the
						// remaining fields still render.
						try
						{
							var fieldViewModel = issueDisplayFieldTemplate switch
							{
								IIssueAttributeDisplayFieldTemplate issueAttributeDisplayFieldTemplate =>
									CreateTextValueFieldViewModelFromAttributeFieldDisplayTemplate(issueContext,
										issueAttributeDisplayFieldTemplate),
								IIssueFieldDisplayFieldTemplate issueFieldDisplayFieldTemplate =>
									CreateFieldViewModelFromFieldDisplayTemplate(issueContext,
										issueFieldDisplayFieldTemplate,
										oldFieldStates,
										newFieldStates),
								IIssueTextDisplayFieldTemplate issueTextDisplayFieldTemplate =>
									CreateTextValueFieldViewModelFromTextFieldDisplayTemplate(issueContext,
										issueTextDisplayFieldTemplate),
								_ => null
							};

							if (fieldViewModel != null)
							{
								fieldViewModels.Add(fieldViewModel);
							}
						}
						catch (Exception ex)
						{
							_errorTracker.NotifyAndTrackError(ex);
						}
					}

					return fieldViewModels;
				});

				aggregatedIssueHistory.Add(new AggregatedItemHistoryViewModel(snapshotType,
					createdBy,
					date,
					issueContext.Issue.GetClientId(),
					status,
					title,
					subtitle,
					lazyFields));
			}

			return aggregatedIssueHistory;
		}

		/// <summary>
		/// Yields the header text and its change flag. Header kinds not matched in the switch, and
		/// field headers with no field template, fall back to empty text marked unchanged.
		/// </summary>
		private TextState CreateIssueFieldHeaderDisplayFieldTemplateTextState(
			IIssueContext issueContext,
			IIssueHeaderDisplayFieldTemplate issueHeaderDisplayFieldTemplate,
			IDictionary<string, IIssueFieldHistory> oldFieldStates,
			IDictionary<string, IIssueFieldHistory> newFieldStates)
		{
			var result = new TextState(string.Empty, false);

			switch (issueHeaderDisplayFieldTemplate)
			{
				// Attribute and text headers are evaluated from the current issue context, not the
				// snapshot, so they are never marked changed.
				case IIssueAttributeHeaderDisplayFieldTemplate issueAttributeHeaderDisplayFieldTemplate:
					result = new TextState(_issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate(
							issueContext,
							issueAttributeHeaderDisplayFieldTemplate),
						false);
					break;
				case IIssueFieldHeaderDisplayFieldTemplate issueFieldHeaderDisplayFieldTemplate:
					{
						var fieldTemplate = issueFieldHeaderDisplayFieldTemplate.FieldTemplate;

						if (fieldTemplate == null)
						{
							result = new TextState(string.Empty, false);
						}
						else
						{
							// TryGetValue leaves the out variable null when the field is missing
							// from a state.
							oldFieldStates.TryGetValue(fieldTemplate.Id, out var oldFieldHistory);
							newFieldStates.TryGetValue(fieldTemplate.Id, out var newFieldHistory);

							// Unlike IsNewChange, header fields skip the editable and computable
							// check; they are flagged whenever the history Ids differ, including
							// one side being null.
							result = new TextState(newFieldHistory?.RawValue,
								oldFieldHistory?.Id != newFieldHistory?.Id);
						}

						break;
					}
				case IIssueTextHeaderDisplayFieldTemplate issueTextHeaderDisplayFieldTemplate:
					result = new TextState(_issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate(
						issueContext,
						issueTextHeaderDisplayFieldTemplate), false);
					break;
			}

			return result;
		}

		private IFieldViewModel CreateTextValueFieldViewModelFromAttributeFieldDisplayTemplate(
			IIssueContext issueContext,
			IIssueAttributeDisplayFieldTemplate issueDisplayFieldTemplate)
		{
			var label = _issueDisplayFieldTemplateHelper.EvaluateDisplayFieldTemplate(issueContext,
				issueDisplayFieldTemplate);

			return new TextValueFieldViewModel(CreateIcon(issueDisplayFieldTemplate),
				new TextState(label, false),
				ReactiveCommand.CreateFromTask<string>(SelectHyperlinkAsync));
		}

		private IFieldViewModel CreateTextValueFieldViewModelFromTextFieldDisplayTemplate(IIssueContext issueContext,
			IIssueTextDisplayFieldTemplate issueDisplayFieldTemplate)
		{
			var text = _issueDisplayFieldTemplateHelper.EvaluateDisplayFieldTemplate(issueContext,
				issueDisplayFieldTemplate);

			return new TextValueFieldViewModel(CreateIcon(issueDisplayFieldTemplate),
				new TextState(text, false),
				ReactiveCommand.CreateFromTask<string>(SelectHyperlinkAsync));
		}

		/// <summary>
		/// Picks the row type from the field's content type and passes along the old and new
		/// histories found under the field template Id.
		/// </summary>
		private IFieldViewModel? CreateFieldViewModelFromFieldDisplayTemplate(IIssueContext issueContext,
			IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate,
			IDictionary<string, IIssueFieldHistory> oldFieldStates,
			IDictionary<string, IIssueFieldHistory> newFieldStates)
		{
			var fieldTemplate = issueDisplayFieldTemplate.FieldTemplate;

			var icon = CreateIcon(issueDisplayFieldTemplate);

			// A display template without a field template still shows its icon, as a row with no
			// value.
			if (fieldTemplate == null)
			{
				return new NoValueFieldViewModel(icon);
			}

			oldFieldStates.TryGetValue(fieldTemplate.Id, out var oldFieldHistory);
			newFieldStates.TryGetValue(fieldTemplate.Id, out var newFieldHistory);

			// Image, ReadOnlyImage and Signature share the resource path; every other content type
			// is shown as text.
			return fieldTemplate.ContentType switch
			{
				IssueFieldTemplateContentType.Checkbox => CreateCheckboxValueFieldViewModelFromField(icon,
					fieldTemplate,
					oldFieldHistory,
					newFieldHistory),
				IssueFieldTemplateContentType.PassFailNa => CreatePassFailNaValueFieldViewModelFromField(icon,
					fieldTemplate,
					oldFieldHistory,
					newFieldHistory),
				IssueFieldTemplateContentType.Image => CreateResourceValueFieldViewModelFromField(icon,
					fieldTemplate,
					oldFieldHistory,
					newFieldHistory),
				IssueFieldTemplateContentType.ReadOnlyImage => CreateResourceValueFieldViewModelFromField(icon,
					fieldTemplate,
					oldFieldHistory,
					newFieldHistory),
				IssueFieldTemplateContentType.Signature => CreateResourceValueFieldViewModelFromField(icon,
					fieldTemplate,
					oldFieldHistory,
					newFieldHistory),
				_ => CreateTextValueFieldViewModelFromField(issueContext,
					icon,
					fieldTemplate,
					oldFieldHistory,
					newFieldHistory)
			};
		}

		/// <summary>
		/// Returns null for a missing or empty raw value, which removes the row from the field
		/// list.
		/// </summary>
		private IFieldViewModel? CreateTextValueFieldViewModelFromField(IIssueContext issueContext,
			IFontBasedIcon icon,
			IIssueFieldTemplate fieldTemplate,
			IIssueFieldHistory oldFieldHistory,
			IIssueFieldHistory newFieldHistory)
		{
			ICommand selectHyperlinkCommand = null;
			if (string.IsNullOrEmpty(newFieldHistory?.RawValue))
			{
				return null;
			}

			// Only Link fields get an action command. The hyperlink command below is attached to
			// every text row regardless.
			if (newFieldHistory != null &&
				newFieldHistory.IssueFieldTemplate.ContentType == IssueFieldTemplateContentType.Link)
			{
				selectHyperlinkCommand = ReactiveCommand.CreateFromTask(async () =>
					{
						_eventTracker.UserEvent("Open link");

						var linkFieldWrapper = _linkFieldWrapperFactory.Invoke(issueContext.Issue,
							newFieldHistory.IssueFieldTemplate,
							Observable.Return(newFieldHistory),
							Observable.Return(false));

						// Cancellation is swallowed so backing out of the link flow is not
						// reported. Other exceptions reach the error tracker through
						// HandleException.
						try
						{
							await _linkFieldService.ManageLinkFieldAsync(linkFieldWrapper);
						}
						catch (OperationCanceledException)
						{
						}
					})
					.HandleException(_errorTracker);
			}

			// Text, read-only text and list metadata decide the line mode; any other metadata, or
			// none, defaults to multi-line.
			var isMultiLine = newFieldHistory?.IssueFieldTemplate?.MetaData switch
			{
				IReadOnlyTextFieldTemplateMetaData readOnlyTextFieldTemplateMetaData => readOnlyTextFieldTemplateMetaData
					.MultiLine,
				ITextFieldTemplateMetaData textFieldTemplateMetaData => textFieldTemplateMetaData.MultiLine,
				IListFieldTemplateMetaData listFieldTemplateMetaData => listFieldTemplateMetaData.MultiLine,
				_ => true
			};

			// The change flag comes from IsNewChange, so a read-only, non-computed field is never
			// highlighted even if its value changed.
			return new TextValueFieldViewModel(icon,
				new TextState(newFieldHistory?.RawValue,
					IsNewChange(fieldTemplate,
						oldFieldHistory,
						newFieldHistory)),
				ReactiveCommand.CreateFromTask<string>(SelectHyperlinkAsync),
				isMultiLine,
				selectHyperlinkCommand);
		}

		private IFieldViewModel? CreateResourceValueFieldViewModelFromField(IFontBasedIcon icon,
			IIssueFieldTemplate fieldTemplate,
			IIssueFieldHistory oldFieldHistory,
			IIssueFieldHistory newFieldHistory)
		{
			// Rows are produced only for image histories whose Value is set; otherwise null drops
			// the row.
			if (newFieldHistory is not IImageIssueFieldHistory imageIssueFieldHistory ||
				imageIssueFieldHistory.Value == null)
			{
				return null;
			}

			// Opening the image tracks a user event, then presents the preview modally. The
			// preview loads its content through the resource's LoadResourceAsync, passed in as a
			// delegate.
			var actionCommand = ReactiveCommand.CreateFromTask(() =>
				{
					_eventTracker.UserEvent("Open image");

					return _navigationService.PresentModalAsync<DocumentPreviewViewModel>(() =>
						_documentPreviewViewModelFactory.Invoke(DocumentPreviewViewModel.Options.From(
							imageIssueFieldHistory.IssueFieldTemplate.Property,
							imageIssueFieldHistory.Value.FileFormatType,
							imageIssueFieldHistory.Value.LoadResourceAsync)));
				})
				.HandleException(_errorTracker);

			var resourceViewModel = _resourceViewModelFactory.Invoke(imageIssueFieldHistory.Value);

			return new ResourceValueFieldViewModel(icon,
				new ResourceState(resourceViewModel,
					IsNewChange(fieldTemplate,
						oldFieldHistory,
						newFieldHistory)),
				actionCommand);
		}

		private IFieldViewModel CreateCheckboxValueFieldViewModelFromField(IFontBasedIcon icon,
			IIssueFieldTemplate fieldTemplate,
			IIssueFieldHistory oldFieldHistory,
			IIssueFieldHistory newFieldHistory)
		{
			// The box is checked when the raw value is non-empty, whatever that value says; a null
			// or empty value leaves it unchecked.
			return new CheckboxValueFieldViewModel(icon,
				fieldTemplate.Property,
				new CheckState(string.IsNullOrEmpty(newFieldHistory?.RawValue) == false,
					IsNewChange(fieldTemplate,
						oldFieldHistory,
						newFieldHistory)));
		}

		private IFieldViewModel CreatePassFailNaValueFieldViewModelFromField(IFontBasedIcon icon,
			IIssueFieldTemplate fieldTemplate,
			IIssueFieldHistory oldFieldHistory,
			IIssueFieldHistory newFieldHistory)
		{
			// Any history that is not a pass/fail/n.a. history, including null, shows as Unknown.
			var valueState = newFieldHistory is IPassFailNaIssueFieldHistory passFailNaIssueFieldHistory
				? passFailNaIssueFieldHistory.Value.ToPresentationEnumType()
				: PassFailNa.Unknown;

			return new PassFailNaValueFieldViewModel(icon,
				fieldTemplate.Property,
				new PassFailNaState(valueState,
					IsNewChange(fieldTemplate,
						oldFieldHistory,
						newFieldHistory)));
		}

		/// <summary>
		/// A null template or a template without an icon code gives a null icon, which the rows
		/// accept.
		/// </summary>
		private IFontBasedIcon CreateIcon(IIssueDisplayFieldTemplate issueDisplayFieldTemplate)
		{
			if (issueDisplayFieldTemplate == null || issueDisplayFieldTemplate.Icon == null)
			{
				return null;
			}

			return _fontBasedIconFactory.FromCode(issueDisplayFieldTemplate.Icon);
		}

		/// <summary>
		/// Fields that are neither editable nor computable never count as changed. Otherwise a
		/// change means the history Ids differ: old "a" and new "b" is true, missing old and new
		/// "b" is true, and both missing is false.
		/// </summary>
		private bool IsNewChange(IIssueFieldTemplate fieldTemplate, IIssueFieldHistory oldFieldHistory,
			IIssueFieldHistory newFieldHistory)
		{
			var functionalAttributes = fieldTemplate.GetFunctionalAttributes();

			if (!functionalAttributes.IsEditable && !functionalAttributes.IsComputable)
			{
				return false;
			}

			return oldFieldHistory?.Id != newFieldHistory?.Id;
		}

		/// <summary>
		/// Shared by every hyperlink command built here; it forwards the clicked link to the
		/// hyperlink service.
		/// </summary>
		private Task SelectHyperlinkAsync(string link)
		{
			return _hyperlinkService.OpenLinkAsync(link);
		}

		/// <summary>
		/// Holds one snapshot's eager values and exposes the deferred field list through Fields.
		/// </summary>
		private class AggregatedItemHistoryViewModel : IAggregatedItemHistoryViewModel
		{
			private readonly Lazy<IEnumerable<IFieldViewModel>> _lazyFields;

			public AggregatedItemHistoryViewModel(string snapshotType, string createdBy, RecordDateLabel date,
				string clientId, IStatusState status,
				ITextState title, ITextState subtitle, Lazy<IEnumerable<IFieldViewModel>> lazyFields)
			{
				SnapshotType = snapshotType;
				CreatedBy = createdBy;
				Date = date;
				ClientId = clientId;
				StatusState = status;
				TitleState = title;
				SubtitleState = subtitle;
				_lazyFields = lazyFields;
			}

			public string SnapshotType { get; }

			public string CreatedBy { get; }

			public RecordDateLabel Date { get; }

			public string ClientId { get; }

			public IStatusState StatusState { get; }

			public ITextState TitleState { get; }

			public ITextState SubtitleState { get; }

			public IEnumerable<IFieldViewModel> Fields => _lazyFields.Value;
		}

		/// <summary>
		/// Pairs a displayed value with whether this snapshot changed it; both are fixed at
		/// construction.
		/// </summary>
		private abstract class BaseState<TStateValue> : IState<TStateValue>
		{
			protected BaseState(TStateValue value, bool isNewChange)
			{
				Value = value;
				IsNewChange = isNewChange;
			}

			public TStateValue Value { get; }

			public bool IsNewChange { get; }
		}

		/// <summary>
		/// Adds the status note and the command for links inside that note.
		/// </summary>
		private class StatusState : BaseState<StatusLabel>, IStatusState
		{
			public StatusState(StatusLabel value, bool isNewChange, string note, ICommand selectHyperlinkCommand) :
				base(value,
					isNewChange)
			{
				Note = note;
				SelectHyperlinkCommand = selectHyperlinkCommand;
			}

			public string Note { get; }

			public ICommand SelectHyperlinkCommand { get; }
		}

		private class TextState : BaseState<string>, ITextState
		{
			public TextState(string value, bool isNewChange) : base(value, isNewChange)
			{
			}
		}

		private class ResourceState : BaseState<IResourceViewModel>
		{
			public ResourceState(IResourceViewModel value, bool isNewChange) : base(value, isNewChange)
			{
			}
		}

		private class CheckState : BaseState<bool>
		{
			public CheckState(bool value, bool isNewChange) : base(value, isNewChange)
			{
			}
		}

		private class PassFailNaState : BaseState<PassFailNa>
		{
			public PassFailNaState(PassFailNa value, bool isNewChange) : base(value, isNewChange)
			{
			}
		}

		/// <summary>
		/// Line mode defaults to multi-line and the action command defaults to null, which the
		/// attribute and text display rows rely on.
		/// </summary>
		private class TextValueFieldViewModel : ITextValueFieldViewModel
		{
			public TextValueFieldViewModel(IFontBasedIcon icon, IState<string> textState,
				ICommand selectHyperlinkCommand, bool isMultiLine = true, ICommand actionCommand = null)
			{
				Icon = icon;
				TextState = textState;
				IsMultiLine = isMultiLine;
				ActionCommand = actionCommand;
				SelectHyperlinkCommand = selectHyperlinkCommand;
			}

			public IFontBasedIcon Icon { get; }

			public IState<string> TextState { get; }

			public bool IsMultiLine { get; }

			public ICommand ActionCommand { get; }

			public ICommand SelectHyperlinkCommand { get; }
		}

		/// <summary>
		/// The action command opens the image preview built in
		/// CreateResourceValueFieldViewModelFromField.
		/// </summary>
		private class ResourceValueFieldViewModel : IResourceValueFieldViewModel
		{
			public ResourceValueFieldViewModel(IFontBasedIcon icon, IState<IResourceViewModel> resourceState,
				ICommand actionCommand = null)
			{
				Icon = icon;
				ResourceState = resourceState;
				ActionCommand = actionCommand;
			}

			public IFontBasedIcon Icon { get; }

			public IState<IResourceViewModel> ResourceState { get; }

			public ICommand ActionCommand { get; }
		}

		/// <summary>
		/// Carries only an icon; there is no value, so there is no action.
		/// </summary>
		private class NoValueFieldViewModel : INoValueFieldViewModel
		{
			public NoValueFieldViewModel(IFontBasedIcon icon)
			{
				Icon = icon;
			}

			public IFontBasedIcon Icon { get; }

			public ICommand ActionCommand => null;
		}

		/// <summary>
		/// The label is the field template's Property, shown next to the check state.
		/// </summary>
		private class CheckboxValueFieldViewModel : ICheckboxValueFieldViewModel
		{
			public CheckboxValueFieldViewModel(IFontBasedIcon icon, string label, IState<bool> isCheckedState)
			{
				Icon = icon;
				Label = label;
				IsCheckedState = isCheckedState;
			}

			public IFontBasedIcon Icon { get; }

			public string Label { get; }

			public IState<bool> IsCheckedState { get; }

			public ICommand ActionCommand => null;
		}

		/// <summary>
		/// The label is the field template's Property, and the value is Unknown when the history is
		/// not a pass/fail/n.a. history.
		/// </summary>
		private class PassFailNaValueFieldViewModel : IPassFailNaValueFieldViewModel
		{
			public PassFailNaValueFieldViewModel(IFontBasedIcon icon, string label, IState<PassFailNa> valueState)
			{
				Icon = icon;
				Label = label;
				ValueState = valueState;
			}

			public IFontBasedIcon Icon { get; }

			public string Label { get; }

			public IState<PassFailNa> ValueState { get; }

			public ICommand ActionCommand => null;
		}
	}
}
