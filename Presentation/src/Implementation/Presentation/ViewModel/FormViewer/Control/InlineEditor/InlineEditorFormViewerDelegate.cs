/*
 * Builds the inline editor view models for one form, publishes them as a single list per
 * subscription, and then keeps those same editors up to date. GetFieldViewModelAsync fetches the
 * form's field templates and turns each one into an editor. It picks an injected factory by
 * content type and passes every factory the list being filled.
 * ObserveFormViewerInlineFieldViewModels runs that build, then subscribes to the latest field
 * history and to the combined form-editable and form-status streams. Each emission from those
 * streams is applied to the editors on the main-thread scheduler. Two semaphores hold back the
 * emitted list until each of those subscriptions has run once, and one CompositeDisposable per
 * subscriber owns every subscription made for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;

// ReSharper disable once CheckNamespace
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.Control.InlineEditor
{
    /// <summary>
    /// Maps each field template of a form to an inline editor by content type and keeps those
    /// editors in step with field history and form status.
    /// </summary>
    public class InlineEditorFormViewerDelegate : IInlineEditorFormViewerDelegate
    {
        /// <summary>
        /// Used only by the build step: it logs a warning for each template whose content type
        /// matches no case, and an error when the build throws.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Supplies the main-thread scheduler on which every history and editability update reaches
        /// the editors. It also supplies the task-pool scheduler that the status stream is moved to
        /// before it is combined with the editable flag.
        /// </summary>
        private readonly ISchedulerProvider _schedulerProvider;
        /// <summary>
        /// Read in two places. The latest status history decides per-field editability, and the
        /// build step also asks it for the same form's status stream before fetching templates.
        /// </summary>
        private readonly IFormStatusService _formStatusService;
        /// <summary>
        /// Provides the template list, which decides which editors exist and in what order. It also
        /// provides the per-template latest history map that refills those editors after they are
        /// built.
        /// </summary>
        private readonly IFormFieldService _formFieldService;
        /// <summary>
        /// Like every factory field below, this one takes the form context, the template and the
        /// editor list being built; this one also takes the computation trigger. It is called only
        /// for checkbox templates with exactly one field box.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineCheckboxFieldViewModel> _formViewerInlineCheckboxFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineCreatedByTeamFieldViewModel> _formViewerInlineCreatedByTeamFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineCreatedByUserFieldViewModel> _formViewerInlineCreatedByUserFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineCreatedDateFieldViewModel> _formViewerInlineCreatedDateFieldViewModelFactory;
        /// <summary>
        /// A four-argument factory: the caller's computation trigger is passed straight through, so
        /// every trigger-taking editor built in one subscription shares the same observer instance.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineDecimalFieldViewModel> _formViewerInlineDecimalFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineDateFieldViewModel> _formViewerInlineDateFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineDateTimeFieldViewModel> _formViewerInlineDateTimeFieldViewModelFactory;
        /// <summary>
        /// A three-argument factory, so the drawing editor is built without the computation trigger
        /// and cannot signal recomputation through it.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineDrawingFieldViewModel> _formViewerInlineDrawingFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineExternalReferenceFieldViewModel> _formViewerInlineExternalReferenceFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineImageFieldViewModel> _formViewerInlineImageFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineIntegerFieldViewModel> _formViewerInlineIntegerFieldViewModelFactory;
        /// <summary>
        /// Receives every checkbox template whose field box count is not one. For example, a
        /// template with 2 boxes or 3 boxes lands here.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineLinkedCheckboxesFieldViewModel> _formViewerInlineLinkedCheckboxesFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineLinkFieldViewModel> _formViewerInlineLinkFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineListFieldViewModel> _formViewerInlineListFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineLocationFieldViewModel> _formViewerInlineLocationFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlinePassFailNaFieldViewModel> _formViewerInlinePassFailNaFieldViewModelFactory;
        /// <summary>
        /// Used for the ProcessClientId content type. Like the created-by factories, it gets no
        /// computation trigger.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineProcessIdFieldViewModel> _formViewerInlineProcessIdFieldViewModelFactory;
        /// <summary>
        /// The read-only factories from here down to the read-only time one take no computation
        /// trigger. Each is chosen by its own ReadOnly content type, never by a flag on an editable
        /// type.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyDateFieldViewModel> _formViewerInlineReadOnlyDateFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyDateTimeFieldViewModel> _formViewerInlineReadOnlyDateTimeFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyDecimalFieldViewModel> _formViewerInlineReadOnlyDecimalFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyImageFieldViewModel> _formViewerInlineReadOnlyImageFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyIntegerFieldViewModel> _formViewerInlineReadOnlyIntegerFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyTextFieldViewModel> _formViewerInlineReadOnlyTextFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyTimeFieldViewModel> _formViewerInlineReadOnlyTimeFieldViewModelFactory;
        /// <summary>
        /// Signature editors do receive the computation trigger, unlike the read-only editors
        /// declared just above.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineSignatureFieldViewModel> _formViewerInlineSignatureFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineTeamListFieldViewModel> _formViewerInlineTeamListFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineTextFieldViewModel> _formViewerInlineTextFieldViewModelFactory;
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineTimeFieldViewModel> _formViewerInlineTimeFieldViewModelFactory;
        /// <summary>
        /// Each factory field in this class is used by exactly one case of the switch in
        /// GetFieldViewModelAsync, and by nothing else.
        /// </summary>
        private readonly Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineUserListFieldViewModel> _formViewerInlineUserListFieldViewModelFactory;

        /// <summary>
        /// Every dependency is required; a null one fails the assertions before any field is
        /// stored.
        /// </summary>
        public InlineEditorFormViewerDelegate(ILogger logger, ISchedulerProvider schedulerProvider, IFormStatusService formStatusService, IFormFieldService formFieldService, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineCheckboxFieldViewModel> formViewerInlineCheckboxFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineCreatedByTeamFieldViewModel> formViewerInlineCreatedByTeamFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineCreatedByUserFieldViewModel> formViewerInlineCreatedByUserFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineCreatedDateFieldViewModel> formViewerInlineCreatedDateFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineDecimalFieldViewModel> formViewerInlineDecimalFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineDateFieldViewModel> formViewerInlineDateFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineDateTimeFieldViewModel> formViewerInlineDateTimeFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineDrawingFieldViewModel> formViewerInlineDrawingFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineExternalReferenceFieldViewModel> formViewerInlineExternalReferenceFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineImageFieldViewModel> formViewerInlineImageFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineIntegerFieldViewModel> formViewerInlineIntegerFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineLinkedCheckboxesFieldViewModel> formViewerInlineLinkedCheckboxesFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineLinkFieldViewModel> formViewerInlineLinkFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineListFieldViewModel> formViewerInlineListFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineLocationFieldViewModel> formViewerInlineLocationFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlinePassFailNaFieldViewModel> formViewerInlinePassFailNaFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineProcessIdFieldViewModel> formViewerInlineProcessIdFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyDateFieldViewModel> formViewerInlineReadOnlyDateFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyDateTimeFieldViewModel> formViewerInlineReadOnlyDateTimeFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyDecimalFieldViewModel> formViewerInlineReadOnlyDecimalFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyImageFieldViewModel> formViewerInlineReadOnlyImageFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyIntegerFieldViewModel> formViewerInlineReadOnlyIntegerFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyTextFieldViewModel> formViewerInlineReadOnlyTextFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, FormViewerInlineReadOnlyTimeFieldViewModel> formViewerInlineReadOnlyTimeFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineSignatureFieldViewModel> formViewerInlineSignatureFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineTeamListFieldViewModel> formViewerInlineTeamListFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineTextFieldViewModel> formViewerInlineTextFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineTimeFieldViewModel> formViewerInlineTimeFieldViewModelFactory, Func<IFormContext, IFormFieldTemplate, IReadOnlyCollection<BaseFormViewerInlineFieldViewModel>, IObserver<IComputationTrigger>, FormViewerInlineUserListFieldViewModel> formViewerInlineUserListFieldViewModelFactory)
        {
            // The asserts run one after another, so when several arguments are null the first one
            // checked here is the one whose name is passed to a failing assert. The order here
            // puts date before decimal, which differs slightly from the parameter list.
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            formStatusService.AssertNotNull(nameof(formStatusService));
            formFieldService.AssertNotNull(nameof(formFieldService));
            formViewerInlineCheckboxFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineCheckboxFieldViewModelFactory));
            formViewerInlineCreatedByTeamFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineCreatedByTeamFieldViewModelFactory));
            formViewerInlineCreatedByUserFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineCreatedByUserFieldViewModelFactory));
            formViewerInlineCreatedDateFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineCreatedDateFieldViewModelFactory));
            formViewerInlineDateFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineDateFieldViewModelFactory));
            formViewerInlineDateTimeFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineDateTimeFieldViewModelFactory));
            formViewerInlineDecimalFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineDecimalFieldViewModelFactory));
            formViewerInlineDrawingFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineDrawingFieldViewModelFactory));
            formViewerInlineExternalReferenceFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineExternalReferenceFieldViewModelFactory));
            formViewerInlineImageFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineImageFieldViewModelFactory));
            formViewerInlineIntegerFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineIntegerFieldViewModelFactory));
            formViewerInlineLinkedCheckboxesFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineLinkedCheckboxesFieldViewModelFactory));
            formViewerInlineLinkFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineLinkFieldViewModelFactory));
            formViewerInlineListFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineListFieldViewModelFactory));
            formViewerInlineLocationFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineLocationFieldViewModelFactory));
            formViewerInlinePassFailNaFieldViewModelFactory.AssertNotNull(nameof(formViewerInlinePassFailNaFieldViewModelFactory));
            formViewerInlineProcessIdFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineProcessIdFieldViewModelFactory));
            formViewerInlineReadOnlyDateFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyDateFieldViewModelFactory));
            formViewerInlineReadOnlyDateTimeFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyDateTimeFieldViewModelFactory));
            formViewerInlineReadOnlyDecimalFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyDecimalFieldViewModelFactory));
            formViewerInlineReadOnlyImageFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyImageFieldViewModelFactory));
            formViewerInlineReadOnlyIntegerFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyIntegerFieldViewModelFactory));
            formViewerInlineReadOnlyTextFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyTextFieldViewModelFactory));
            formViewerInlineReadOnlyTimeFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineReadOnlyTimeFieldViewModelFactory));
            formViewerInlineSignatureFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineSignatureFieldViewModelFactory));
            formViewerInlineTeamListFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineTeamListFieldViewModelFactory));
            formViewerInlineTextFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineTextFieldViewModelFactory));
            formViewerInlineTimeFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineTimeFieldViewModelFactory));
            formViewerInlineUserListFieldViewModelFactory.AssertNotNull(nameof(formViewerInlineUserListFieldViewModelFactory));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _formStatusService = formStatusService;
            _formFieldService = formFieldService;
            _formViewerInlineCheckboxFieldViewModelFactory = formViewerInlineCheckboxFieldViewModelFactory;
            _formViewerInlineCreatedByTeamFieldViewModelFactory = formViewerInlineCreatedByTeamFieldViewModelFactory;
            _formViewerInlineCreatedByUserFieldViewModelFactory = formViewerInlineCreatedByUserFieldViewModelFactory;
            _formViewerInlineCreatedDateFieldViewModelFactory = formViewerInlineCreatedDateFieldViewModelFactory;
            _formViewerInlineDecimalFieldViewModelFactory = formViewerInlineDecimalFieldViewModelFactory;
            _formViewerInlineDateFieldViewModelFactory = formViewerInlineDateFieldViewModelFactory;
            _formViewerInlineDateTimeFieldViewModelFactory = formViewerInlineDateTimeFieldViewModelFactory;
            _formViewerInlineDrawingFieldViewModelFactory = formViewerInlineDrawingFieldViewModelFactory;
            _formViewerInlineExternalReferenceFieldViewModelFactory = formViewerInlineExternalReferenceFieldViewModelFactory;
            _formViewerInlineImageFieldViewModelFactory = formViewerInlineImageFieldViewModelFactory;
            _formViewerInlineIntegerFieldViewModelFactory = formViewerInlineIntegerFieldViewModelFactory;
            _formViewerInlineLinkedCheckboxesFieldViewModelFactory = formViewerInlineLinkedCheckboxesFieldViewModelFactory;
            _formViewerInlineLinkFieldViewModelFactory = formViewerInlineLinkFieldViewModelFactory;
            _formViewerInlineListFieldViewModelFactory = formViewerInlineListFieldViewModelFactory;
            _formViewerInlineLocationFieldViewModelFactory = formViewerInlineLocationFieldViewModelFactory;
            _formViewerInlinePassFailNaFieldViewModelFactory = formViewerInlinePassFailNaFieldViewModelFactory;
            _formViewerInlineProcessIdFieldViewModelFactory = formViewerInlineProcessIdFieldViewModelFactory;
            _formViewerInlineReadOnlyDateFieldViewModelFactory = formViewerInlineReadOnlyDateFieldViewModelFactory;
            _formViewerInlineReadOnlyDateTimeFieldViewModelFactory = formViewerInlineReadOnlyDateTimeFieldViewModelFactory;
            _formViewerInlineReadOnlyDecimalFieldViewModelFactory = formViewerInlineReadOnlyDecimalFieldViewModelFactory;
            _formViewerInlineReadOnlyImageFieldViewModelFactory = formViewerInlineReadOnlyImageFieldViewModelFactory;
            _formViewerInlineReadOnlyIntegerFieldViewModelFactory = formViewerInlineReadOnlyIntegerFieldViewModelFactory;
            _formViewerInlineReadOnlyTextFieldViewModelFactory = formViewerInlineReadOnlyTextFieldViewModelFactory;
            _formViewerInlineReadOnlyTimeFieldViewModelFactory = formViewerInlineReadOnlyTimeFieldViewModelFactory;
            _formViewerInlineSignatureFieldViewModelFactory = formViewerInlineSignatureFieldViewModelFactory;
            _formViewerInlineTeamListFieldViewModelFactory = formViewerInlineTeamListFieldViewModelFactory;
            _formViewerInlineTextFieldViewModelFactory = formViewerInlineTextFieldViewModelFactory;
            _formViewerInlineTimeFieldViewModelFactory = formViewerInlineTimeFieldViewModelFactory;
            _formViewerInlineUserListFieldViewModelFactory = formViewerInlineUserListFieldViewModelFactory;
        }

        /// <summary>
        /// Returns a cold observable that emits one list per subscriber and never calls OnCompleted
        /// or OnError itself, so the sequence stays open until it is disposed. While it is open,
        /// the same editors keep receiving history and editability updates. computationTrigger is
        /// only handed to the factories that accept it; nothing in this class pushes values into
        /// it.
        /// </summary>
        public IObservable<IEnumerable<BaseFormViewerInlineFieldViewModel>> ObserveFormViewerInlineFieldViewModels(IFormContext formContext, IObservable<bool> isFormEditable, IObserver<IComputationTrigger> computationTrigger)
        {
            // Observable.Create runs this lambda once per subscriber. Two subscribers therefore
            // cause two template fetches, two separate sets of editors and two pairs of update
            // subscriptions.
            return Observable
                .Create<IEnumerable<BaseFormViewerInlineFieldViewModel>>(
                    obs =>
                    {
                        // Owns the build subscription now and the two update subscriptions that
                        // the async callback adds later. Under Rx rules, adding to a composite
                        // that is already disposed disposes the new item at once, so disposal
                        // before the build finishes also tears down subscriptions made afterwards.
                        // The build never faults, because GetFieldViewModelAsync catches inside
                        // its try, so ToObservable yields exactly one list and then completes.
                        var disposables = new CompositeDisposable();
                        // The field list is built once per subscription; the list is emitted only
                        // after the async build finishes, so subscribers never see a partially
                        // filled list.
                        GetFieldViewModelAsync(formContext, computationTrigger).ToObservable()
                            .Subscribe(
                                async fieldViewModels =>
                                {
                                // Every non-null editor is cast to
                                // IFieldHistoryFormViewerInlineFieldViewModel; Cast throws
                                // InvalidCastException for any editor type that does not implement
                                // it, so every editor the switch below can create must implement
                                // that interface.
                                var fieldHistoryFormViewerInlineFieldViewModel = fieldViewModels.Where(vm => vm != null)
                                        .Cast<IFieldHistoryFormViewerInlineFieldViewModel>()
                                        .ToList();

                                // Both semaphores start at zero, so each WaitAsync below completes
                                // only after the matching subscription has run its callback at
                                // least once. Release runs in finally, so a throwing UpdateFrom or
                                // SetIsEditable still lets the emission go ahead instead of
                                // stalling the list forever.
                                var fieldHistoryInitializedSemaphore = new SemaphoreSlim(0);
                                // Worked count: each semaphore starts at 0, the first Release
                                // raises it to 1, and the pending WaitAsync then finishes. Later
                                // callbacks release again and the counts keep rising (2, 3, …),
                                // but nothing waits on them after the first wait.
                                var fieldEditabilityInitializedSemaphore = new SemaphoreSlim(0);
                                // This tests the filtered list, not fieldViewModels, so no update
                                // subscription is made when no template produced a non-null
                                // editor. The list emitted further down is the unfiltered one. A
                                // factory that returns null therefore leaves a null entry in it,
                                // which subscribers must tolerate.
                                if (fieldHistoryFormViewerInlineFieldViewModel.Any())
                                {
                                    // The 250 ms argument is passed to the history source; each
                                    // emitted map is applied on the main thread because editors
                                    // are UI-bound. Templates missing from the map are left
                                    // unchanged rather than cleared.
                                    _formFieldService
                                        .ObserveFormFieldLatestHistoryAllTemplates(formContext.Form, TimeSpan.FromMilliseconds(250))
                                        .ObserveOn(_schedulerProvider.MainThreadScheduler)
                                        .Subscribe(fieldHistories =>
                                        {
                                            // The try covers the whole pass. An editor throwing in
                                            // UpdateFrom ends this pass, so editors after it are
                                            // skipped for this map, but the semaphore is still
                                            // released.
                                            try
                                            {
                                                // Iterates the same filtered list on every emission.
                                                // Editors are never added or removed once the build
                                                // has finished, so updates always target the
                                                // instances that were emitted.
                                                foreach (var fieldViewModel in fieldHistoryFormViewerInlineFieldViewModel)
                                                {
                                                    // Lookup is by template Id, so an editor only picks
                                                    // up history recorded for its own template.
                                                    if (fieldHistories.TryGetValue(fieldViewModel.FormFieldTemplate.Id, out var fieldHistory))
                                                    {
                                                        // Called on every emitted map, not only the first,
                                                        // for each editor whose template Id is a key. An
                                                        // editor missing from one map can still be refreshed
                                                        // by a later map that contains its Id.
                                                        fieldViewModel.UpdateFrom(fieldHistory);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                // Released on each history emission; only the first
                                                // release is ever awaited.
                                                fieldHistoryInitializedSemaphore.Release();
                                            }
                                        }).DisposeWith(disposables);

                                    // CombineLatest emits only after both isFormEditable and the
                                    // status history have produced a value, then re-evaluates
                                    // every editor on each change of either. The status stream is
                                    // moved to the task pool before combining and the result back
                                    // to the main thread for SetIsEditable.
                                    isFormEditable
                                        .CombineLatest(_formStatusService
                                            .ObserveLatestFormStatusHistory(formContext.Form)
                                            .ObserveOn(_schedulerProvider.TaskPoolScheduler))
                                        .ObserveOn(_schedulerProvider.MainThreadScheduler)
                                        .Subscribe(x =>
                                        {
                                            // As with history, the finally releases the semaphore
                                            // even when SetIsEditable throws or the early return
                                            // below is taken.
                                            try
                                            {
                                                // CombineLatest without a selector yields a tuple of
                                                // the latest editable flag and the latest status
                                                // history. It is deconstructed here in that order,
                                                // flag first.
                                                var (isEditable, formStatusHistory) = x;

                                                // A form that is not editable overrides every
                                                // per-field rule: all editors are locked regardless
                                                // of status.
                                                if (!isEditable)
                                                {
                                                    // Every editor gets false on each emission while the
                                                    // form is not editable. This includes status changes
                                                    // arriving meanwhile, which are then ignored until
                                                    // the flag turns true again.
                                                    foreach (var fieldViewModel in fieldHistoryFormViewerInlineFieldViewModel)
                                                    {
                                                        fieldViewModel.SetIsEditable(false);
                                                    }

                                                    // Returning from inside the try still runs the
                                                    // finally, so the editability semaphore is released
                                                    // on this path too and the first emission of a
                                                    // locked form is not held back.
                                                    return;
                                                }

                                                // Example: with isEditable true, a template whose
                                                // CanBeEdited returns false for the current status
                                                // history stays locked while the other editors
                                                // unlock. A later status or flag emission re-runs
                                                // this loop and can flip any editor either way.
                                                // Read-only editors also pass through here, since
                                                // the filtered list holds every non-null editor.
                                                foreach (var fieldViewModel in fieldHistoryFormViewerInlineFieldViewModel)
                                                {
                                                    // When the form is editable, each field's own
                                                    // template decides from the latest status history
                                                    // whether it may be edited.
                                                    fieldViewModel.SetIsEditable(fieldViewModel.FormFieldTemplate.CanBeEdited(formStatusHistory));
                                                }
                                            }
                                            finally
                                            {
                                                // Released on each combined emission; the first
                                                // release is the one the await waits for.
                                                fieldEditabilityInitializedSemaphore.Release();
                                            }

                                        }).DisposeWith(disposables);

                                    // The list is pushed to the observer only after the first
                                    // history update and the first editability pass have both been
                                    // applied, so the view never shows stale values or wrongly
                                    // editable editors. If either source never emits, this await
                                    // never completes and the list is never emitted.
                                    await Task.WhenAll(
                                        fieldHistoryInitializedSemaphore.WaitAsync(),
                                        fieldEditabilityInitializedSemaphore.WaitAsync()
                                    );
                                }

                                // When no non-null editor exists, both subscriptions are skipped
                                // and the list is emitted at once without waiting. Later history
                                // or status changes keep updating the same editor instances; only
                                // one list is ever emitted per subscription.
                                obs.OnNext(fieldViewModels);
                                })
                            .DisposeWith(disposables);

                        // Disposing the returned composite tears down the build subscription and
                        // both update subscriptions together.
                        return disposables;
                    });
        }

        /// <summary>
        /// Builds one editor per field template, in template order. Each factory receives the list
        /// being filled, so an editor sees the editors created before it. Any exception is logged
        /// and the editors built so far are returned, so a failure yields a partial or empty list
        /// rather than a faulted stream.
        /// </summary>
        private async Task<IEnumerable<BaseFormViewerInlineFieldViewModel>> GetFieldViewModelAsync(IFormContext formContext, IObserver<IComputationTrigger> computationTrigger)
        {
            // Created before the try so the catch path still has a list to return, and so this one
            // instance can be handed to every factory.
            var fieldViewModels = new List<BaseFormViewerInlineFieldViewModel>();
            // Everything that can throw in the build is inside this try. A failure therefore ends
            // in the catch below with a short or empty list, never a faulted task.
            try
            {
                // A null formContext throws here, and the catch logs it, so the result is an empty
                // list and ObserveFormViewerInlineFieldViewModels emits it immediately without any
                // update subscription.
                var form = formContext.Form;
                // The replayed status stream is connected here so a subscription starts; the
                // returned observable is not kept.
                _formStatusService
                    .ObserveLatestFormStatusHistory(form)
                    .Replay(1)
                    .AutoConnect();

                // Templates are requested for the form's template, not for the form itself. The
                // order they come back in becomes the editor order and the order of the emitted
                // list. If this call throws, no editor is built and the result is empty.
                var formFieldTemplates = await _formFieldService.GetFormFieldTemplatesAsync(form.FormTemplate);

                // A factory or template that throws stops the loop. For example, if the third of
                // five templates throws, the first two editors are kept and the last three
                // templates are never looked at.
                foreach (var formFieldTemplate in formFieldTemplates)
                {
                    // Each case matches one content type, with checkbox split into two cases by
                    // its guard, and calls one factory. Whatever the factory returns, even null,
                    // is added to the list. A null template throws here when ContentType is read,
                    // and the catch logs that.
                    switch (formFieldTemplate.ContentType)
                    {
                        // A checkbox template with exactly one field box becomes a single checkbox
                        // editor; any other box count, including zero, falls through to the
                        // linked-checkboxes editor below, so the order of these two cases matters.
                        case FormFieldTemplateContentType.Checkbox when formFieldTemplate.FieldBoxes.Count == 1:
                        {
                            // The list passed in does not yet contain the editor being built; it
                            // is appended only after the factory returns. Because it is the same
                            // List instance, an editor that keeps the reference will see later
                            // editors as they are added.
                            fieldViewModels.Add(_formViewerInlineCheckboxFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Checkbox:
                        {
                            // This unguarded case must stay after the guarded one. Placed first,
                            // it would make the guarded case unreachable, which the C# compiler
                            // rejects.
                            fieldViewModels.Add(_formViewerInlineLinkedCheckboxesFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        // Created-by, created-on, drawing, external reference, location, process
                        // id and read-only editors get no computation trigger; the others receive
                        // it and can signal recomputation.
                        case FormFieldTemplateContentType.CreatedByUser:
                        {
                            // Created-by editors are still put through the history and editability
                            // passes like every other non-null editor, even though they take no
                            // trigger.
                            fieldViewModels.Add(_formViewerInlineCreatedByUserFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.CreatedByTeam:
                        {
                            fieldViewModels.Add(_formViewerInlineCreatedByTeamFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.CreatedDate:
                        {
                            fieldViewModels.Add(_formViewerInlineCreatedDateFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.Date:
                        {
                            // Date, date-time and the other trigger-taking kinds all receive the
                            // one computationTrigger given to
                            // ObserveFormViewerInlineFieldViewModels, so recomputation signals
                            // from any of them go to the same observer.
                            fieldViewModels.Add(_formViewerInlineDateFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.DateTime:
                        {
                            fieldViewModels.Add(_formViewerInlineDateTimeFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Decimal:
                        {
                            fieldViewModels.Add(_formViewerInlineDecimalFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Drawing:
                        {
                            // Drawing templates get no trigger, so a change made in a drawing
                            // editor cannot start recomputation through this path.
                            fieldViewModels.Add(_formViewerInlineDrawingFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ExternalReference:
                        {
                            fieldViewModels.Add(_formViewerInlineExternalReferenceFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.Image:
                        {
                            // Image and ReadOnlyImage are distinct content types. The template
                            // alone decides whether the trigger-taking image editor or the
                            // read-only image editor is built.
                            fieldViewModels.Add(_formViewerInlineImageFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Integer:
                        {
                            fieldViewModels.Add(_formViewerInlineIntegerFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Link:
                        {
                            fieldViewModels.Add(_formViewerInlineLinkFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.List:
                        {
                            fieldViewModels.Add(_formViewerInlineListFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Location:
                        {
                            fieldViewModels.Add(_formViewerInlineLocationFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.PassFailNa:
                        {
                            fieldViewModels.Add(_formViewerInlinePassFailNaFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.ProcessClientId:
                        {
                            // The ProcessClientId content type maps to the process id factory; no
                            // other content type uses it.
                            fieldViewModels.Add(_formViewerInlineProcessIdFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyDate:
                        {
                            // The read-only cases from here on still receive SetIsEditable calls
                            // in the editability pass, because the filtered list holds every
                            // non-null editor regardless of kind.
                            fieldViewModels.Add(_formViewerInlineReadOnlyDateFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyDateTime:
                        {
                            fieldViewModels.Add(_formViewerInlineReadOnlyDateTimeFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyDecimal:
                        {
                            fieldViewModels.Add(_formViewerInlineReadOnlyDecimalFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyImage:
                        {
                            fieldViewModels.Add(_formViewerInlineReadOnlyImageFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyInteger:
                        {
                            fieldViewModels.Add(_formViewerInlineReadOnlyIntegerFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyText:
                        {
                            fieldViewModels.Add(_formViewerInlineReadOnlyTextFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.ReadOnlyTime:
                        {
                            fieldViewModels.Add(_formViewerInlineReadOnlyTimeFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels));
                        }
                        break;
                        case FormFieldTemplateContentType.Signature:
                        {
                            // Signature is built with the trigger, unlike the read-only kinds
                            // above, so a signature change can signal recomputation.
                            fieldViewModels.Add(_formViewerInlineSignatureFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Text:
                        {
                            fieldViewModels.Add(_formViewerInlineTextFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.TeamList:
                        {
                            fieldViewModels.Add(_formViewerInlineTeamListFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.Time:
                        {
                            fieldViewModels.Add(_formViewerInlineTimeFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        case FormFieldTemplateContentType.UserList:
                        {
                            // UserList, like TeamList, receives the trigger and the list built so
                            // far, which holds every editor for the templates before it.
                            fieldViewModels.Add(_formViewerInlineUserListFieldViewModelFactory(formContext, formFieldTemplate, fieldViewModels, computationTrigger));
                        }
                        break;
                        // Unknown content types add no editor and are only logged, so the list may
                        // hold fewer editors than there are templates.
                        default:
                        // Only the template Id is logged, not the content type value. A null
                        // template never reaches here, because reading ContentType at the switch
                        // has already thrown.
                        _logger.Warn($"Unknown content type for field template {formFieldTemplate?.Id}");
                        // After the warning the loop moves on to the next template, so one unknown
                        // type does not stop the build; it only leaves that template without an
                        // editor.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so no error reaches the observable. The
                // editors built so far are returned exactly as a finished build would be.
                _logger.Error(e);
            }

            // Returns the same List instance that every factory received, so the list a subscriber
            // gets and the collection the editors were handed are one object.
            return fieldViewModels;
        }
    }
}
