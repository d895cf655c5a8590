/*
 * Lets the user copy field values into a form from another form with the same template code, held
 * by a process they pick. AutoFillFieldsAsync runs three modal screens in turn: a process picker
 * whose search ProcessPickerDelegate narrows, a form picker over the chosen process's matching
 * forms, and an editor that reports the chosen fields through a subject. If the user does not
 * confirm a picker with Set, or no candidate form exists, it returns an empty sequence. The two
 * static filter helpers build the extra search criteria that the delegate adds to the picker's
 * query.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Service.Form;
using Business.Contract.Service.Search;
using Common.Extension;
using Common.Query;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Extension.Entity.Form;
using Presentation.Implementation.Business.Search;
using Presentation.Implementation.Context;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Form.Summary;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Picker.Form;
using Presentation.ViewModel.Picker.Process;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    public class FormAutoFillService : IFormAutoFillService
    {
        private readonly IEventTracker _eventTracker;
        private readonly INavigationService _navigationService;
        private readonly IFormService _formService;
        /// <summary>
        /// Called once per search decoration, so each decoration starts from a new builder.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _filterBuilderFactory;
        private readonly Func<ProcessPickerViewModel.PickerOptions?, ProcessPickerViewModel> _processPickerViewModelFactory;
        private readonly Func<IEnumerable<FormOptionViewModel>, FormPickerViewModel.FormPickerOptions?, FormPickerViewModel> _formPickerViewModelFactory;
        private readonly Func<IFormContext, FormSummaryViewModel> _formSummaryViewModelFactory;
        /// <summary>
        /// The editor factory takes the target fields, the editor options and an observer; the
        /// editor reports its result through that observer.
        /// </summary>
        private readonly Func<IEnumerable<FormFieldWrapper>, EditorOptions, IObserver<IEnumerable<FormFieldWrapper>>, FormAutoFillEditorViewModel> _formAutoFillViewModelFactory;

        public FormAutoFillService(
            IEventTracker eventTracker,
            INavigationService navigationService,
            IFormFieldService formFieldService,
            IFormService formService,
            Func<ISearchWithFieldFilterBuilder<IProcess>> filterBuilderFactory,
            Func<ProcessPickerViewModel.PickerOptions?, ProcessPickerViewModel> processPickerViewModelFactory,
            Func<IEnumerable<FormOptionViewModel>, FormPickerViewModel.FormPickerOptions?, FormPickerViewModel> formPickerViewModelFactory,
            Func<IFormContext, FormSummaryViewModel> formSummaryViewModelFactory,
            Func<IEnumerable<FormFieldWrapper>, EditorOptions, IObserver<IEnumerable<FormFieldWrapper>>, FormAutoFillEditorViewModel> formAutoFillViewModelFactory)
        {
            // Each argument is asserted non-null before any field is assigned.
            eventTracker.AssertNotNull(nameof(eventTracker));
            navigationService.AssertNotNull(nameof(navigationService));
            formFieldService.AssertNotNull(nameof(formFieldService));
            formService.AssertNotNull(nameof(formService));
            filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
            processPickerViewModelFactory.AssertNotNull(nameof(processPickerViewModelFactory));
            formPickerViewModelFactory.AssertNotNull(nameof(formPickerViewModelFactory));
            formSummaryViewModelFactory.AssertNotNull(nameof(formSummaryViewModelFactory));
            formAutoFillViewModelFactory.AssertNotNull(nameof(formAutoFillViewModelFactory));
            _eventTracker = eventTracker;
            _navigationService = navigationService;
            _formService = formService;
            _filterBuilderFactory = filterBuilderFactory;
            _processPickerViewModelFactory = processPickerViewModelFactory;
            _formPickerViewModelFactory = formPickerViewModelFactory;
            _formSummaryViewModelFactory = formSummaryViewModelFactory;
            _formAutoFillViewModelFactory = formAutoFillViewModelFactory;
        }

        /// <summary>
        /// Returns the fields the editor produces, or an empty sequence when either picker is not
        /// confirmed or the chosen process has no other form with the target form's template code.
        /// All three arguments must be non-null.
        /// </summary>
        public async Task<IEnumerable<FormFieldWrapper>> AutoFillFieldsAsync(
            IProcess process,
            IForm form,
            IEnumerable<FormFieldWrapper> formFields)
        {
            process.AssertNotNull(nameof(process));
            form.AssertNotNull(nameof(form));
            formFields.AssertNotNull(nameof(formFields));
            // The picker is scoped to the subcategory of the given process, and its title is
            // formatted with that subcategory's title; the delegate adds the template and form
            // filters.
            var pickerViewModel = _processPickerViewModelFactory(ProcessPickerViewModel.PickerOptions.From(
                    string.Format(Strings.ProcessPickerPickAProcessTitle, process.ProcessTemplate.Subcategory.Title),
                    process.ProcessTemplate.Subcategory,
                    new ProcessPickerDelegate(
                        _filterBuilderFactory,
                        process,
                        form)));
            // The task subscribes to the first action before the modal is presented, so an action
            // raised while the picker is open is not missed.
            var pickerViewModelResultTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();
            await _navigationService.PresentModalAsync(pickerViewModel);
            var pickerResult = await pickerViewModelResultTask;
            // Waits until IsShown becomes false so the next modal is not presented while this
            // picker is still closing; WhenAnyValue emits the current value first, so an already
            // closed picker passes at once.
            await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstAsync();
            // Any action other than Set ends the flow without changes.
            if (pickerResult.Action != DataInputResultAction.Set)
            {
                return Enumerable.Empty<FormFieldWrapper>();
            }
            var sourceProcess = pickerResult.Value.Context.Process;
            // Only the first list the form observable emits is awaited, so later updates are
            // ignored; FirstAsync throws if the sequence completes without a value.
            var formList = await _formService.ObserveForms(sourceProcess).Take(1).FirstAsync();
            // Drops the target form by Id and keeps only forms with its template code, so the form
            // being filled is excluded even if the user picked its own process.
            var sourceForms = formList
                .Where(f => f.Id != form.Id &&
                            f.FormTemplate.Code == form.FormTemplate.Code)
                .ToList();
            if (!sourceForms.Any())
            {
                return Enumerable.Empty<FormFieldWrapper>();
            }
            // Each candidate is wrapped in a summary view model built from a FormContext that
            // holds only the form.
            var options = sourceForms
                .Select(f => new FormOptionViewModel(_formSummaryViewModelFactory(new FormContext{ Form = f })))
                .ToList();
            var formPickerViewModel = _formPickerViewModelFactory(options, FormPickerViewModel.FormPickerOptions.From(Strings.FormPickerPickAFormTitle));
            // Same pattern as the process picker: subscribe to the first action, present the
            // modal, then wait for the picker to close.
            var formPickerViewModelResultTask = formPickerViewModel.ActionObservable.FirstAsync().ToTask();
            await _navigationService.PresentModalAsync(formPickerViewModel);
            var formPickerResult = await formPickerViewModelResultTask;
            await formPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstAsync();
            if (formPickerResult.Action != DataInputResultAction.Set)
            {
                return Enumerable.Empty<FormFieldWrapper>();
            }
            // The form to copy from is read from the summary view model's context of the selected
            // option.
            var formToCopyFrom = formPickerResult.Value.FormSummaryViewModel.Context.Form;
            _eventTracker.UserEvent($"Picked form: {formToCopyFrom.ToLogString()}");
            // The editor receives this subject as its observer; the first sequence pushed into it
            // completes formAutoFillResult, which is subscribed before the editor opens.
            var completionSubject = new Subject<IEnumerable<FormFieldWrapper>>();
            var formAutoFillResult = completionSubject.FirstAsync().ToTask();
            // A factory is passed instead of an editor instance.
            await _navigationService.PresentModalAsync(() =>
                _formAutoFillViewModelFactory(
                    formFields,
                    new EditorOptions(
                        originalForm: form,
                        formToCopyFrom: formToCopyFrom),
                    completionSubject));
            var result = await formAutoFillResult;
            // Here the service pops the navigation stack itself to close the editor once the
            // result arrives, whereas the pickers were awaited until they closed.
            await _navigationService.PopNavigationStackAsync();
            return result;
        }

        /// <summary>
        /// Filters only to processes of same process template while keeping the other filters intact.
        /// </summary>
        private static ISearchWithFieldFilterBuilder<IProcess> RestrictToTemplateCode(
            ISearchWithFieldFilterBuilder<IProcess> builder,
            IProcess processToMatch)
        {
            // Starts from an always-true predicate and ANDs the template code check; the code is
            // read into a local so the predicate captures the value, not the process.
            var filter = PredicateBuilder.True<IProcess>();
            var templateCode = processToMatch.ProcessTemplate.Code;
            filter = filter.And(i => i.ProcessTemplate.Code == templateCode);
            // The predicate is added to the builder alongside any filters it already holds.
            builder.AddAttributeFilter(filter);
            return builder;
        }

        /// <summary>
        /// Filters out the current form while keeping the other filters intact.
        /// </summary>
        private static ISearchWithFieldFilterBuilder<IProcess> FilterOutCurrentForm(
            ISearchWithFieldFilterBuilder<IProcess> builder,
            IForm formToMatch)
        {
            // This predicate is over forms and is added as a linked-entity filter, so a process
            // matches through its forms: one with a different Id and the same template code, as in
            // the list filter in AutoFillFieldsAsync.
            var filter = PredicateBuilder.True<IForm>();
            var formTemplateCode = formToMatch.FormTemplate.Code;
            var formId = formToMatch.Id;
            filter = filter.And(i => i.Id != formId);
            filter = filter.And(i => i.FormTemplate.Code == formTemplateCode);
            builder.AddLinkedEntityAttributeFilter(filter);
            return builder;
        }

        /// <summary>
        /// Customizes the process picker: extends its search query and preselects the profile of
        /// the process being filled.
        /// </summary>
        private class ProcessPickerDelegate : IUnifiedSearchPickerDelegate<IProcess>
        {
            private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _filterBuilderFactory;
            private readonly IProcess _processToMatch;
            private readonly IForm _formToMatch;

            public ProcessPickerDelegate(Func<ISearchWithFieldFilterBuilder<IProcess>> filterBuilderFactory, IProcess processToMatch, IForm formToMatch)
            {
                _filterBuilderFactory = filterBuilderFactory;
                _processToMatch = processToMatch;
                _formToMatch = formToMatch;
            }

            /// <summary>
            /// Combines the incoming filter with one built from a new builder holding the form and
            /// template restrictions, so repeated calls do not pile filters onto a shared builder.
            /// </summary>
            public ISearchWithFieldFilter<IProcess> DecorateSearchFilter(
                ISearchWithFieldFilter<IProcess> filter)
            {
                var builder = _filterBuilderFactory();
                builder = FormAutoFillService.FilterOutCurrentForm(builder, _formToMatch);
                builder = FormAutoFillService.RestrictToTemplateCode(builder, _processToMatch);
                return new SearchWithFieldFilterComposite<IProcess>(filter, builder.Build());
            }

            /// <summary>
            /// Passes every filter view model through, but changes the one with Id "processProfile"
            /// in place when it is a GroupedEnumMultiValueFilterViewModel.
            /// </summary>
            public IEnumerable<FilterViewModel> DecorateUnifiedSearchFilterViewModels(
                IEnumerable<FilterViewModel> filterViewModels)
            {
                return filterViewModels
                    .Select(f =>
                    {
                        if (f.Id != "processProfile")
                        {
                            return f;
                        }
                        if (!(f is GroupedEnumMultiValueFilterViewModel typedFilterViewModel))
                        {
                            return f;
                        }
                        // Flattens the grouped values and takes the first whose Id equals the
                        // profile Id of the process to match, or null if none does.
                        var processProfile = typedFilterViewModel.EnumValues
                            .SelectMany(x => x)
                            .FirstOrDefault(x => x.Id == _processToMatch.ProcessProfile.Id);
                        // The Contains check avoids adding the profile twice when the filters are
                        // decorated more than once.
                        if (processProfile != null && !typedFilterViewModel.SelectedValues.Contains(processProfile))
                        {
                            typedFilterViewModel.SelectedValues.Add(processProfile);
                        }
                        // The filter is enabled even when no matching profile value was found.
                        typedFilterViewModel.IsEnabled = true;
                        return f;
                    })
                    .ToList();
            }
        }
    }
}
