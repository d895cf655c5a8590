/*
 * Builds the auto-fill editor's field view models and relays control settings from the form
 * viewer. Each field of the current form gets a view model and a behaviour; the behaviour either
 * copies that field's value from another form or refuses with a warning.
 * ObserveFormAutoFillFieldViewModels loads the other form's templates and matches them to the
 * current ones with BuildFieldTemplateCompatibilityMap. It then rebuilds and publishes the whole
 * list each time the other form's latest histories change. Non-list fields are judged one at a
 * time, while list fields are grouped into trees that share one behaviour per root and are checked
 * against the root's preset. Behaviours reach their view models lazily, so their Init calls wait
 * until every view model of an emission exists.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;
    using global::Business.Contract.Extension.Model.Form;
    using global::Business.Contract.Helper.Field.Form;
    using global::Business.Contract.Model.Common.Field.History;
    using global::Business.Contract.Model.Common.Field.History.MetaData;
    using global::Business.Contract.Model.Form;
    using global::Business.Contract.Model.Form.Field;
    using global::Business.Contract.Model.Form.Field.MetaData;
    using global::Business.Contract.Model.Preset;
    using global::Business.Contract.Model.Resource;
    using global::Business.Contract.Service.Form;
    using global::Common.Collection;
    using global::Common.Contract;
    using global::Common.Contract.Logger;
    using global::Common.Extension;
    using global::Common.Extension.Collection;
    using global::Presentation.Contract.ErrorTracking;
    using global::Presentation.Resources.i18n;
    using global::Presentation.ViewModel.Common;
    using global::Presentation.ViewModel.FormViewer;
    using global::Presentation.ViewModel.FormViewer.AutoFill;
    using global::Presentation.ViewModel.FormViewer.AutoFill.Field;
    using global::Presentation.ViewModel.FormViewer.FormFieldValueSetter;
    using global::ApplicationService.Contract.Message;
    using global::Presentation.Contract.Factory.ToastMessage;
    using EntitySynchronizer.Contract.Entity;
    using global::Presentation.Extension.Entity.Common;

    /// <summary>
    /// Builds the auto-fill editor's field view models and decides per field whether its value can
    /// be copied from another form. It also relays the form viewer's control settings.
    /// </summary>
    public class FormAutoFillEditorViewModelDelegate : IFormAutoFillEditorViewModelDelegate
    {
        /// <summary>
        /// Used to time each emission's setup and to warn about content types that no switch case
        /// handles.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Receives every exception caught while building view models and is also handed to each
        /// behaviour that is constructed here.
        /// </summary>
        private readonly IErrorTracker _errorTracker;
        /// <summary>
        /// Supplies the copied-from form's field templates once per subscription and the stream of
        /// its latest field histories that drives each rebuild.
        /// </summary>
        private readonly IFormFieldService _formFieldService;
        /// <summary>
        /// Used only inside the Decimal and Integer value setters to parse a typed value out of a
        /// copied history; a failed parse clears the target instead of setting it.
        /// </summary>
        private readonly IFormFieldTemplateHelper _formFieldTemplateHelper;
        /// <summary>
        /// Passed only into not-copiable behaviours, together with the configuration factory below,
        /// so they can show their warning message.
        /// </summary>
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        /// <summary>
        /// Handed to every FieldValueSetter built here, together with the field wrapper and the
        /// full list of form fields.
        /// </summary>
        private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;
        /// <summary>
        /// Source of the form viewer's control settings, which GetControlSettings forwards into the
        /// shared subject.
        /// </summary>
        private readonly IFormViewerDelegate _formViewerDelegate;
        /// <summary>
        /// Takes the single box's attribute value as its string argument, not the field's history
        /// value.
        /// </summary>
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, string, FormAutoFillCheckboxFieldViewModel> _formAutoFillCheckboxFieldViewModelFactory;
        /// <summary>
        /// This factory and the other read-only factories that take a trailing string receive the
        /// field's latest raw value at construction. No deferred action later changes their value.
        /// </summary>
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillCreatedDateFieldViewModel> _formAutoFillCreatedDateFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillCreatedByTeamFieldViewModel> _formAutoFillCreatedByTeamFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillCreatedByTeamFieldViewModel> _formAutoFillCreatedByUserFieldViewModelFactory;
        /// <summary>
        /// Factories without a trailing value argument build view models whose value is set after
        /// construction, either by the copiable behaviour's Init or by a deferred display-only
        /// assignment.
        /// </summary>
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillDateFieldViewModel> _formAutoFillDateFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillDateTimeFieldViewModel> _formAutoFillDateTimeFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillDecimalFieldViewModel> _formAutoFillDecimalFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillDrawingFieldViewModel> _formAutoFillDrawingFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillExternalReferenceFieldViewModel> _formAutoFillExternalReferenceFieldViewModelFactory;
        /// <summary>
        /// The Func&lt;Task&lt;Stream&gt;&gt; argument is a loader the view model can call later,
        /// so no resource is read when the view model is built.
        /// </summary>
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, Func<Task<Stream>>, FileFormatType, FormAutoFillImageFieldViewModel> _formAutoFillImageFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillIntegerFieldViewModel> _formAutoFillIntegerFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillLocationFieldViewModel> _formAutoFillLocationFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillLinkFieldViewModel> _formAutoFillLinkFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillLinkedCheckboxesFieldViewModel> _formAutoFillLinkedCheckboxesFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillListFieldViewModel> _formAutoFillListFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillPassFailNaFieldViewModel> _formAutoFillPassFailNaFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillProcessClientIdFieldViewModel> _formAutoFillProcessClientIdFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyDateFieldViewModel> _formAutoFillReadOnlyDateFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyDateTimeFieldViewModel> _formAutoFillReadOnlyDateTimeFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyDecimalFieldViewModel> _formAutoFillReadOnlyDecimalFieldViewModelFactory;
        /// <summary>
        /// For read-only images the loader and file format come from the template's preset rather
        /// than from a field history.
        /// </summary>
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, Func<Task<Stream>>, FileFormatType, FormAutoFillReadOnlyImageFieldViewModel> _formAutoFillReadOnlyImageFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyIntegerFieldViewModel> _formAutoFillReadOnlyIntegerFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyTextFieldViewModel> _formAutoFillReadOnlyTextFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyTimeFieldViewModel> _formAutoFillReadOnlyTimeFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, Func<Task<Stream>>, FileFormatType, FormAutoFillSignatureFieldViewModel> _formAutoFillSignatureFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillTeamListFieldViewModel> _formAutoFillTeamListFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillTextFieldViewModel> _formAutoFillTextFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillTimeFieldViewModel> _formAutoFillTimeFieldViewModelFactory;
        private readonly Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillUserListFieldViewModel> _formAutoFillUserListFieldViewModelFactory;
        /// <summary>
        /// Shared by GetControlSettings and TryChangeControlMode, so a mode pushed by one is seen
        /// by subscribers of the other. It holds nullable settings so that it can start empty.
        /// </summary>
        private readonly ISubject<ControlSettings?> _formViewerControlSettingsSubject;

        
        /// <summary>
        /// Receives one factory per field view model kind. Each factory's signature fixes whether
        /// that kind accepts any behaviour or only a not-copiable one, and whether it gets an extra
        /// display value or an image loader.
        /// </summary>
        public FormAutoFillEditorViewModelDelegate(
            ILogger logger,
            IErrorTracker errorTracker,
            IFormFieldService formFieldService,
            IFormFieldTemplateHelper formFieldTemplateHelper,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormViewerDelegate formViewerDelegate,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, string, FormAutoFillCheckboxFieldViewModel> formAutoFillCheckboxFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillCreatedDateFieldViewModel> formAutoFillCreatedDateFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillCreatedByTeamFieldViewModel> formAutoFillCreatedByTeamFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillCreatedByTeamFieldViewModel> formAutoFillCreatedByUserFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillDateFieldViewModel> formAutoFillDateFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillDateTimeFieldViewModel> formAutoFillDateTimeFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillDecimalFieldViewModel> formAutoFillDecimalFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillDrawingFieldViewModel> formAutoFillDrawingFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillExternalReferenceFieldViewModel> formAutoFillExternalReferenceFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, Func<Task<Stream>>, FileFormatType, FormAutoFillImageFieldViewModel> formAutoFillImageFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillIntegerFieldViewModel> formAutoFillIntegerFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillLocationFieldViewModel> formAutoFillLocationFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillLinkFieldViewModel> formAutoFillLinkFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillLinkedCheckboxesFieldViewModel> formAutoFillLinkedCheckboxesFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillListFieldViewModel> formAutoFillListFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillPassFailNaFieldViewModel> formAutoFillPassFailNaFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillProcessClientIdFieldViewModel> formAutoFillProcessClientIdFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyDateFieldViewModel> formAutoFillReadOnlyDateFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyDateTimeFieldViewModel> formAutoFillReadOnlyDateTimeFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyDecimalFieldViewModel> formAutoFillReadOnlyDecimalFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, Func<Task<Stream>>, FileFormatType, FormAutoFillReadOnlyImageFieldViewModel> formAutoFillReadOnlyImageFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyIntegerFieldViewModel> formAutoFillReadOnlyIntegerFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyTextFieldViewModel> formAutoFillReadOnlyTextFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, string, FormAutoFillReadOnlyTimeFieldViewModel> formAutoFillReadOnlyTimeFieldViewModelFactory,
            Func<IFormFieldTemplate, INotCopiableFormFieldAutoFillBehavior, bool, Func<Task<Stream>>, FileFormatType, FormAutoFillSignatureFieldViewModel> formAutoFillSignatureFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillTeamListFieldViewModel> formAutoFillTeamListFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillTextFieldViewModel> formAutoFillTextFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillTimeFieldViewModel> formAutoFillTimeFieldViewModelFactory,
            Func<IFormFieldTemplate, IFormFieldAutoFillBehavior, bool, FormAutoFillUserListFieldViewModel> formAutoFillUserListFieldViewModelFactory)
        {
            // Runs before any field is assigned, so a missing dependency fails construction early.
            logger.AssertNotNull(nameof(logger));
            formFieldService.AssertNotNull(nameof(formFieldService));
            formFieldTemplateHelper.AssertNotNull(nameof(formFieldTemplateHelper));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));
            formViewerDelegate.AssertNotNull(nameof(formViewerDelegate));
            formAutoFillCheckboxFieldViewModelFactory.AssertNotNull(nameof(formAutoFillCheckboxFieldViewModelFactory));
            formAutoFillCreatedDateFieldViewModelFactory.AssertNotNull(nameof(formAutoFillCreatedDateFieldViewModelFactory));
            formAutoFillCreatedByTeamFieldViewModelFactory.AssertNotNull(nameof(formAutoFillCreatedByTeamFieldViewModelFactory));
            formAutoFillCreatedByUserFieldViewModelFactory.AssertNotNull(nameof(formAutoFillCreatedByUserFieldViewModelFactory));
            formAutoFillDateFieldViewModelFactory.AssertNotNull(nameof(formAutoFillDateFieldViewModelFactory));
            formAutoFillDateTimeFieldViewModelFactory.AssertNotNull(nameof(formAutoFillDateTimeFieldViewModelFactory));
            formAutoFillDecimalFieldViewModelFactory.AssertNotNull(nameof(formAutoFillDecimalFieldViewModelFactory));
            formAutoFillDrawingFieldViewModelFactory.AssertNotNull(nameof(formAutoFillDrawingFieldViewModelFactory));
            formAutoFillExternalReferenceFieldViewModelFactory.AssertNotNull(nameof(formAutoFillExternalReferenceFieldViewModelFactory));
            formAutoFillImageFieldViewModelFactory.AssertNotNull(nameof(formAutoFillImageFieldViewModelFactory));
            formAutoFillIntegerFieldViewModelFactory.AssertNotNull(nameof(formAutoFillIntegerFieldViewModelFactory));
            formAutoFillLinkFieldViewModelFactory.AssertNotNull(nameof(formAutoFillLinkFieldViewModelFactory));
            formAutoFillLinkedCheckboxesFieldViewModelFactory.AssertNotNull(nameof(formAutoFillLinkedCheckboxesFieldViewModelFactory));
            formAutoFillListFieldViewModelFactory.AssertNotNull(nameof(formAutoFillListFieldViewModelFactory));
            formAutoFillLocationFieldViewModelFactory.AssertNotNull(nameof(formAutoFillLocationFieldViewModelFactory));
            formAutoFillPassFailNaFieldViewModelFactory.AssertNotNull(nameof(formAutoFillPassFailNaFieldViewModelFactory));
            formAutoFillProcessClientIdFieldViewModelFactory.AssertNotNull(nameof(formAutoFillProcessClientIdFieldViewModelFactory));
            formAutoFillReadOnlyDateFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyDateFieldViewModelFactory));
            formAutoFillReadOnlyDateTimeFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyDateTimeFieldViewModelFactory));
            formAutoFillReadOnlyDecimalFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyDecimalFieldViewModelFactory));
            formAutoFillReadOnlyImageFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyImageFieldViewModelFactory));
            formAutoFillReadOnlyIntegerFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyIntegerFieldViewModelFactory));
            formAutoFillReadOnlyTextFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyTextFieldViewModelFactory));
            formAutoFillReadOnlyTimeFieldViewModelFactory.AssertNotNull(nameof(formAutoFillReadOnlyTimeFieldViewModelFactory));
            formAutoFillSignatureFieldViewModelFactory.AssertNotNull(nameof(formAutoFillSignatureFieldViewModelFactory));
            formAutoFillTeamListFieldViewModelFactory.AssertNotNull(nameof(formAutoFillTeamListFieldViewModelFactory));
            formAutoFillTextFieldViewModelFactory.AssertNotNull(nameof(formAutoFillTextFieldViewModelFactory));
            formAutoFillTimeFieldViewModelFactory.AssertNotNull(nameof(formAutoFillTimeFieldViewModelFactory));
            formAutoFillUserListFieldViewModelFactory.AssertNotNull(nameof(formAutoFillUserListFieldViewModelFactory));
            
            _logger = logger;
            _errorTracker = errorTracker;
            _formFieldService = formFieldService;
            _formFieldTemplateHelper = formFieldTemplateHelper;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _formFieldValueSetterResolver = formFieldValueSetterResolver;
            _formViewerDelegate = formViewerDelegate;
            _formAutoFillCheckboxFieldViewModelFactory = formAutoFillCheckboxFieldViewModelFactory;
            _formAutoFillCreatedDateFieldViewModelFactory = formAutoFillCreatedDateFieldViewModelFactory;
            _formAutoFillCreatedByTeamFieldViewModelFactory = formAutoFillCreatedByTeamFieldViewModelFactory;
            _formAutoFillCreatedByUserFieldViewModelFactory = formAutoFillCreatedByUserFieldViewModelFactory;
            _formAutoFillDateFieldViewModelFactory = formAutoFillDateFieldViewModelFactory;
            _formAutoFillDateTimeFieldViewModelFactory = formAutoFillDateTimeFieldViewModelFactory;
            _formAutoFillDecimalFieldViewModelFactory = formAutoFillDecimalFieldViewModelFactory;
            _formAutoFillDrawingFieldViewModelFactory = formAutoFillDrawingFieldViewModelFactory;
            _formAutoFillExternalReferenceFieldViewModelFactory = formAutoFillExternalReferenceFieldViewModelFactory;
            _formAutoFillImageFieldViewModelFactory = formAutoFillImageFieldViewModelFactory;
            _formAutoFillIntegerFieldViewModelFactory = formAutoFillIntegerFieldViewModelFactory;
            _formAutoFillLocationFieldViewModelFactory = formAutoFillLocationFieldViewModelFactory;
            _formAutoFillLinkFieldViewModelFactory = formAutoFillLinkFieldViewModelFactory;
            _formAutoFillLinkedCheckboxesFieldViewModelFactory = formAutoFillLinkedCheckboxesFieldViewModelFactory;
            _formAutoFillListFieldViewModelFactory = formAutoFillListFieldViewModelFactory;
            _formAutoFillPassFailNaFieldViewModelFactory = formAutoFillPassFailNaFieldViewModelFactory;
            _formAutoFillProcessClientIdFieldViewModelFactory = formAutoFillProcessClientIdFieldViewModelFactory;
            _formAutoFillReadOnlyDateFieldViewModelFactory = formAutoFillReadOnlyDateFieldViewModelFactory;
            _formAutoFillReadOnlyDateTimeFieldViewModelFactory = formAutoFillReadOnlyDateTimeFieldViewModelFactory;
            _formAutoFillReadOnlyDecimalFieldViewModelFactory = formAutoFillReadOnlyDecimalFieldViewModelFactory;
            _formAutoFillReadOnlyImageFieldViewModelFactory = formAutoFillReadOnlyImageFieldViewModelFactory;
            _formAutoFillReadOnlyIntegerFieldViewModelFactory = formAutoFillReadOnlyIntegerFieldViewModelFactory;
            _formAutoFillReadOnlyTextFieldViewModelFactory = formAutoFillReadOnlyTextFieldViewModelFactory;
            _formAutoFillReadOnlyTimeFieldViewModelFactory = formAutoFillReadOnlyTimeFieldViewModelFactory;
            _formAutoFillSignatureFieldViewModelFactory = formAutoFillSignatureFieldViewModelFactory;
            _formAutoFillTeamListFieldViewModelFactory = formAutoFillTeamListFieldViewModelFactory;
            _formAutoFillTextFieldViewModelFactory = formAutoFillTextFieldViewModelFactory;
            _formAutoFillTimeFieldViewModelFactory = formAutoFillTimeFieldViewModelFactory;
            _formAutoFillUserListFieldViewModelFactory = formAutoFillUserListFieldViewModelFactory;
            // Starts as null, so GetControlSettings emits nothing until real settings arrive.
            // BehaviorSubject replays the latest value to late subscribers.
            _formViewerControlSettingsSubject = new BehaviorSubject<ControlSettings?>(default);
        }

        /// <summary>
        /// Returns settings without an initial null, so the first value a subscriber sees is either
        /// the latest relayed settings or a mode set through TryChangeControlMode, whichever the
        /// subject holds.
        /// </summary>
        public IObservable<ControlSettings> GetControlSettings(IForm form)
        {
            // Settings from the form viewer and modes set through TryChangeControlMode go into the
            // same subject, and whichever arrived last is replayed. Every call adds another
            // subscription to the delegate's stream.
            _formViewerDelegate
                .GetControlSettings(form)
                .Select(s => new ControlSettings?(s))
                .Subscribe(_formViewerControlSettingsSubject);

            // Hides the initial null and unwraps the nullable.
            return _formViewerControlSettingsSubject
                .Where(x => x.HasValue)
                .Select(x => x.Value);
        }

        /// <summary>
        /// Builds new ControlSettings from the mode alone and pushes them through the subject, so
        /// every current subscriber of GetControlSettings receives them at once.
        /// </summary>
        public bool TryChangeControlMode(IForm form, FormViewerControlMode formViewerControlMode)
        {
            // The mode change stays in this subject and is not passed to the form viewer delegate.
            // The method always reports success.
            _formViewerControlSettingsSubject.OnNext(new ControlSettings(formViewerControlMode));
            return true;
        }



        /// <summary>
        /// Emits the editor's field view models, rebuilt on every history update of formToCopyFrom.
        /// Each field gets a copiable behaviour or a not-copiable one that carries the warning
        /// message. Both arguments must be non-null.
        /// </summary>
        public IObservable<IEnumerable<BaseFormAutoFillFieldViewModel>> ObserveFormAutoFillFieldViewModels(IEnumerable<FormFieldWrapper> formFields, IForm formToCopyFrom)
        {
            // The checks run when the method is called, before any subscription, so a null
            // argument fails the caller directly rather than surfacing through the observable.
            formFields.AssertNotNull(nameof(formFields));
            formToCopyFrom.AssertNotNull(nameof(formToCopyFrom));

            // The observable is cold. Every subscription runs its own Task.Run, loads the
            // copied-from templates again and opens its own history subscription, and each rebuild
            // therefore makes new view models.
            return Observable.Create<IEnumerable<BaseFormAutoFillFieldViewModel>>(obs =>
            {
                // Owns the history subscription opened inside the task; disposing what the
                // subscriber receives ends the rebuilds for that subscription.
                var disposables = new CompositeDisposable();

                // Task.Run lets Observable.Create return the disposables at once, before the
                // history subscription exists. If the subscriber disposes first,
                // CompositeDisposable disposes the late subscription as soon as it is added.
                Task.Run(async () =>
                {
                    // Assigned again on every emission, so a list already published through OnNext
                    // is never changed by a later rebuild.
                    var autoFillFieldViewModels = new List<BaseFormAutoFillFieldViewModel>();

                    // Covers only the one-time loading and matching. Exceptions thrown inside the
                    // history callback are handled by the inner try instead.
                    try
                    {
                        // Keeps the current form's templates in form order, duplicates included;
                        // BuildFieldTemplateCompatibilityMap keeps only the first template per
                        // version reference.
                        var currentFormFieldTemplates = formFields.Select(f => f.FormFieldTemplate).ToList();
                        // Loads the templates of the copied-from form's template, which may differ
                        // from the current form's. Only version references present in both are
                        // candidates for copying.
                        var formToCopyFromFieldTemplates = await _formFieldService.GetFormFieldTemplatesAsync(formToCopyFrom.FormTemplate);
                        // The map holds only version references whose templates match in content
                        // type, data type and metadata. The out value gives the current form's
                        // list tree nodes, which are reused on every emission.
                        var compatibleFormFieldTemplatesByVersionReference = BuildFieldTemplateCompatibilityMap(
                            currentFormFieldTemplates,
                            formToCopyFromFieldTemplates,
                            out var currentFormListFieldTemplatesByParentId
                        );

                        // Each emission of the copied-from form's latest histories reruns the
                        // whole setup below and publishes with OnNext. The 250 ms span is handed
                        // to the service.
                        _formFieldService.ObserveFormFieldLatestHistoryAllTemplates(formToCopyFrom, TimeSpan.FromMilliseconds(250))
                            .Subscribe(
                                historiesToCopyFrom =>
                                {
                                    // A fresh list per emission. A view model built by an earlier
                                    // emission is not reused, and neither is its behaviour.
                                    autoFillFieldViewModels = new List<BaseFormAutoFillFieldViewModel>();
                                    // The timing scope ends when the using block closes, so it
                                    // covers building and initialising the view models but not the
                                    // OnNext that publishes them.
                                    using (_logger.Time("Settup Autofill fields"))
                                    {
                                        // Any failure while building this emission is tracked, and
                                        // the partly filled list is still published after the
                                        // using block.
                                        try
                                        {
                                            // Materialised once per emission for the list section,
                                            // which filters it twice to build its wrapper lookups.
                                            var currentFormFieldsList = formFields.ToList();
                                            // Null histories are dropped before indexing. A
                                            // duplicate version reference makes ToDictionary throw
                                            // ArgumentException; the catch below reports it and
                                            // the emission still publishes.
                                            var historiesToCopyFromByFieldVersionReference = historiesToCopyFrom
                                                .Values.ToList()
                                                .Where(x => x != null)
                                                .ToDictionary(h => h.FormFieldTemplate.VersionReference);

                                            // Init calls and plain value assignments are collected
                                            // here and run only after every view model below
                                            // exists. Each behaviour reaches its view model
                                            // through a Lazy that reads a variable assigned after
                                            // the behaviour is built. List behaviours look their
                                            // view model up in a dictionary that is filled at the
                                            // very end. Running any action earlier would therefore
                                            // see null or throw KeyNotFoundException.
                                            var allActions = new List<Action>();

                                            // List fields are skipped here and built afterwards as
                                            // whole trees.
                                            foreach (var f in formFields.Where(f => f.FormFieldTemplate.ContentType != FormFieldTemplateContentType.List))
                                            {
                                                #pragma warning disable CS8600, CS8603
                                                // Leaves formFieldHistoryToCopyFrom null when the
                                                // copied-from form has no history for this version
                                                // reference.
                                                historiesToCopyFromByFieldVersionReference.TryGetValue(
                                                    f.FormFieldTemplate.VersionReference,
                                                    out IFormFieldHistory formFieldHistoryToCopyFrom
                                                );
                                                #pragma warning restore CS8600, CS8603

                                                // Stays null when none of the checks below apply. A
                                                // content type that supports copying then builds a
                                                // copiable behaviour.
                                                IFormFieldAutoFillBehavior formFieldAutoFillBehavior = null;
                                                // Blocks this emission until IsEditable yields a
                                                // value. If it completes without one, FirstAsync
                                                // throws InvalidOperationException, which is caught
                                                // for the whole emission.
                                                var isEditable = f.IsEditable.FirstAsync().GetAwaiter().GetResult();
                                                // The reasons are checked in priority order: not
                                                // editable, then no compatible template, then no
                                                // value. A null behaviour after this chain means the
                                                // field can be copied.
                                                if (!isEditable)
                                                {
                                                    // Being uneditable wins over every other reason; for
                                                    // example, a matched Text field with a copied value
                                                    // still gets this warning when it cannot be edited.
                                                    formFieldAutoFillBehavior = GetUneditableFieldNotCopiableFormFieldAutoFillBehavior();
                                                }
                                                else if (!compatibleFormFieldTemplatesByVersionReference.ContainsKey(f.FormFieldTemplate.VersionReference))
                                                {
                                                    // Reached when the version reference is absent from
                                                    // the copied-from form or when its template there
                                                    // differs in content type, data type or compared
                                                    // metadata.
                                                    formFieldAutoFillBehavior = GetNoMatchingFieldNotCopiableFormFieldAutoFillBehavior();
                                                }
                                                else if (string.IsNullOrEmpty(formFieldHistoryToCopyFrom?.RawValue)
                                                    && f.FormFieldTemplate.ContentType != FormFieldTemplateContentType.Checkbox
                                                    && f.FormFieldTemplate.ContentType != FormFieldTemplateContentType.PassFailNa
                                                )
                                                {
                                                    // Checkbox and PassFailNa fields are exempt because
                                                    // their selectors turn an empty copied value into a
                                                    // real state: unchecked for a checkbox and
                                                    // PassFailNa.None through ConvertToPassFailNa.
                                                    formFieldAutoFillBehavior = GetNoFieldValueNotCopiableFormFieldAutoFillBehavior();
                                                }

                                                // Types without copy support ignore the behaviour
                                                // chosen above. They always get a fixed not-copiable
                                                // behaviour, even when the field is editable and
                                                // matched.
                                                switch (f.FormFieldTemplate.ContentType)
                                                {
                                                    // A box count of exactly one selects the
                                                    // single-checkbox view model, and any other count,
                                                    // zero included, selects the linked-checkbox view
                                                    // model.
                                                    case FormFieldTemplateContentType.Checkbox:
                                                        // Exactly one box makes a single checkbox. Zero or
                                                        // several boxes make linked checkboxes, and zero
                                                        // boxes give an empty item list.
                                                        if (f.FormFieldTemplate.FieldBoxes.Count == 1)
                                                        {
                                                            // Declared before the behaviour so the behaviour's
                                                            // Lazy can capture it; it stays null until the
                                                            // factory call after the if/else.
                                                            FormAutoFillCheckboxFieldViewModel fieldViewModel = null;
                                                            // Only the copy path builds a behaviour of its own;
                                                            // otherwise the not-copiable behaviour chosen above
                                                            // is passed on unchanged to the factory.
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                #pragma warning disable CS8603, CS8600, CS8602
                                                                // The Lazy closes over the fieldViewModel variable,
                                                                // not its current null value, so it yields the view
                                                                // model assigned after this statement. Each loop
                                                                // pass declares its own variable, so two fields
                                                                // never share one.
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, bool>(
                                                                    _errorTracker,
                                                                    !string.IsNullOrEmpty(f.LatestFormFieldHistory?.RawValue),
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => !string.IsNullOrEmpty(h?.RawValue),
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<bool>>(() => fieldViewModel),
                                                                    new FieldValueSetter<string>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h?.MetaData is ICheckboxFormFieldHistoryMetaData) ? ValueWrapper.Set(h.RawValue) : ValueWrapper.Clear<string>())
                                                                );
                                                                #pragma warning restore CS8603, CS8600, CS8602

                                                                // Init is deferred to the end of the emission
                                                                // because it may read the view model through the
                                                                // Lazy. Every deferred Init here passes false.
                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                // Replaces the null so the factory below receives
                                                                // the copiable behaviour rather than a missing one.
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                // The not-copiable path has no Init, so this
                                                                // deferred action writes the current checked state
                                                                // straight into the view model once it exists.
                                                                allActions.Add(() =>
                                                                {
                                                                    // Display only: the view model shows the current
                                                                    // value and nothing is copied.
                                                                    fieldViewModel.Value = !string.IsNullOrEmpty(f.LatestFormFieldHistory?.RawValue);
                                                                });
                                                            }

                                                            // The Count check above guarantees a box exists. Its
                                                            // attribute value is passed as the factory's string
                                                            // argument.
                                                            fieldViewModel = _formAutoFillCheckboxFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                formFieldAutoFillBehavior,
                                                                isEditable,
                                                                f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Attributes.Value.Value
                                                            );
                                                            // Non-list view models enter the list in form order;
                                                            // fields that hit the default case are simply
                                                            // absent.
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        else
                                                        {
                                                            // Captured by the Lazy below in the same way as in
                                                            // the single-checkbox branch, and assigned only
                                                            // after the behaviour exists.
                                                            FormAutoFillLinkedCheckboxesFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                // The current value and the copied value are both
                                                                // turned into a per-box list by GetCheckboxItems.
                                                                // With boxes "A" and "B" and a copied raw value "A",
                                                                // the copied item list is [true, false].
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, IEnumerable<FormAutoFillLinkedCheckboxesFieldViewModel.CheckboxViewModel>>(
                                                                    _errorTracker,
                                                                    GetCheckboxItems(f.FormFieldTemplate.FieldBoxes, f.LatestFormFieldHistory?.RawValue),
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => GetCheckboxItems(f.FormFieldTemplate.FieldBoxes, h?.RawValue),
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<IEnumerable<FormAutoFillLinkedCheckboxesFieldViewModel.CheckboxViewModel>>>(() => fieldViewModel),
                                                                    new FieldValueSetter<string>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h?.MetaData is ICheckboxFormFieldHistoryMetaData) ? ValueWrapper.Set(h.RawValue) : ValueWrapper.Clear<string>())
                                                                );

                                                                // Deferred like every other Init so that the Lazy
                                                                // resolves to the linked-checkbox view model made
                                                                // below.
                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                // Display only: fills the boxes from the current raw
                                                                // value when copying is refused.
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = GetCheckboxItems(f.FormFieldTemplate.FieldBoxes, f.LatestFormFieldHistory?.RawValue);
                                                                });
                                                            }

                                                            // Unlike the single checkbox factory, this one takes
                                                            // no box attribute, since each item already carries
                                                            // its own box.
                                                            fieldViewModel = _formAutoFillLinkedCheckboxesFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Created-by fields always get the read-only
                                                    // warning, whatever the checks above decided. The
                                                    // chosen behaviour is ignored and no deferred action
                                                    // is added.
                                                    case FormFieldTemplateContentType.CreatedByTeam:
                                                        {
                                                            var fieldViewModel = _formAutoFillCreatedByTeamFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Same handling as CreatedByTeam: the read-only
                                                    // warning plus the latest raw value given directly
                                                    // to the factory.
                                                    case FormFieldTemplateContentType.CreatedByUser:
                                                        {
                                                            var fieldViewModel = _formAutoFillCreatedByUserFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Read-only like the created-by cases: the value
                                                    // shown is the current raw value passed at
                                                    // construction.
                                                    case FormFieldTemplateContentType.CreatedDate:
                                                        {
                                                            var fieldViewModel = _formAutoFillCreatedDateFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The view model shows the raw string, while the
                                                    // setter writes a DateTime taken from the copied
                                                    // history's date metadata. Metadata without a date
                                                    // clears the target field.
                                                    case FormFieldTemplateContentType.Date:
                                                        {
                                                            // Captured by the Lazy inside the behaviour and
                                                            // assigned by the factory call at the end of this
                                                            // case.
                                                            FormAutoFillDateFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<DateTime>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is IDateFormFieldHistoryMetaData dfhm && dfhm.Date.HasValue)
                                                                            ? ValueWrapper.Set(dfhm.Date.Value)
                                                                            : ValueWrapper.Clear<DateTime>())
                                                                );

                                                                // Runs only after all view models of this emission
                                                                // are built, because the Lazy would yield null
                                                                // before that.
                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                // Display-only path for a refused copy: shows the
                                                                // current raw value.
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            // Gets the copiable behaviour or the refusal chosen
                                                            // earlier, whichever formFieldAutoFillBehavior now
                                                            // holds.
                                                            fieldViewModel = _formAutoFillDateFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Same pattern as Date, except that the setter
                                                    // writes the DateTime metadata value and clears the
                                                    // target when it is absent.
                                                    case FormFieldTemplateContentType.DateTime:
                                                        {
                                                            FormAutoFillDateTimeFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<DateTime>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is IDateTimeFormFieldHistoryMetaData dfhm && dfhm.DateTime.HasValue)
                                                                            ? ValueWrapper.Set(dfhm.DateTime.Value)
                                                                            : ValueWrapper.Clear<DateTime>())
                                                                );

                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillDateTimeFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The displayed value is the raw string. The setter
                                                    // parses a decimal through the template helper and
                                                    // clears the target when parsing fails.
                                                    case FormFieldTemplateContentType.Decimal:
                                                        {
                                                            FormAutoFillDecimalFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<decimal>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => !_formFieldTemplateHelper.TryExtractFieldHistoryValue(f.FormFieldTemplate, h, out decimal value)
                                                                            ? ValueWrapper.Clear<decimal>()
                                                                            : ValueWrapper.Set(value))
                                                                );

                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            // Receives either the copiable behaviour built above
                                                            // or the refusal chosen by the checks before the
                                                            // switch.
                                                            fieldViewModel = _formAutoFillDecimalFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Drawings are never copied; the read-only warning
                                                    // replaces any behaviour chosen above.
                                                    case FormFieldTemplateContentType.Drawing:
                                                        {
                                                            var fieldViewModel = _formAutoFillDrawingFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // External references are also never copied and show
                                                    // their latest raw value.
                                                    case FormFieldTemplateContentType.ExternalReference:
                                                        {
                                                            var fieldViewModel = _formAutoFillExternalReferenceFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Images get the cannot-fill-type warning instead of
                                                    // the read-only one. The loader returns null when
                                                    // the latest history is not an image history or has
                                                    // no value, and the file format then falls back to
                                                    // the enum default.
                                                    case FormFieldTemplateContentType.Image:
                                                        {
                                                            var fieldViewModel = _formAutoFillImageFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetIncompatibleFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                () => (f.LatestFormFieldHistory as IImageFormFieldHistory)?.Value?.LoadResourceAsync(),
                                                                (f.LatestFormFieldHistory as IImageFormFieldHistory)?.Value?.FileFormatType ?? default
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Same as Decimal but parsing an int; the template
                                                    // helper decides what counts as a valid value.
                                                    case FormFieldTemplateContentType.Integer:
                                                        {
                                                            FormAutoFillIntegerFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<int>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => !_formFieldTemplateHelper.TryExtractFieldHistoryValue(f.FormFieldTemplate, h, out int value)
                                                                            ? ValueWrapper.Clear<int>()
                                                                            : ValueWrapper.Set(value))
                                                                );

                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillIntegerFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Links are never copied and use the
                                                    // cannot-fill-type warning, like Image and
                                                    // Signature.
                                                    case FormFieldTemplateContentType.Link:
                                                        {
                                                            var fieldViewModel = _formAutoFillLinkFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetIncompatibleFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Locations get the read-only warning and display
                                                    // their latest raw value.
                                                    case FormFieldTemplateContentType.Location:
                                                        {
                                                            var fieldViewModel = _formAutoFillLocationFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The behaviour's value type is PassFailNa; both the
                                                    // current value and the copied value go through
                                                    // ConvertToPassFailNa, so a missing history on
                                                    // either side becomes None.
                                                    case FormFieldTemplateContentType.PassFailNa:
                                                        {
                                                            FormAutoFillPassFailNaFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                // The setter copies the raw string only when the
                                                                // copied history has PassFailNa metadata and a
                                                                // non-empty raw value; otherwise it clears the
                                                                // target.
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, PassFailNa>(
                                                                    _errorTracker,
                                                                    ConvertToPassFailNa(f.LatestFormFieldHistory),
                                                                    formFieldHistoryToCopyFrom,
                                                                    ConvertToPassFailNa,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<PassFailNa>>(() => fieldViewModel),
                                                                    new FieldValueSetter<string>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is IPassFailNaFormFieldHistoryMetaData && !string.IsNullOrEmpty(h.RawValue))
                                                                            ? ValueWrapper.Set(h.RawValue)
                                                                            : ValueWrapper.Clear<string>())
                                                                );

                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    // Display only: shows the current state converted to
                                                                    // the presentation enum.
                                                                    fieldViewModel.Value = ConvertToPassFailNa(f.LatestFormFieldHistory);
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillPassFailNaFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // ProcessClientId is read-only here and shows its
                                                    // latest raw value.
                                                    case FormFieldTemplateContentType.ProcessClientId:
                                                        {
                                                            var fieldViewModel = _formAutoFillProcessClientIdFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // All read-only content types share one pattern: the
                                                    // read-only warning and the latest raw value passed
                                                    // at construction, with no deferred action.
                                                    case FormFieldTemplateContentType.ReadOnlyDate:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyDateFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    case FormFieldTemplateContentType.ReadOnlyDateTime:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyDateTimeFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    case FormFieldTemplateContentType.ReadOnlyDecimal:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyDecimalFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The image loader and file format come from the
                                                    // template's read-only image preset. A template
                                                    // without that metadata or preset yields a null
                                                    // loader result and the default format.
                                                    case FormFieldTemplateContentType.ReadOnlyImage:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyImageFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                () => (f.FormFieldTemplate.MetaData as IReadOnlyImageFieldTemplateMetaData)?.Preset?.Value?.LoadResourceAsync(),
                                                                (f.FormFieldTemplate.MetaData as IReadOnlyImageFieldTemplateMetaData)?.Preset?.Value?.FileFormatType ?? default
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    case FormFieldTemplateContentType.ReadOnlyInteger:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyIntegerFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    case FormFieldTemplateContentType.ReadOnlyText:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyTextFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    case FormFieldTemplateContentType.ReadOnlyTime:
                                                        {
                                                            var fieldViewModel = _formAutoFillReadOnlyTimeFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                f.LatestFormFieldHistory?.RawValue
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Handled like Image: the cannot-fill-type warning
                                                    // and a lazy loader over the latest image history.
                                                    case FormFieldTemplateContentType.Signature:
                                                        {
                                                            var fieldViewModel = _formAutoFillSignatureFieldViewModelFactory(
                                                                f.FormFieldTemplate,
                                                                GetIncompatibleFieldNotCopiableFormFieldAutoFillBehavior(),
                                                                isEditable,
                                                                () => (f.LatestFormFieldHistory as IImageFormFieldHistory)?.Value?.LoadResourceAsync(),
                                                                (f.LatestFormFieldHistory as IImageFormFieldHistory)?.Value?.FileFormatType ?? default
                                                            );
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The view model shows the raw string, but the
                                                    // setter writes the TeamId from the copied team-list
                                                    // metadata and clears the target when TeamId is null
                                                    // or empty.
                                                    case FormFieldTemplateContentType.TeamList:
                                                        {
                                                            FormAutoFillTeamListFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<string>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is ITeamListFormFieldHistoryMetaData teamListMeta && !string.IsNullOrEmpty(teamListMeta.TeamId))
                                                                            ? ValueWrapper.Set(teamListMeta.TeamId)
                                                                            : ValueWrapper.Clear<string>())
                                                                );
                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillTeamListFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The setter copies the raw string only when the
                                                    // history has text metadata and a non-empty value,
                                                    // so an empty copied text clears the target.
                                                    case FormFieldTemplateContentType.Text:
                                                        {
                                                            FormAutoFillTextFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<string>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is ITextFormFieldHistoryMetaData && !string.IsNullOrEmpty(h.RawValue))
                                                                            ? ValueWrapper.Set(h.RawValue)
                                                                            : ValueWrapper.Clear<string>())
                                                                );

                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillTextFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The view model shows the raw string, but the
                                                    // setter writes the Time metadata value as a
                                                    // DateTime and clears the target when it is absent.
                                                    case FormFieldTemplateContentType.Time:
                                                        {
                                                            FormAutoFillTimeFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<DateTime>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is ITimeFormFieldHistoryMetaData timeMeta && timeMeta.Time.HasValue)
                                                                            ? ValueWrapper.Set(timeMeta.Time.Value)
                                                                            : ValueWrapper.Clear<DateTime>())
                                                                );
                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillTimeFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // Same as TeamList, but the setter writes the UserId
                                                    // taken from user-list metadata.
                                                    case FormFieldTemplateContentType.UserList:
                                                        {
                                                            FormAutoFillUserListFieldViewModel fieldViewModel = null;
                                                            if (formFieldAutoFillBehavior is null)
                                                            {
                                                                var formFieldAutofillBehavior = new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                    _errorTracker,
                                                                    f.LatestFormFieldHistory?.RawValue,
                                                                    formFieldHistoryToCopyFrom,
                                                                    h => h?.RawValue,
                                                                    new Lazy<BaseFormAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                                    new FieldValueSetter<string>(
                                                                        f,
                                                                        formFields,
                                                                        _formFieldValueSetterResolver,
                                                                        h => (h.MetaData is IUserListFormFieldHistoryMetaData userListMeta && !string.IsNullOrEmpty(userListMeta.UserId))
                                                                            ? ValueWrapper.Set(userListMeta.UserId)
                                                                            : ValueWrapper.Clear<string>())
                                                                );

                                                                allActions.Add(() => formFieldAutofillBehavior.Init(false));
                                                                formFieldAutoFillBehavior = formFieldAutofillBehavior;
                                                            }
                                                            else
                                                            {
                                                                allActions.Add(() =>
                                                                {
                                                                    fieldViewModel.Value = f.LatestFormFieldHistory?.RawValue;
                                                                });
                                                            }

                                                            fieldViewModel = _formAutoFillUserListFieldViewModelFactory(f.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                            autoFillFieldViewModels.Add(fieldViewModel);
                                                        }
                                                        break;

                                                    // The Where filter on the loop already drops List
                                                    // fields, so this case is not reached from the loop.
                                                    case FormFieldTemplateContentType.List:
                                                        break; // Ignore as implements state based on its decendants

                                                    // Any content type without a case, null template
                                                    // type names included in the message, produces only
                                                    // a warning.
                                                    default:
                                                        // No view model is added, so the field is missing
                                                        // from the editor.
                                                        _logger.Warn($"Unknown IFormFieldTemplate: {f.FormFieldTemplate?.GetType().Name}");
                                                        break;
                                                }
                                            }

                                            // These are tree nodes keyed by template Id, as built
                                            // in BuildFieldTemplateCompatibilityMap. The whole
                                            // list section is skipped when the current form has no
                                            // list fields.
                                            var currentFormListFieldTemplatesByTemplateId = currentFormListFieldTemplatesByParentId.Values.ToList();
                                            // The out map from BuildFieldTemplateCompatibilityMap
                                            // holds every node of every current list tree, so it
                                            // is empty exactly when the current form has no list
                                            // fields in a built tree.
                                            if (currentFormListFieldTemplatesByTemplateId.Any())
                                            {
                                                // Filled by the loop further below and read by each
                                                // list behaviour's Lazy. It must be complete before
                                                // allActions runs.
                                                var formAutoFillListFieldViewModelByFormFieldTemplateId = new Dictionary<string, FormAutoFillListFieldViewModel>();
                                                // Each root identifies one list tree, and each tree
                                                // gets one behaviour.
                                                var rootListFieldNodes = currentFormListFieldTemplatesByParentId.Values
                                                    .Where(n => n.IsRoot)
                                                    .ToList();

                                                // DistinctBy keeps the first wrapper per version
                                                // reference so ToDictionary cannot throw. This map
                                                // turns tree nodes into wrappers.
                                                var currentListFieldWrapperByVersionReference = currentFormFieldsList
                                                    .Where(f => f.FormFieldTemplate.ContentType == FormFieldTemplateContentType.List)
                                                    .DistinctBy(w => w.FormFieldTemplate.VersionReference)
                                                    .ToDictionary(
                                                        w => w.FormFieldTemplate.VersionReference,
                                                        w => w);
                                                // Same dedup, keyed by template Id. The preset check
                                                // uses it to find a node's parent wrapper.
                                                var currentListFieldWrapperByTemplateId = currentFormFieldsList
                                                    .Where(f => f.FormFieldTemplate.ContentType == FormFieldTemplateContentType.List)
                                                    .DistinctBy(w => w.FormFieldTemplate.Id)
                                                    .ToDictionary(
                                                        w => w.FormFieldTemplate.Id,
                                                        w => w);
                                                // One behaviour is built per list tree and keyed by
                                                // the root template Id. Every editable list field in
                                                // that tree later receives this same instance. The
                                                // indexer requires each node's version reference to
                                                // have a wrapper in the current form; otherwise
                                                // KeyNotFoundException is thrown and caught by the
                                                // handler around the whole setup.
                                                var currentListFieldAutofillBehaviorByTemplateId = rootListFieldNodes
                                                    .Select(rootListFieldNode => rootListFieldNode.Transform(n => currentListFieldWrapperByVersionReference[n.VersionReference]))
                                                    .ToDictionary<TreeNode<FormFieldWrapper>, string, IFormFieldAutoFillBehavior>(
                                                    node => node.Data.FormFieldTemplate.Id,
                                                    node =>
                                                    {
                                                        // A tree is judged as a whole, in this order. If no
                                                        // node is editable, the tree is uneditable. If any
                                                        // node, editable or not, lacks a compatible
                                                        // counterpart, there is no match. If any editable
                                                        // node's copied value does not fit the preset, the
                                                        // tree is incompatible. Only otherwise is the tree
                                                        // copiable.
                                                        var editableFieldWrappers = node.Where(n => n.Data.IsEditable.FirstAsync().GetAwaiter().GetResult()).ToList();
                                                        // For example, in a tree where root A is uneditable
                                                        // and child B is editable, editableFieldWrappers is
                                                        // [B] and the tree moves on to the next check.
                                                        if (!editableFieldWrappers.Any())
                                                        {
                                                            // The whole tree is refused; the same instance is
                                                            // handed to any editable field of the tree, although
                                                            // editable fields cannot occur in this branch.
                                                            return GetUneditableFieldNotCopiableFormFieldAutoFillBehavior();
                                                        }
                                                        else if (node.Any(n => !compatibleFormFieldTemplatesByVersionReference.ContainsKey(n.Data.FormFieldTemplate.VersionReference)))
                                                        {
                                                            // Every node is checked here, not only the editable
                                                            // ones, so an uneditable parent with no match also
                                                            // blocks copying into its editable children.
                                                            return GetNoMatchingFieldNotCopiableFormFieldAutoFillBehavior();
                                                        }
                                                        else if (editableFieldWrappers.Any(n =>
                                                            {
                                                                // Only editable nodes reach this check; uneditable
                                                                // nodes keep their own values and are not checked
                                                                // against the preset.
                                                                var formFieldWrapper = n.Data;
                                                                #pragma warning disable CS8604
                                                                // A missing history leaves formEditFieldHistory
                                                                // null, which the preset check accepts as
                                                                // compatible.
                                                                historiesToCopyFromByFieldVersionReference.TryGetValue(
                                                                    formFieldWrapper.FormFieldTemplate.VersionReference,
                                                                    out var formEditFieldHistory
                                                                );
                                                                #pragma warning restore CS8604

                                                                // Negated so that Any stops at the first editable
                                                                // node whose copied value does not fit.
                                                                return !FieldHistoryIsCompatibleWithListFieldTemplatePreset(
                                                                    formFieldWrapper,
                                                                    formEditFieldHistory,
                                                                    currentFormListFieldTemplatesByParentId,
                                                                    currentListFieldWrapperByTemplateId
                                                                );
                                                            }))
                                                        {
                                                            // One incompatible node refuses the copy for the
                                                            // whole tree, including nodes whose own values would
                                                            // have fitted.
                                                            return GetIncompatibleListPresetValueNotCopiableFormFieldAutoFillBehavior();
                                                        }
                                                        else
                                                        {
                                                            // Only editable nodes take part, in ascending Level.
                                                            // OrderBy is stable, so nodes on the same level keep
                                                            // their tree order.
                                                            return new CompositeCopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                _errorTracker,
                                                                editableFieldWrappers
                                                                    .OrderBy(n => n.Level)
                                                                    .Select(n =>
                                                                    {
                                                                        // Each editable node gets its own child behaviour
                                                                        // that reads and writes that node's field.
                                                                        var currentFormFieldwrapper = n.Data;
                                                                        #pragma warning disable CS8603, CS8604 
                                                                        // A node with no copied history passes null as the
                                                                        // copied history, and its raw-value selector then
                                                                        // yields null.
                                                                        historiesToCopyFromByFieldVersionReference.TryGetValue(
                                                                            currentFormFieldwrapper.FormFieldTemplate.VersionReference,
                                                                            out var formEditFieldHistory
                                                                        );
                                                                        #pragma warning restore CS8603, CS8604

                                                                        // The Lazy resolves the node's view model by
                                                                        // template Id only when first read. By then the loop
                                                                        // below has registered every list view model.
                                                                        return new CopiableFormFieldAutoFillBehavior<IFormFieldHistory, string>(
                                                                            _errorTracker,
                                                                            currentFormFieldwrapper.LatestFormFieldHistory?.RawValue,
                                                                            formEditFieldHistory,
                                                                            h => h?.RawValue,
                                                                            new Lazy<BaseFormAutoFillFieldViewModel<string>>(
                                                                                () => formAutoFillListFieldViewModelByFormFieldTemplateId[currentFormFieldwrapper.FormFieldTemplate.Id]),
                                                                            new FieldValueSetter<IEnumerable<string>>(
                                                                                currentFormFieldwrapper,
                                                                                formFields,
                                                                                _formFieldValueSetterResolver,
                                                                                h => (h.MetaData is IListFormFieldHistoryMetaData listMeta && listMeta.Items?.Any() == true)
                                                                                    ? ValueWrapper.Set<IEnumerable<string>>(listMeta.Items)
                                                                                    : ValueWrapper.Clear<IEnumerable<string>>())
                                                                        );
                                                                    })
                                                            );
                                                        }
                                                    });

                                                // One iteration per distinct list version reference,
                                                // in the dictionary's enumeration order. This loop
                                                // fills the view model lookup that the list
                                                // behaviours read.
                                                foreach (var formEditListFieldWrapper in currentListFieldWrapperByVersionReference.Values)
                                                {
                                                    // Captured by the display-only action below and
                                                    // assigned by the factory afterwards.
                                                    FormAutoFillListFieldViewModel fieldViewModel = null;
                                                    // Read again here rather than reused from the tree
                                                    // check, and blocks in the same way until the field
                                                    // reports whether it is editable.
                                                    var isEditable = formEditListFieldWrapper.IsEditable.FirstAsync().GetAwaiter().GetResult();
                                                    // Editable list fields share their root's behaviour,
                                                    // so copying from any field in the tree applies to
                                                    // all its editable nodes. GetListRootFieldTemplate
                                                    // must land on the template that BuildListFieldTrees
                                                    // marked as root, or this lookup throws.
                                                    IFormFieldAutoFillBehavior formFieldAutoFillBehavior = isEditable
                                                        ? currentListFieldAutofillBehaviorByTemplateId[GetListRootFieldTemplate(formEditListFieldWrapper.FormFieldTemplate).Id]
                                                        : GetUneditableFieldNotCopiableFormFieldAutoFillBehavior();

                                                    // When several editable fields of one tree share a
                                                    // behaviour, an Init action is added once for each
                                                    // of them.
                                                    if (formFieldAutoFillBehavior is IInitializableFormFieldAutoFillBehavior behavior)
                                                    {
                                                        // Runs after every list view model exists, so the
                                                        // composite's children can resolve their Lazy
                                                        // lookups.
                                                        allActions.Add(() => behavior.Init(false));
                                                    }
                                                    else
                                                    {
                                                        // Not-copiable list fields only show their current
                                                        // raw value.
                                                        allActions.Add(() =>
                                                        {
                                                            #pragma warning disable CS8602 
                                                            // Display only: a field without an initializable
                                                            // behaviour just shows its current raw value.
                                                            fieldViewModel.Value = formEditListFieldWrapper.LatestFormFieldHistory?.RawValue;
                                                            #pragma warning restore CS8602
                                                        });
                                                    }

                                                    // Editable fields of one tree receive the same
                                                    // behaviour instance, so triggering a copy from any
                                                    // of them runs the composite for the whole tree.
                                                    fieldViewModel = _formAutoFillListFieldViewModelFactory(formEditListFieldWrapper.FormFieldTemplate, formFieldAutoFillBehavior, isEditable);
                                                    // Add throws ArgumentException if two list wrappers
                                                    // with different version references share a template
                                                    // Id. Wrappers with equal version references were
                                                    // already reduced to the first one.
                                                    formAutoFillListFieldViewModelByFormFieldTemplateId.Add(formEditListFieldWrapper.FormFieldTemplate.Id, fieldViewModel);
                                                    // List view models are added after every non-list
                                                    // one, so they appear at the end of the published
                                                    // list whatever their position in the form.
                                                    autoFillFieldViewModels.Add(fieldViewModel);
                                                }
                                            }

                                            // Runs the deferred actions now that every field and
                                            // list view model has been created. Actions run in the
                                            // order they were added: the non-list fields in form
                                            // order, then the list fields.
                                            foreach (var a in allActions)
                                            {
                                                // An action that throws stops the remaining ones;
                                                // the exception goes to the catch below and the list
                                                // is still published.
                                                a();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Tracking replaces propagation: the observer never
                                            // gets OnError from a failed rebuild.
                                            _errorTracker.NotifyAndTrackError(ex);
                                        }
                                    }

                                    // Sits outside the inner try, so a failed setup still
                                    // publishes the view models added before the exception. It
                                    // runs on the thread that delivered the history emission.
                                    obs.OnNext(autoFillFieldViewModels);
                                }
                            ).DisposeWith(disposables);
                    }
                    catch (Exception ex)
                    {
                        // Failures while loading templates or building the compatibility map are
                        // only tracked here. The observer then receives neither a value nor
                        // OnError.
                        _errorTracker.NotifyAndTrackError(ex);
                    }
                });

                // Returned before the task has subscribed to histories; the subscription is added
                // to this composite when it is created.
                return disposables;
            });
        }

        #pragma warning disable 8604
        /// <summary>
        /// Maps each version reference shared by both forms to the pair of templates that are
        /// compatible. Source holds the current form's template and destination the copied-from
        /// form's. The current form's list tree nodes, keyed by template Id, are returned through
        /// the out parameter.
        /// </summary>
        private IDictionary<string, (IFormFieldTemplate source, IFormFieldTemplate destination)> BuildFieldTemplateCompatibilityMap(
            IEnumerable<IFormFieldTemplate> currentFormFieldTemplates,
            IEnumerable<IFormFieldTemplate> formToCopyFromFieldTemplates,
            out IDictionary<string, TreeNode<IFormFieldTemplate>> currentFormListFieldTemplatesByTemplateId)
        {
            // DistinctBy keeps the first template per version reference, so ToDictionary cannot
            // throw on duplicates.
            var currentFormFieldTemplatesByVersionReference = currentFormFieldTemplates
                .DistinctBy(t => t.VersionReference)
                .ToDictionary(t => t.VersionReference, t => t);
            // Also deduplicated, so only the first copied-from template per version reference is
            // compared.
            var formToCopyFromFieldTemplatesByVersionReference = formToCopyFromFieldTemplates
                .DistinctBy(t => t.VersionReference)
                .ToDictionary(t => t.VersionReference, t => t);
            // Flattens every node of every list tree into one map by template Id. A duplicate Id
            // makes ToDictionary throw.
            var _currentFormListFieldTemplatesByTemplateId = currentFormFieldTemplates
                .BuildListFieldTrees()
                .SelectMany(rootNode => rootNode)
                .ToDictionary(n => n.Data.Id, n => n);
            // Published through the out parameter before the matching below, so the caller gets it
            // even when no template matches.
            currentFormListFieldTemplatesByTemplateId =_currentFormListFieldTemplatesByTemplateId;
            // Built the same way for the copied-from form, so tree nodes on both sides can be
            // found by template Id.
            var formToCopyFromListFieldTemplatesByTemplateId = formToCopyFromFieldTemplates
                .BuildListFieldTrees()
                .SelectMany(rootNode => rootNode)
                .ToDictionary(n => n.Data.Id, n => n);
            // Two list trees are equal when their nodes pair up by Id and each pair has equal
            // metadata under the same rules as FieldTemplateMetaAreEqual.
            var listFieldTreeNodeEqualityComparer = new TreeNodeEqualityComparer<IFormFieldTemplate>(
                LambdaComparer.Create<IFormFieldTemplate, string>(t => t.Id),
                LambdaEqualityComparer.Create<IFormFieldTemplate>(FieldTemplateMetaAreEqual));

            // Walks the current form's templates. A version reference survives only if the
            // copied-from form has it, the content and data types agree, and the metadata or list
            // trees are equal.
            return currentFormFieldTemplatesByVersionReference
                .Where(kvp =>
                {
                    // Version references link the same field across the two forms, while template
                    // Ids identify nodes within one form's list trees.
                    var versionReference = kvp.Key;
                    if (!formToCopyFromFieldTemplatesByVersionReference.TryGetValue(versionReference, out var formToCopyFromFieldTemplate))
                    {
                        // A field that exists only in the current form has no source to copy from.
                        return false;
                    }

                    // For example, two Text templates with the same version reference but
                    // different data types are rejected by the next check.
                    var currentFormFieldTemplate = kvp.Value;
                    // Matching version references are not enough; content type and data type must
                    // also agree.
                    if (currentFormFieldTemplate.ContentType != formToCopyFromFieldTemplate.ContentType
                        || currentFormFieldTemplate.DataType != formToCopyFromFieldTemplate.DataType)
                    {
                        return false;
                    }

                    // List fields are compared as whole trees, so a change anywhere in a tree
                    // makes every field of that tree unmatched.
                    if (currentFormFieldTemplate.MetaData is IListFieldTemplateMetaData
                        && formToCopyFromFieldTemplate.MetaData is IListFieldTemplateMetaData)
                    {
                        // Looks the template up in the flattened tree map by Id, and gets null
                        // when it is not part of any built tree.
                        var currentFormListFieldTreeNode = GetListFieldTemplateTreeNode(currentFormFieldTemplate, _currentFormListFieldTemplatesByTemplateId);
                        // Uses the copied-from form's own map, since template Ids can differ
                        // between the forms.
                        var formToCopyFromListFieldTreeNode = GetListFieldTemplateTreeNode(formToCopyFromFieldTemplate, formToCopyFromListFieldTemplatesByTemplateId);

                        // A list template that is not a node of any built tree cannot be matched.
                        if (currentFormListFieldTreeNode is null || formToCopyFromListFieldTreeNode is null)
                        {
                            return false;
                        }

                        // The comparer pairs nodes by template Id and compares metadata with
                        // FieldTemplateMetaAreEqual, so a changed option on any node makes the
                        // trees unequal.
                        var equal = listFieldTreeNodeEqualityComparer.Equals(currentFormListFieldTreeNode, formToCopyFromListFieldTreeNode);

                        return equal;
                    }

                    // Non-list fields compare only their own metadata.
                    return FieldTemplateMetaAreEqual(currentFormFieldTemplate, formToCopyFromFieldTemplate);
                })
                .ToDictionary(
                    kvp => kvp.Key,
                    kvp => (kvp.Value, formToCopyFromFieldTemplatesByVersionReference[kvp.Key]));
        }

        /// <summary>
        /// Returns null when the template's Id is not a node in the given map.
        /// </summary>
        private TreeNode<IFormFieldTemplate> GetListFieldTemplateTreeNode(IFormFieldTemplate fieldTemplate, IDictionary<string, TreeNode<IFormFieldTemplate>> dictionary)
        {
            #pragma warning disable CS8604 
            // With a null template the key is null, and a dictionary built by ToDictionary throws
            // ArgumentNullException from TryGetValue.
            if (dictionary.TryGetValue(fieldTemplate?.Id, out var formListFieldTreeNode))
            {
                // The node carries its tree links, which lets callers compare the tree it belongs
                // to.
                return formListFieldTreeNode;
            }
            #pragma warning restore CS8604

            // Callers treat null as "not a list node" and refuse the match.
            return null;
        }

        /// <summary>
        /// Follows ParentFormFieldTemplate up to the template that has none. A template without a
        /// parent is returned as is, and null only comes back for null input.
        /// </summary>
        private IFormFieldTemplate GetListRootFieldTemplate(IFormFieldTemplate node)
        {
            // For example, C under B under A: the loop sets result to C, then B, then A, stops
            // when A has no parent, and returns A.
            var root = node;
            var result = root;
            while (root is not null)
            {
                result = root;
                // A template whose metadata is not list metadata ends the walk, so it is returned
                // as its own root.
                root = (root.MetaData as IListFieldTemplateMetaData)?.ParentFormFieldTemplate;
            }

            return result;
        }
        #pragma warning restore 8604

        /// <summary>
        /// Templates count as equal only when their metadata has the exact same runtime type and
        /// the same values, apart from the keys ignored below. Any exception during the comparison
        /// counts as not equal.
        /// </summary>
        private bool FieldTemplateMetaAreEqual(IFormFieldTemplate formFieldTemplateA, IFormFieldTemplate formFieldTemplateB)
        {
            // A null MetaData on either template makes GetType throw just below, outside the try,
            // so that exception reaches the caller.
            var formFieldTemplateMetaDataA = formFieldTemplateA.MetaData;
            var formFieldTemplateMetaDataB = formFieldTemplateB.MetaData;

            // Two metadata objects of different runtime types are never equal, even if their
            // values would serialise alike.
            if (formFieldTemplateMetaDataA.GetType() != formFieldTemplateMetaDataB.GetType())
            {
                return false;
            }

            try
            {
                // Differences in Weighting or Placeholder do not block copying.
                // ParentFormFieldTemplate is left out because list parents are compared through
                // the tree structure instead.
                var fieldTemplateMetaDataToIgnore = new HashSet<string> { "Weighting", "Placeholder", "ParentFormFieldTemplate" };

                // Turns the metadata into key/value pairs and drops the ignored keys. Two
                // templates that differ only in Weighting, 1 and 2 for example, therefore still
                // compare equal.
                var startingObjectValues = formFieldTemplateMetaDataA.ToDictionary()
                    .Where(kvp => !fieldTemplateMetaDataToIgnore.Contains(kvp.Key))
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                // Built in the same way from the second template, so both sides exclude the same
                // keys before comparing.
                var listObjectValues = formFieldTemplateMetaDataB.ToDictionary()
                    .Where(kvp => !fieldTemplateMetaDataToIgnore.Contains(kvp.Key))
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // SequenceEqual compares pairs in enumeration order, so both dictionaries must
                // list their keys in the same order. Each template's metadata is read anew, so
                // values (a checkbox's options list) are compared by their serialized data.
                return startingObjectValues.SequenceEqual(listObjectValues, LambdaEqualityComparer.Create<KeyValuePair<string, object>>(
                    (kvp1, kvp2) => kvp1.Key.Equals(kvp2.Key) && Newtonsoft.Json.JsonConvert.SerializeObject(kvp1.Value) == Newtonsoft.Json.JsonConvert.SerializeObject(kvp2.Value)));
            }
            catch
            {
                // Covers failures from ToDictionary, from serialisation and from the comparison
                // itself; all of them count as a mismatch.
                return false;
            }
        }

        /// <summary>
        /// Decides whether a copied list value fits the current form's list tree. The value must
        /// fit the root's preset and, under an uneditable parent, must extend the parent's items.
        /// </summary>
        private bool FieldHistoryIsCompatibleWithListFieldTemplatePreset(
            FormFieldWrapper currentFormFieldWrapper,
            IFormFieldHistory formFieldHistoryToCopyFrom,
            IDictionary<string, TreeNode<IFormFieldTemplate>> currentFormListFieldTemplatesByTemplateId,
            IDictionary<string, FormFieldWrapper> currentFormFieldWrappersIndexedByTemplateId)
        {
            // An empty copied value has nothing that could conflict with a preset.
            if (string.IsNullOrEmpty(formFieldHistoryToCopyFrom?.RawValue))
            {
                return true;
            }

            // Both conditions are required: the history must carry list metadata and the field
            // must be a node of a current list tree.
            if (formFieldHistoryToCopyFrom.MetaData is IListFormFieldHistoryMetaData listFieldHistoryMetaData
                && currentFormListFieldTemplatesByTemplateId.TryGetValue(currentFormFieldWrapper.FormFieldTemplate.Id, out var currentFormListFieldPath))
            {
                // Null Items is treated like an empty list, and an empty list always fits.
                var formToCopyFromItems = listFieldHistoryMetaData.Items ?? Enumerable.Empty<string>();
                if (!formToCopyFromItems.Any())
                {
                    return true;
                }

                // Null for a root node, and also when the template has no list metadata; in both
                // cases the parent check below is skipped.
                var parentFormFieldTemplate = (currentFormFieldWrapper.FormFieldTemplate.MetaData as IListFieldTemplateMetaData)?.ParentFormFieldTemplate;
                // The check applies only when the parent is in the current form and is not
                // editable. Such a parent keeps its own items, so the copied child path must
                // extend them by exactly one item.
                if (parentFormFieldTemplate is not null
                    && currentFormFieldWrappersIndexedByTemplateId.TryGetValue(parentFormFieldTemplate.Id, out var parentCurrentFormFieldWrapper)
                    && !parentCurrentFormFieldWrapper.IsEditable.FirstAsync().GetAwaiter().GetResult())
                {
                    // A parent without a list history counts as having no items. A copied child
                    // path of one item, such as ["B"], then passes, because dropping its last item
                    // leaves an empty list.
                    var previousFormToCopyFromItems = (parentCurrentFormFieldWrapper.LatestFormFieldHistory?.MetaData as IListFormFieldHistoryMetaData)?.Items ?? Enumerable.Empty<string>();
                    // For example, a parent holding ["A"] accepts copied items ["A", "B"]. It
                    // rejects ["C", "B"] and also ["A", "B", "C"].
                    if (!previousFormToCopyFromItems.SequenceEqual(formToCopyFromItems.SkipLast(1)))
                    {
                        // Rejects the copy for this node, which makes the whole tree incompatible
                        // in the caller.
                        return false;
                    }
                }

                // The copied items are walked through the root's nested preset, one level per
                // item.
                var rootFormListTemplatePreset = currentFormListFieldPath.GetRoot().Data?.MetaData as IListFieldTemplateMetaData;
                // The preset belongs to the root of the tree, so every level of a list path is
                // checked against the same nested structure.
                var rootFormListValuePreset = rootFormListTemplatePreset?.Preset;
                if (rootFormListValuePreset is not null)
                {
                    // Read once; each loop pass then moves one level deeper into the nested
                    // dictionaries.
                    var presetValue = rootFormListValuePreset.Value;
                    // With preset {"A": {"B": null}}, items ["A", "B"] pass, because "B" is found
                    // and the walk then ends. Items ["A", "B", "C"] fail at "C" because the level
                    // below "B" is not a dictionary. Items ["X"] fail at once.
                    foreach (var item in formToCopyFromItems)
                    {
                        // Reached when the previous item's preset entry was not a dictionary, so
                        // any further item has no level to be found in.
                        if (presetValue is null)
                        {
                            return false;
                        }

                        // Item lookup uses the dictionary's own key comparison, so an item
                        // differing only in case may fail.
                        if (!presetValue.TryGetValue(item, out var r))
                        {
                            return false;
                        }

                        // The as cast turns a leaf or non-dictionary entry into null, which fails
                        // only if another item follows.
                        presetValue = r as IReadOnlyDictionary<string, object>;
                    }

                    // Every item was found at its level. A path that stops before a leaf also
                    // passes, so ["A"] fits the preset {"A": {"B": null}}.
                    return true;
                }
            }

            // Reached when the history has no list metadata, when the field is not a node of a
            // current list tree, or when the root has no preset. All of these count as
            // incompatible.
            return false;
        }

        /// <summary>
        /// Each call returns a new behaviour with the warning for a field that is not editable in
        /// the current form.
        /// </summary>
        private INotCopiableFormFieldAutoFillBehavior GetUneditableFieldNotCopiableFormFieldAutoFillBehavior()
        {
            // Each call builds a new instance carrying the not-editable warning text, so no two
            // fields share a not-copiable behaviour object.
            return new NotCopiableFormFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                Strings.AutoFillNotEditableFieldWarningMessage);
        }

        /// <summary>
        /// Warning for a field with no compatible template in the copied-from form.
        /// </summary>
        private INotCopiableFormFieldAutoFillBehavior GetNoMatchingFieldNotCopiableFormFieldAutoFillBehavior()
        {
            // Also a new instance per call, carrying the no-matching-field warning text.
            return new NotCopiableFormFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                Strings.AutoFillNoMatchingFieldWarningMessage);
        }

        /// <summary>
        /// Warning for a field whose copied-from value is missing or empty.
        /// </summary>
        private INotCopiableFormFieldAutoFillBehavior GetNoFieldValueNotCopiableFormFieldAutoFillBehavior()
        {
            // Not used for Checkbox or PassFailNa fields, which treat an empty copied value as a
            // real state.
            return new NotCopiableFormFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                Strings.AutoFillNoFieldValueWarningMessage);
        }

        /// <summary>
        /// Warning for field types that are never copied; it is used for Image, Link and Signature.
        /// </summary>
        private INotCopiableFormFieldAutoFillBehavior GetIncompatibleFieldNotCopiableFormFieldAutoFillBehavior()
        {
            // The same warning is also used for Link fields, even though only the field type
            // prevents copying.
            return new NotCopiableFormFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                Strings.AutoFillCannotFillFieldTypeWarningMessage);
        }

        /// <summary>
        /// Warning for a list tree where some copied value does not fit the preset.
        /// </summary>
        private INotCopiableFormFieldAutoFillBehavior GetIncompatibleListPresetValueNotCopiableFormFieldAutoFillBehavior()
        {
            // Returned for a whole list tree, so every editable field of that tree shows this
            // warning.
            return new NotCopiableFormFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                Strings.AutoFillIncompatibleListPresetValueWarningMessage);
        }

        /// <summary>
        /// Warning for read-only and system-filled types such as created by, created date, drawing,
        /// location and the read-only types.
        /// </summary>
        private INotCopiableFormFieldAutoFillBehavior GetReadOnlyFieldNotCopiableFormFieldAutoFillBehavior()
        {
            // Paired with the latest raw value in each read-only factory call, so the field still
            // shows its current value.
            return new NotCopiableFormFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                Strings.AutoFillCannotFillReadOnlyFieldWarningMessage);
        }

        /// <summary>
        /// A null history, or one that is not a PassFailNa history, gives PassFailNa.None.
        /// </summary>
        private static PassFailNa ConvertToPassFailNa(IFormFieldHistory s)
        {
            // The null-conditional covers the whole chain, so a failed cast skips
            // ToPresentationEnumType and the ?? supplies None.
            return (s as IPassFailNaFormFieldHistory)
                ?.Value
                .ToPresentationEnumType() ?? PassFailNa.None;
        }

        /// <summary>
        /// Marks each box as checked when its attribute value equals the raw value exactly. With
        /// boxes "A" and "B" and raw value "B", the result is [false, true]. The comparison is
        /// ordinal and case sensitive, and ToList fixes the result so it is not re-evaluated.
        /// </summary>
        private static IEnumerable<FormAutoFillLinkedCheckboxesFieldViewModel.CheckboxViewModel> GetCheckboxItems(
            IEnumerable<FormFieldTemplateFieldBox> fieldBoxes,
            string value)
        {
            // A null raw value checks no box unless a box's attribute value is itself null, since
            // string equality treats two nulls as equal.
            return fieldBoxes
                .Select(fb => new FormAutoFillLinkedCheckboxesFieldViewModel.CheckboxViewModel(fb, fb.Attributes.Value.Value == value))
                .ToList();
        }
    }
}
