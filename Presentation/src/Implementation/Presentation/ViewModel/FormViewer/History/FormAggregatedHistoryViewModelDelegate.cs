/*
 * Turns a form's recorded state snapshots into history entries for display, adding exactly one
 * entry per snapshot with a title, author text, date label, status state and a lazily built list
 * of field view models. BuildAggregatedItemHistoryViewModels loads the form's field templates
 * once, then compares each snapshot's old and new latest field histories. Field view models are
 * only built when an entry's Fields is first read. CreateFieldViewModelFromFieldFieldHistory picks
 * the text, resource, checkbox or pass/fail/NA builder from the template's content type, and every
 * builder asks IsNewChange whether the field's history id differs between the old and new state.
 * Link and image fields also get commands that open the link or a modal document preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Form;
using Business.Contract.Service.ItemHistory;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Service.Item.Field;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Entity.Common;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.Resource;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.History
{
    /// <summary>
    /// Every field is readonly and set only in the constructor, so no state carries over between
    /// calls and one instance can build history for any number of forms.
    /// </summary>
    public class FormAggregatedHistoryViewModelDelegate : IFormAggregatedHistoryViewModelDelegate
    {
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        private readonly global::ApplicationService.Contract.Navigation.INavigationService _navigationService;
        private readonly IFormFieldService _formFieldService;
        private readonly ICreatedByFormatter _createdByFormatter;
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDateTimeFormatter _dateTimeFormatter;
        /// <summary>
        /// Used only for image histories whose Value is non-null, to build the resource shown and
        /// previewed.
        /// </summary>
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        /// <summary>
        /// Invoked inside the lambda given to the navigation service, so the preview view model is
        /// created when the navigation service calls that lambda, not when the command is built.
        /// </summary>
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;
        /// <summary>
        /// Turns a read-only field wrapper into the wrapper type that the link field service works
        /// on.
        /// </summary>
        private readonly Func<FormFieldWrapper, LinkFieldWrapper> _linkFieldWrapperFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        public FormAggregatedHistoryViewModelDelegate(
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            global::ApplicationService.Contract.Navigation.INavigationService navigationService,
            IFormFieldService formFieldService,
            ICreatedByFormatter createdByFormatter,
            IDateTimeConverter dateTimeConverter,
            IDateTimeFormatter dateTimeFormatter,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory,
            Func<FormFieldWrapper, LinkFieldWrapper> linkFieldWrapperFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService)
        {
            // All eleven dependencies are checked for null before any of them is stored.
            eventTracker.AssertNotNull(nameof(eventTracker));
            errorTracker.AssertNotNull(nameof(errorTracker));
            navigationService.AssertNotNull(nameof(navigationService));
            formFieldService.AssertNotNull(nameof(formFieldService));
            createdByFormatter.AssertNotNull(nameof(createdByFormatter));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));
            linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));
            
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _navigationService = navigationService;
            _formFieldService = formFieldService;
            _createdByFormatter = createdByFormatter;
            _dateTimeConverter = dateTimeConverter;
            _dateTimeFormatter = dateTimeFormatter;
            _resourceViewModelFactory = resourceViewModelFactory;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;
            _linkFieldWrapperFactory = linkFieldWrapperFactory;
            _linkFieldService = linkFieldService;
        }

        /// <summary>
        /// Entries come back in the same order as the snapshots, and an empty snapshot list gives
        /// an empty result. The template dictionary built here is captured by every entry's lazy
        /// field builder, so templates are fetched only once per call.
        /// </summary>
        public IEnumerable<IAggregatedItemHistoryViewModel> BuildAggregatedItemHistoryViewModels(
            IForm form,
            IReadOnlyList<IItemStateSnapshot<IFormStatusHistory, IFormFieldHistory>> snapshots)
        {
            var viewModels = new List<AggregatedItemHistoryViewModel>();

            // The .Result call blocks the calling thread until the templates arrive. ToDictionary
            // throws if two templates share an Id. The dictionary is keyed by template Id because
            // the snapshot field-history maps use the same keys.
            var fieldTemplateDictionary = _formFieldService
                .GetFormFieldTemplatesAsync(form.FormTemplate).Result
                .ToDictionary(t => t.Id, t => t);

            foreach (var snapshot in snapshots)
            {
                // A snapshot with no old state gets an empty map, so each field's old history is
                // missing and IsNewChange compares null with the new history id.
                var oldFieldStates = snapshot.OldState?.LatestFieldHistories ??
                    new Dictionary<string, IFormFieldHistory>();
                var newFieldStates = snapshot.NewState?.LatestFieldHistories ??
                    new Dictionary<string, IFormFieldHistory>();
                
                // A status change anywhere in the snapshot gives the status-changed title, even
                // when fields were edited in the same snapshot.
                var title = snapshot.Changes.Any(c => c is IStateChange<IFormStatusHistory>) ?
                    Strings.FormViewerHistoryAggregatedHistorySnapshotTypeStatusChangedTitle :
                    Strings.FormViewerHistoryAggregatedHistorySnapshotTypeEditedTitle;
                var createdBy = _createdByFormatter.Format(snapshot.User, snapshot.Team);
                var snapshotStartDateTitle =
                    _dateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(snapshot.SnapshotStartDate));
                // NewState and its LatestStatusHistory are read without null checks from here on,
                // so every snapshot must have both. Null field histories are filtered out first,
                // and All on an empty sequence is true, so a snapshot with no field histories is
                // synchronized whenever its status history is.
                var isSynchronizedRecord = snapshot.NewState.LatestStatusHistory.IsSynchronized &&
                                           newFieldStates.Values.Where(h => h != null).All(h => h.IsSynchronized);
                // The reviewed date is the latest ReceivedDate across the non-null field histories
                // and the status history. For example, fields received at 10:00 and 10:05 with the
                // status received at 10:02 give 10:05, which is then converted to local time and
                // formatted. Each of these ReceivedDate values must be set once the record is
                // synchronized, because .Value throws InvalidOperationException on an empty
                // nullable.
                var reviewedDate = !isSynchronizedRecord
                    ? string.Empty
                    : _dateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(
                        newFieldStates.Values.Where(h => h != null).Select(h => h.ReceivedDate!.Value).Append(snapshot.NewState.LatestStatusHistory.ReceivedDate!.Value).Max())
                    );
                var date = new RecordDateLabel(
                    snapshotStartDateTitle,
                    reviewedDate,
                    isSynchronizedRecord);
                // The status is flagged as changed when its id differs from the old status id.
                // With no old state the right-hand side is null, so the status always counts as
                // changed.
                var status = new StatusState(
                    new StatusLabel(snapshot.NewState.LatestStatusHistory.FormStatus.Title,
                        snapshot.NewState.LatestStatusHistory.FormStatus.Color),
                    snapshot.NewState.LatestStatusHistory.FormStatus.Id != snapshot.OldState?.LatestStatusHistory?.FormStatus?.Id,
                    snapshot.NewState.LatestStatusHistory.Note
                );

                // The field list is built on the first read of Fields and then cached by Lazy.
                // Each entry's closure captures that iteration's own old and new field maps.
                viewModels.Add(new AggregatedItemHistoryViewModel(
                    title,
                    createdBy,
                    date,
                    status,
                    lazyFields: new Lazy<IEnumerable<IFieldViewModel>>(() =>
                    {
                        var fieldViewModels = new List<IFieldViewModel>();

                        // OrderBy is stable, so fields with equal Sort values keep the
                        // dictionary's enumeration order. A null FieldBoxes sorts the field as 0.
                        var sortedFieldStates = newFieldStates
                            .Select(kvp =>
                            {
                                // Every key in the new field states must have a template. A
                                // missing key throws KeyNotFoundException while the foreach starts
                                // the sort, which is outside the per-field try, so the exception
                                // escapes from the Fields getter.
                                var template = fieldTemplateDictionary[kvp.Key];

                                return (
                                    FieldTemplate: template,
                                    FieldHistory: kvp.Value,
                                    Sort: template.FieldBoxes?.FirstOrDefault().Sort ?? 0
                                );
                            })
                            .OrderBy(x => x.Sort);

                        foreach (var formFieldState in sortedFieldStates)
                        {
                            // Each field is wrapped on its own, so one failing field is reported
                            // to the error tracker and skipped while the rest still appear.
                            try
                            {
                                // The full old and new maps are passed in, and the callee looks
                                // the field up by template id itself.
                                var fieldViewModel = CreateFieldViewModelFromFieldFieldHistory(form, formFieldState.FieldTemplate, oldFieldStates, newFieldStates);
                                if (fieldViewModel != null)
                                {
                                    fieldViewModels.Add(fieldViewModel);
                                }
                            }
                            catch (Exception exception)
                            {
                                _errorTracker.NotifyAndTrackError(exception);
                            }
                        }

                        return fieldViewModels;
                    })));
            }

            return viewModels;
        }

        /// <summary>
        /// Text is the default builder, so Link fields and any content type not listed below are
        /// shown as text.
        /// </summary>
        private IFieldViewModel CreateFieldViewModelFromFieldFieldHistory(IForm form, IFormFieldTemplate fieldTemplate, IDictionary<string, IFormFieldHistory> oldFieldStates, IDictionary<string, IFormFieldHistory> newFieldStates)
        {
            // TryGetValue leaves null when the field is absent. Despite its name,
            // currentFieldState holds the old history.
            oldFieldStates.TryGetValue(fieldTemplate.Id, out var currentFieldState);
            newFieldStates.TryGetValue(fieldTemplate.Id, out var newFieldState);
            IFieldViewModel fieldViewModel;

            switch (fieldTemplate.ContentType)
            {
                // Image, signature and teammate signature fields share the resource builder.
                case FormFieldTemplateContentType.Image:
                    fieldViewModel = CreateResourceValueFieldViewModelFromField(fieldTemplate, currentFieldState, newFieldState);
                    break;
                case FormFieldTemplateContentType.Signature:
                    fieldViewModel = CreateResourceValueFieldViewModelFromField(fieldTemplate, currentFieldState, newFieldState);
                    break;
                case FormFieldTemplateContentType.TeammateSignature:
                    fieldViewModel = CreateResourceValueFieldViewModelFromField(fieldTemplate, currentFieldState, newFieldState);
                    break;
                case FormFieldTemplateContentType.Checkbox:
                    fieldViewModel = CreateCheckboxValueFieldViewModelFromField(fieldTemplate, currentFieldState, newFieldState);
                    break;
                case FormFieldTemplateContentType.PassFailNa:
                    fieldViewModel = CreatePassFailNaValueFieldViewModelFromField(fieldTemplate, currentFieldState, newFieldState);
                    break;
                default:
                    fieldViewModel = CreateTextValueFieldViewModelFromField(form, fieldTemplate, currentFieldState, newFieldState);
                    break;
            }

            return fieldViewModel;
        }

        private IFieldViewModel CreateTextValueFieldViewModelFromField(IForm form, IFormFieldTemplate formFieldTemplate,
            IFormFieldHistory oldFieldHistory, IFormFieldHistory newFieldHistory)
        {
            var actionCommand = default(ICommand);

            // Only link fields get a command. Every other text-like field gets a null
            // ActionCommand.
            if (formFieldTemplate.ContentType == FormFieldTemplateContentType.Link)
            {
                // The command is built now but does its work only when executed. The wrapper is
                // read-only: IsEditable emits false, and the history observable emits the
                // snapshot's new history once.
                actionCommand = ReactiveCommand.CreateFromTask(async () =>
                    {
                        _eventTracker.UserEvent("Open link");

                        var linkFieldWrapper = _linkFieldWrapperFactory.Invoke(new FormFieldWrapper
                        {
                            Form = form,
                            FormFieldTemplate = formFieldTemplate,
                            IsEditable = Observable.Return(false),
                            LatestFormFieldHistory = newFieldHistory,
                            LatestFormFieldHistoryObservable = Observable.Return(newFieldHistory),
                        });
                        
                        // Cancellation is caught so a cancelled link operation ends quietly. Any
                        // other exception reaches HandleException, which is configured to display
                        // an error message.
                        try
                        {
                            await _linkFieldService.ManageLinkFieldAsync(linkFieldWrapper);
                        }
                        catch (OperationCanceledException)
                        {
                            //ignored
                        }
                    })
                    .HandleException(_errorTracker, displayErrorMessage: true);
            }

            // The text is the new history's raw value, or null when the field has no new history.
            return new TextValueFieldViewModel(formFieldTemplate, newFieldHistory, new TextState(
                    newFieldHistory?.RawValue,
                    isNewChange: IsNewChange(formFieldTemplate, oldFieldHistory, newFieldHistory)
                ),
                isMultiLine: formFieldTemplate.MetaData switch
                {
                    IReadOnlyTextFieldTemplateMetaData data => data.MultiLine,
                    ITextFieldTemplateMetaData data => data.MultiLine,
                    IListFieldTemplateMetaData data => data.MultiLine,
                    _ => false
                },
                actionCommand: actionCommand
            );
        }

        /// <summary>
        /// Other history types, or an image history with a null Value, give a null resource and no
        /// command.
        /// </summary>
        private IFieldViewModel CreateResourceValueFieldViewModelFromField(IFormFieldTemplate formFieldTemplate,
            IFormFieldHistory oldFieldHistory, IFormFieldHistory newFieldHistory)
        {
            var resourceViewModel =
                newFieldHistory is IImageFormFieldHistory rd && rd.Value != null ?
                    _resourceViewModelFactory.Invoke(rd.Value) :
                    null;
            var actionCommand = default(ICommand);
            
            if (resourceViewModel != null)
            {
                // Only fields with a resource get a command. The load delegate is passed as a
                // method group, so the resource is loaded only when the preview calls it.
                actionCommand = ReactiveCommand.CreateFromTask(() =>
                    {
                        _eventTracker.UserEvent("Open image");
                        return _navigationService.PresentModalAsync(() => _documentPreviewViewModelFactory.Invoke(
                            DocumentPreviewViewModel.Options.From(formFieldTemplate.Id,
                                fileFormatType: resourceViewModel.FileFormatType,
                                resourceViewModel.LoadResourceAsync)), true);
                    })
                    .HandleException(_errorTracker, displayErrorMessage: true);
            }
            
            return new ResourceValueFieldViewModel(formFieldTemplate, newFieldHistory,
                new ResourceState(
                    resourceViewModel,
                    isNewChange: IsNewChange(formFieldTemplate, oldFieldHistory, newFieldHistory)
                ),
                actionCommand
            );
        }
        /// <summary>
        /// FieldBoxes is read without a null check, so checkbox templates must have it. A template
        /// with zero boxes takes the multi-box branch and gets an empty checkbox list.
        /// </summary>
        private IFieldViewModel CreateCheckboxValueFieldViewModelFromField(IFormFieldTemplate formFieldTemplate,
            IFormFieldHistory oldFieldHistory, IFormFieldHistory newFieldHistory)
        {
            // A single box is checked when the raw value is non-empty. For example, null or ""
            // gives unchecked, and "x" gives checked.
            if (formFieldTemplate.FieldBoxes.Count == 1)
            {
                return new CheckboxValueFieldViewModel(formFieldTemplate, newFieldHistory, new CheckState(
                    !string.IsNullOrEmpty(newFieldHistory?.RawValue),
                    isNewChange: IsNewChange(formFieldTemplate, oldFieldHistory, newFieldHistory)), null);
            }
            else
            {
                // With several boxes, one checkbox is built per box in Sort order. A box is
                // checked when its attribute value equals the raw value exactly (ordinal string
                // comparison), so boxes with equal values would all be checked together. All of
                // them share the field-level isNewChange result.
                var checkboxes = formFieldTemplate.FieldBoxes.OrderBy(fb => fb.Sort).Select(fb =>
                {
                    // Each box's own value becomes its label, in place of the template's Property.
                    var optionSelected = fb.Attributes.Value.Value;

                    return new CheckboxValueFieldViewModel(formFieldTemplate, newFieldHistory,
                        new CheckState(
                            fb.Attributes.Value.Value == newFieldHistory?.RawValue,
                            isNewChange: IsNewChange(formFieldTemplate, oldFieldHistory, newFieldHistory)),
                        fieldLabel: optionSelected
                    );
                }).ToList();
                
                // The linked view model exposes the ordered list built above under the field's
                // template label.
                return new LinkedCheckboxValueFieldViewModel(formFieldTemplate, newFieldHistory, checkboxes);
            }
        }

        private IFieldViewModel CreatePassFailNaValueFieldViewModelFromField(IFormFieldTemplate formFieldTemplate,
            IFormFieldHistory oldFieldHistory, IFormFieldHistory newFieldHistory)
        {
            // Any history that is not a pass/fail/NA history, including null, shows as Unknown.
            var valueState = newFieldHistory is IPassFailNaFormFieldHistory pf
                ? pf.Value.ToPresentationEnumType()
                : PassFailNa.Unknown;

            return new PassFailNaValueFieldViewModel(formFieldTemplate, newFieldHistory,
                new PassFailNaState(
                    valueState,
                    isNewChange: IsNewChange(formFieldTemplate, oldFieldHistory, newFieldHistory)
                )
            );
        }

        /// <summary>
        /// Fields that are neither editable nor computable are never flagged. Otherwise the field
        /// is flagged when the history ids differ. For example, old "a" and new "a" gives false,
        /// old "a" and new "b" gives true, null and "b" gives true, and null and null gives false.
        /// </summary>
        private bool IsNewChange(
            IFormFieldTemplate fieldTemplate,
            IFormFieldHistory oldFieldHistory,
            IFormFieldHistory newFieldHistory)
        {
            var functionalAttributes = fieldTemplate.GetFunctionalAttributes();

            if (!functionalAttributes.IsEditable && !functionalAttributes.IsComputable)
            {
                return false;
            }

            return oldFieldHistory?.Id != newFieldHistory?.Id;
        }

        /// <summary>
        /// The title, author, date and status are fixed at construction, and the field list is
        /// produced only when Fields is read.
        /// </summary>
        private class AggregatedItemHistoryViewModel : IAggregatedItemHistoryViewModel
        {
            /// <summary>
            /// This Lazy uses the default thread-safety mode, so the builder runs at most once and
            /// every later read of Fields returns the same list.
            /// </summary>
            private readonly Lazy<IEnumerable<IFieldViewModel>> _lazyFields;

            public AggregatedItemHistoryViewModel(
                string snapshotType,
                string createdBy,
                RecordDateLabel date,
                IStatusState status,
                Lazy<IEnumerable<IFieldViewModel>> lazyFields)
            {
                SnapshotType = snapshotType;
                CreatedBy = createdBy;
                Date = date;
                StatusState = status;
                _lazyFields = lazyFields;
            }

            public string SnapshotType { get; }
            public string CreatedBy { get; }
            public RecordDateLabel Date { get; }
            public IStatusState StatusState { get; }
            public IEnumerable<IFieldViewModel> Fields => _lazyFields.Value;
        }

        /// <summary>
        /// Pairs a displayed value with the flag that marks it as changed in this snapshot. Both
        /// are set once and cannot be changed afterwards.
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
        /// Adds the status history's note next to the label and its change flag.
        /// </summary>
        private class StatusState : BaseState<StatusLabel>, IStatusState
        {
            public StatusState(StatusLabel value, bool isNewChange, string note) : base(value, isNewChange)
            {
                Note = note;
            }

            public string Note { get; }
        }

        private class TextState : BaseState<string>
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
        /// The template and history are exposed through explicit interface members, while the label
        /// shown is the template's Property.
        /// </summary>
        private class TextValueFieldViewModel : ITextValueFieldViewModel
        {
            private readonly IFormFieldTemplate _formFieldTemplate;
            private readonly IFormFieldHistory _formFieldHistory;

            public TextValueFieldViewModel(IFormFieldTemplate formFieldTemplate, IFormFieldHistory formFieldHistory,
                IState<string> textState, bool isMultiLine = true, ICommand actionCommand = null)
            {
                _formFieldTemplate = formFieldTemplate;
                _formFieldHistory = formFieldHistory;
                TextState = textState;
                IsMultiLine = isMultiLine;
                ActionCommand = actionCommand;
            }

            IFormFieldTemplate IFieldViewModel.FormFieldTemplate => _formFieldTemplate;
            IFormFieldHistory IFieldViewModel.FormFieldHistory => _formFieldHistory;
            /// <summary>
            /// The label is read from the template each time it is requested rather than copied at
            /// construction.
            /// </summary>
            public string FieldLabel => _formFieldTemplate.Property;
            public IState<string> TextState { get; }
            public bool IsMultiLine { get; }
            public ICommand ActionCommand { get; }
        }

        private class ResourceValueFieldViewModel : IResourceValueFieldViewModel
        {
            private readonly IFormFieldTemplate _formFieldTemplate;
            private readonly IFormFieldHistory _formFieldHistory;

            public ResourceValueFieldViewModel(IFormFieldTemplate formFieldTemplate, IFormFieldHistory formFieldHistory,
                IState<IResourceViewModel> resourceState, ICommand actionCommand = null)
            {
                _formFieldTemplate = formFieldTemplate;
                _formFieldHistory = formFieldHistory;
                ResourceState = resourceState;
                ActionCommand = actionCommand;
            }

            IFormFieldTemplate IFieldViewModel.FormFieldTemplate => _formFieldTemplate;
            IFormFieldHistory IFieldViewModel.FormFieldHistory => _formFieldHistory;
            public string FieldLabel => _formFieldTemplate.Property;
            public IState<IResourceViewModel> ResourceState { get; }
            public ICommand ActionCommand { get; }
        }

        /// <summary>
        /// Used both for a lone checkbox and for each box inside a linked group.
        /// </summary>
        private class CheckboxValueFieldViewModel : ICheckboxValueFieldViewModel
        {
            private readonly IFormFieldTemplate _formFieldTemplate;
            private readonly IFormFieldHistory _formFieldHistory;
            private readonly string _fieldLabel;

            public CheckboxValueFieldViewModel(IFormFieldTemplate formFieldTemplate, IFormFieldHistory formFieldHistory,
                IState<bool> isCheckedState, string fieldLabel = null)
            {
                _formFieldTemplate = formFieldTemplate;
                _formFieldHistory = formFieldHistory;
                IsCheckedState = isCheckedState;
                _fieldLabel = fieldLabel;
            }

            IFormFieldTemplate IFieldViewModel.FormFieldTemplate => _formFieldTemplate;
            IFormFieldHistory IFieldViewModel.FormFieldHistory => _formFieldHistory;
            /// <summary>
            /// A lone checkbox passes a null label and falls back to the template's Property, while
            /// boxes in a group show their own value.
            /// </summary>
            public string FieldLabel => _fieldLabel ?? _formFieldTemplate.Property;
            public IState<bool> IsCheckedState { get; }
            /// <summary>
            /// Checkbox fields have no action, so this always returns null.
            /// </summary>
            public ICommand ActionCommand => null;
        }

        /// <summary>
        /// Groups the per-box checkboxes under one field, labelled by the template's Property.
        /// </summary>
        private class LinkedCheckboxValueFieldViewModel : ILinkedCheckboxValueFieldViewModel
        {
            private readonly IFormFieldTemplate _formFieldTemplate;
            private readonly IFormFieldHistory _formFieldHistory;

            public LinkedCheckboxValueFieldViewModel(IFormFieldTemplate formFieldTemplate,
                IFormFieldHistory formFieldHistory,
                IEnumerable<ICheckboxValueFieldViewModel> checkboxes)
            {
                _formFieldTemplate = formFieldTemplate;
                _formFieldHistory = formFieldHistory;
                Checkboxes = checkboxes;
            }

            IFormFieldTemplate IFieldViewModel.FormFieldTemplate => _formFieldTemplate;
            IFormFieldHistory IFieldViewModel.FormFieldHistory => _formFieldHistory;
            public string FieldLabel => _formFieldTemplate.Property;
            public IEnumerable<ICheckboxValueFieldViewModel> Checkboxes { get; }
            public ICommand ActionCommand => null;
        }

        /// <summary>
        /// Holds the pass, fail, N/A or Unknown value together with its change flag. It never has
        /// an action command.
        /// </summary>
        private class PassFailNaValueFieldViewModel : IPassFailNaValueFieldViewModel
        {
            private readonly IFormFieldTemplate _formFieldTemplate;
            private readonly IFormFieldHistory _formFieldHistory;

            public PassFailNaValueFieldViewModel(IFormFieldTemplate formFieldTemplate, IFormFieldHistory formFieldHistory,
                IState<PassFailNa> valueState)
            {
                _formFieldTemplate = formFieldTemplate;
                _formFieldHistory = formFieldHistory;
                ValueState = valueState;
            }

            IFormFieldTemplate IFieldViewModel.FormFieldTemplate => _formFieldTemplate;
            IFormFieldHistory IFieldViewModel.FormFieldHistory => _formFieldHistory;
            public string FieldLabel => _formFieldTemplate.Property;
            public IState<PassFailNa> ValueState { get; }
            public ICommand ActionCommand => null;
        }
    }
}
