/*
 * Builds the auto-fill view models used when one issue's field values are copied from another
 * issue. Each edit field of the current issue is paired with a behavior that either copies the
 * source issue's latest field history or refuses with a snackbar warning.
 * ObserveIssueAutoFillFieldViewModels first matches the two issues' field templates by version
 * reference, content type, data type and metadata. It then rebuilds the whole set on every
 * emission of the source's latest histories: non-list fields first, then list fields, which share
 * one behavior per list tree, then the queued post-initialization actions, and finally the
 * emission.
 */
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Extension.Collection;
using Common.IoC.Contract;
using ApplicationService.Contract.Message;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    /// <summary>
    /// Holds only the injected services and view-model factories in readonly fields. No state is
    /// kept between calls, so each subscription, and each history emission within it, works on its
    /// own dictionaries, lists and behavior instances.
    /// </summary>
    public class IssueAutoFillEditorViewModelDelegate : IIssueAutoFillEditorViewModelDelegate
    {

        #region Fields

        /// <summary>
        /// Services used while building: _logger to time a build and warn about unknown field
        /// kinds, _errorTracker handed to every behavior and used for caught exceptions, and
        /// _issueFieldService to load the source templates and observe its histories.
        /// _issueFieldTemplateHelper parses decimal and integer history values, the two snackbar
        /// members feed the refusal behaviors, and _issueFieldValueSetterResolver goes into every
        /// FieldValueSetter.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IIssueFieldService _issueFieldService;
        private readonly IIssueFieldTemplateHelper _issueFieldTemplateHelper;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IIssueFieldValueSetterResolver _issueFieldValueSetterResolver;

        /// <summary>
        /// Factories for the auto-fill view models, one per edit field kind. Each receives the
        /// field template, the behavior chosen for the field and the edit field's IsEditable flag.
        /// The kinds built only with a not-copiable behavior also receive the value to display, as
        /// a string or, for image and signature kinds, as a function that loads a stream.
        /// </summary>
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillCheckboxFieldViewModel> _issueAutoFillCheckboxFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillCreatedDateFieldViewModel> _issueAutoFillCreatedDateFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillCreatedByTeamFieldViewModel> _issueAutoFillCreatedByTeamFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillCreatedByTeamFieldViewModel> _issueAutoFillCreatedByUserFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillDateFieldViewModel> _issueAutoFillDateFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillDateTimeFieldViewModel> _issueAutoFillDateTimeFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillDecimalFieldViewModel> _issueAutoFillDecimalFieldViewModelFactory;
        /// <summary>
        /// The loader function is passed through as received from the edit field; this class never
        /// calls it itself, so building the view models reads no image data here.
        /// </summary>
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, Func<Task<System.IO.Stream>>, IssueAutoFillImageFieldViewModel> _issueAutoFillImageFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillIntegerFieldViewModel> _issueAutoFillIntegerFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillLinkFieldViewModel> _issueAutoFillLinkFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillListFieldViewModel> _issueAutoFillListFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillPassFailNaFieldViewModel> _issueAutoFillPassFailNaFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyDateFieldViewModel> _issueAutoFillReadOnlyDateFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyDateTimeFieldViewModel> _issueAutoFillReadOnlyDateTimeFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyDecimalFieldViewModel> _issueAutoFillReadOnlyDecimalFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, Func<Task<System.IO.Stream>>, IssueAutoFillReadOnlyImageFieldViewModel> _issueAutoFillReadOnlyImageFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyIntegerFieldViewModel> _issueAutoFillReadOnlyIntegerFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyTextFieldViewModel> _issueAutoFillReadOnlyTextFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyTimeFieldViewModel> _issueAutoFillReadOnlyTimeFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, Func<Task<System.IO.Stream>>, IssueAutoFillSignatureFieldViewModel> _issueAutoFillSignatureFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillTeamListFieldViewModel> _issueAutoFillTeamListFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillTextFieldViewModel> _issueAutoFillTextFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillTimeFieldViewModel> _issueAutoFillTimeFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillUserListFieldViewModel> _issueAutoFillUserListFieldViewModelFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Receives every dependency by injection; the factory parameters arrive in the same order
        /// as the fields they fill, and the constructor only stores them.
        /// </summary>
        public IssueAutoFillEditorViewModelDelegate(
            ILogger logger,
            IErrorTracker errorTracker,
            IIssueFieldService issueFieldService,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IIssueFieldValueSetterResolver issueFieldValueSetterResolver,

            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillCheckboxFieldViewModel> issueAutoFillCheckboxFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillCreatedDateFieldViewModel> issueAutoFillCreatedDateFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillCreatedByTeamFieldViewModel> issueAutoFillCreatedByTeamFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillCreatedByTeamFieldViewModel> issueAutoFillCreatedByUserFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillDateFieldViewModel> issueAutoFillDateFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillDateTimeFieldViewModel> issueAutoFillDateTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillDecimalFieldViewModel> issueAutoFillDecimalFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, Func<Task<System.IO.Stream>>, IssueAutoFillImageFieldViewModel> issueAutoFillImageFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillIntegerFieldViewModel> issueAutoFillIntegerFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillLinkFieldViewModel> issueAutoFillLinkFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillListFieldViewModel> issueAutoFillListFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillPassFailNaFieldViewModel> issueAutoFillPassFailNaFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyDateFieldViewModel> issueAutoFillReadOnlyDateFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyDateTimeFieldViewModel> issueAutoFillReadOnlyDateTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyDecimalFieldViewModel> issueAutoFillReadOnlyDecimalFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, Func<Task<System.IO.Stream>>, IssueAutoFillReadOnlyImageFieldViewModel> issueAutoFillReadOnlyImageFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyIntegerFieldViewModel> issueAutoFillReadOnlyIntegerFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyTextFieldViewModel> issueAutoFillReadOnlyTextFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, string, IssueAutoFillReadOnlyTimeFieldViewModel> issueAutoFillReadOnlyTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, INotCopiableIssueFieldAutoFillBehavior, bool, Func<Task<System.IO.Stream>>, IssueAutoFillSignatureFieldViewModel> issueAutoFillSignatureFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillTeamListFieldViewModel> issueAutoFillTeamListFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillTextFieldViewModel> issueAutoFillTextFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillTimeFieldViewModel> issueAutoFillTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssueFieldAutoFillBehavior, bool, IssueAutoFillUserListFieldViewModel> issueAutoFillUserListFieldViewModelFactory)
        {
            // Each dependency except the error tracker goes through AssertNotNull and its returned
            // value is stored. The error tracker is stored as given and later reaches every
            // behavior and every NotifyAndTrackError call.
            _logger = logger.AssertNotNull(nameof(logger));
            _errorTracker = errorTracker;
            _issueFieldService = issueFieldService.AssertNotNull(nameof(issueFieldService));
            _issueFieldTemplateHelper = issueFieldTemplateHelper.AssertNotNull(nameof(issueFieldTemplateHelper));
            _snackbarMessageService = snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            _issueFieldValueSetterResolver = issueFieldValueSetterResolver.AssertNotNull(nameof(issueFieldValueSetterResolver));

            // The factories are checked and stored the same way, in declaration order; none of
            // them is called until a history emission is handled.
            _issueAutoFillCheckboxFieldViewModelFactory = issueAutoFillCheckboxFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillCheckboxFieldViewModelFactory));
            _issueAutoFillCreatedDateFieldViewModelFactory = issueAutoFillCreatedDateFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillCreatedDateFieldViewModelFactory));
            _issueAutoFillCreatedByTeamFieldViewModelFactory = issueAutoFillCreatedByTeamFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillCreatedByTeamFieldViewModelFactory));
            _issueAutoFillCreatedByUserFieldViewModelFactory = issueAutoFillCreatedByUserFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillCreatedByUserFieldViewModelFactory));
            _issueAutoFillDateFieldViewModelFactory = issueAutoFillDateFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillDateFieldViewModelFactory));
            _issueAutoFillDateTimeFieldViewModelFactory = issueAutoFillDateTimeFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillDateTimeFieldViewModelFactory));
            _issueAutoFillDecimalFieldViewModelFactory = issueAutoFillDecimalFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillDecimalFieldViewModelFactory));
            _issueAutoFillImageFieldViewModelFactory = issueAutoFillImageFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillImageFieldViewModelFactory));
            _issueAutoFillIntegerFieldViewModelFactory = issueAutoFillIntegerFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillIntegerFieldViewModelFactory));
            _issueAutoFillLinkFieldViewModelFactory = issueAutoFillLinkFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillLinkFieldViewModelFactory));
            _issueAutoFillListFieldViewModelFactory = issueAutoFillListFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillListFieldViewModelFactory));
            _issueAutoFillPassFailNaFieldViewModelFactory = issueAutoFillPassFailNaFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillPassFailNaFieldViewModelFactory));
            _issueAutoFillReadOnlyDateFieldViewModelFactory = issueAutoFillReadOnlyDateFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyDateFieldViewModelFactory));
            _issueAutoFillReadOnlyDateTimeFieldViewModelFactory = issueAutoFillReadOnlyDateTimeFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyDateTimeFieldViewModelFactory));
            _issueAutoFillReadOnlyDecimalFieldViewModelFactory = issueAutoFillReadOnlyDecimalFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyDecimalFieldViewModelFactory));
            _issueAutoFillReadOnlyImageFieldViewModelFactory = issueAutoFillReadOnlyImageFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyImageFieldViewModelFactory));
            _issueAutoFillReadOnlyIntegerFieldViewModelFactory = issueAutoFillReadOnlyIntegerFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyIntegerFieldViewModelFactory));
            _issueAutoFillReadOnlyTextFieldViewModelFactory = issueAutoFillReadOnlyTextFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyTextFieldViewModelFactory));
            _issueAutoFillReadOnlyTimeFieldViewModelFactory = issueAutoFillReadOnlyTimeFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillReadOnlyTimeFieldViewModelFactory));
            _issueAutoFillSignatureFieldViewModelFactory = issueAutoFillSignatureFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillSignatureFieldViewModelFactory));
            _issueAutoFillTeamListFieldViewModelFactory = issueAutoFillTeamListFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillTeamListFieldViewModelFactory));
            _issueAutoFillTextFieldViewModelFactory = issueAutoFillTextFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillTextFieldViewModelFactory));
            _issueAutoFillTimeFieldViewModelFactory = issueAutoFillTimeFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillTimeFieldViewModelFactory));
            _issueAutoFillUserListFieldViewModelFactory = issueAutoFillUserListFieldViewModelFactory.AssertNotNull(nameof(issueAutoFillUserListFieldViewModelFactory));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a cold observable: nothing loads until someone subscribes, and each subscription
        /// starts its own background load and its own history subscription. Every emission is a
        /// freshly built list holding one view model per recognised non-list edit field, followed
        /// by one per distinct list field. This code never calls OnError or OnCompleted; failures
        /// go to the error tracker, and the observer simply receives nothing for that attempt.
        /// </summary>
        public IObservable<IEnumerable<BaseIssueAutoFillFieldViewModel>> ObserveIssueAutoFillFieldViewModels(IEnumerable<BaseIssueEditFieldViewModel> issueFields, IIssue issueToCopyFrom)
        {
            // Both arguments are checked at call time, before the observable is created, rather
            // than when a subscriber arrives.
            issueFields.AssertNotNull(nameof(issueFields));
            issueToCopyFrom.AssertNotNull(nameof(issueToCopyFrom));

            return Observable.Create<IEnumerable<BaseIssueAutoFillFieldViewModel>>(
                observer =>
                {
                    // Collects the history subscription so that disposing the value handed back to
                    // the subscriber tears it down. It is returned at once, while the subscription
                    // itself is added later from the background task.
                    var disposables = new CompositeDisposable();

                    // Build Field Template metadata dependency trees to ensure that the current Issue and the Issue that you are copying from has a template with matching metadata
                    Task.Run(async () =>
                    {
                        // Failures while loading the source templates or building the
                        // compatibility map end in the matching catch. For example, a repeated
                        // template Id in a list tree makes ToDictionary throw. The error is
                        // tracked, no history subscription is made and the observer gets nothing.
                        try
                        {
                            // Current templates are taken from the edit view models in field
                            // order, repeats included; BuildFieldTemplateCompatibilityMap keeps
                            // the first template of each version reference.
                            var currentIssueFieldTemplates = issueFields.Select(f => f.IssueFieldTemplate).ToList();
                            // Fetched asynchronously for the source issue's IssueTemplate. The
                            // await runs inside the Task.Run task, so the Observable.Create
                            // delegate returns the disposables without waiting for it.
                            var issueToCopyFromFieldTemplates = await _issueFieldService.GetIssueFieldTemplatesAsync(issueToCopyFrom.IssueTemplate);
                            // Computed once per subscription and reused by every history emission.
                            // It returns the compatible templates keyed by version reference and,
                            // through the out variable, every current list-template tree node
                            // keyed by template Id, as BuildFieldTemplateCompatibilityMap fills
                            // it.
                            var compatibleIssueFieldTemplatesByVersionReference = BuildFieldTemplateCompatibilityMap(currentIssueFieldTemplates, issueToCopyFromFieldTemplates, out var currentIssueListFieldTemplatesByParentId);

                            // Each emission of the source issue's latest histories rebuilds every
                            // auto-fill view model and behavior from scratch; nothing from an
                            // earlier emission is reused. The 250 ms span is passed to the service
                            // unchanged.
                            _issueFieldService.ObserveIssueFieldLatestHistoryAllTemplates(issueToCopyFrom, TimeSpan.FromMilliseconds(250))
                                .Subscribe(historiesToCopyFrom =>
                                {
                                    // The build runs inside the disposable returned by
                                    // _logger.Time, which is disposed whether the build completes
                                    // or throws.
                                    using (_logger.Time("Settup Autofill fields"))
                                    {
                                        // Any exception during one build is tracked here and that
                                        // emission produces no OnNext. Examples are two histories
                                        // with the same version reference, or a list template
                                        // without a matching edit view model. Because the catch
                                        // sits inside the subscriber, later history emissions are
                                        // still handled.
                                        try
                                        {
                                            // Snapshot of the edit fields, used only for the
                                            // list-field lookups further down.
                                            var issueFieldViewModels = issueFields.ToList();
                                            // Null history entries are dropped and the rest are
                                            // keyed by their template's version reference, which
                                            // is how fields of the two issues are paired. Two
                                            // histories with the same version reference make
                                            // ToDictionary throw, and the surrounding catch
                                            // reports it.
                                            var historiesToCopyFromByFieldVersionReference = historiesToCopyFrom.Values
                                                .ToList()
                                                .Where(x => x != null)
                                                .ToDictionary(h => h.IssueFieldTemplate.VersionReference);

                                            // List used for field construction
                                            var issueFieldAutoFillViewModels = new List<BaseIssueAutoFillFieldViewModel>();

                                            // List of post initialization functions to ensure when fields that sync with other fields like List<T> that the values being synced towards are registered prior to syncing
                                            var postInitializationFunctions = new List<Action>();

                                            // Handle all non-list fields first
                                            foreach (var f in issueFields.Where(f => !(f is IssueEditListFieldViewModel)))
                                            {
                                                // A field with no history in the source leaves
                                                // history null. The checks below treat that the same
                                                // as an empty raw value.
                                                historiesToCopyFromByFieldVersionReference.TryGetValue(f.IssueFieldTemplate.VersionReference, out var history);

                                                // Null means the field may be copied; any non-null
                                                // value is a refusal. The checks run in order, so
                                                // the first reason that applies wins: not editable,
                                                // then no compatible template, then no value. A
                                                // non-editable field with no source history, for
                                                // example, gets the not-editable warning, not the
                                                // no-value one.
                                                IIssueFieldAutoFillBehavior issueFieldAutoFillBehavior = null;

                                                if (!f.IsEditable)
                                                {
                                                    issueFieldAutoFillBehavior = GetUneditableFieldNotCopiableIssueFieldAutoFillBehavior();
                                                }
                                                else if (!compatibleIssueFieldTemplatesByVersionReference.ContainsKey(f.IssueFieldTemplate.VersionReference))
                                                {
                                                    issueFieldAutoFillBehavior = GetNoMatchingFieldNotCopiableIssueFieldAutoFillBehavior();
                                                }
                                                else if (string.IsNullOrEmpty(history?.RawValue)
                                                    && f.IssueFieldTemplate.ContentType != IssueFieldTemplateContentType.Checkbox
                                                    && f.IssueFieldTemplate.ContentType != IssueFieldTemplateContentType.PassFailNa)
                                                {
                                                    // Checkbox and PassFailNa fields skip this refusal
                                                    // because an empty raw value still maps to something
                                                    // to write: the checkbox converter turns it into
                                                    // false, and the PassFailNa converter into a clear.
                                                    issueFieldAutoFillBehavior = GetNoFieldValueNotCopiableIssueFieldAutoFillBehavior();
                                                }

                                                // Map out the Issue Field ViewModels to BaseIssueAutoFillFieldViewModel
                                                if (f is IssueEditCheckboxFieldViewModel issueEditCheckboxFieldViewModel)
                                                {
                                                    // The checkbox state only resets when moving from checked to unchecked. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillCheckboxFieldViewModel fieldViewModel = null;
                                                    
                                                    // The auto-fill view model does not exist yet, so
                                                    // the behavior reaches it through a Lazy over the
                                                    // captured local. That local is assigned by the
                                                    // factory call further down. A Value request made
                                                    // before that assignment would yield null, which is
                                                    // why the behavior's Init is deferred to the
                                                    // post-initialization pass.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        // Arguments, in order: the error tracker, the edit
                                                        // field's current checked state, the source history,
                                                        // and a selector from history to the displayed bool
                                                        // (true for any non-empty raw value). Then come the
                                                        // lazy auto-fill view model and a FieldValueSetter.
                                                        // The setter writes a converted history value into
                                                        // this edit field and receives all edit fields as
                                                        // issueFieldViewModelsToClear.
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, bool>(
                                                            _errorTracker,
                                                            issueEditCheckboxFieldViewModel.IsChecked,
                                                            history,
                                                            h => !string.IsNullOrEmpty(h?.RawValue),
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<bool>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditCheckboxFieldViewModel, bool>(
                                                                input: issueEditCheckboxFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // This is a special case because it there is no history for the field, unless you wish to override the field to a value
                                                                    if (!string.IsNullOrEmpty(h?.RawValue))
                                                                    {
                                                                        // Any non-empty raw value, whatever its text, checks
                                                                        // the box.
                                                                        return ValueWrapper.Set(true);
                                                                    }
                                                                    else
                                                                    {
                                                                        // A null history or empty raw value sets false
                                                                        // rather than clearing, so copying a checkbox always
                                                                        // writes a definite state.
                                                                        return ValueWrapper.Set(false);
                                                                    }
                                                                }));

                                                        // Queued rather than called now, because
                                                        // fieldViewModel is still null here and view models
                                                        // of later fields do not exist yet; the queue runs
                                                        // only after every field has been built.
                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        // Replaces the null so the factory below receives
                                                        // the copiable behavior instead of a refusal.
                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the on/off value
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // For a refused checkbox, the auto-fill view model
                                                            // just mirrors the edit field's current state. This
                                                            // action runs after construction, when
                                                            // fieldViewModel has been assigned.
                                                            fieldViewModel.Value = issueEditCheckboxFieldViewModel.IsChecked; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillCheckboxFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditCreatedDateFieldViewModel issueEditCreatedDateFieldViewModel)
                                                {
                                                    // Created-date, created-by and every read-only kind
                                                    // ignore the behavior chosen above and always get
                                                    // the read-only refusal. The edit field's current
                                                    // value is passed only for display.
                                                    var fieldViewModel = _issueAutoFillCreatedDateFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditCreatedDateFieldViewModel.CreatedDate);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditCreatedByTeamFieldViewModel issueEditCreatedByTeamFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillCreatedByTeamFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditCreatedByTeamFieldViewModel.CreatedByTeam);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditCreatedByUserFieldViewModel issueEditCreatedByUserFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillCreatedByUserFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditCreatedByUserFieldViewModel.CreatedByUser);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditDateFieldViewModel issueEditDateFieldViewModel)
                                                {
                                                    // The date only resets when the date resets. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillDateFieldViewModel fieldViewModel = null;
                                                    // Same two-phase pattern as the checkbox: the
                                                    // behavior is created only when no refusal was
                                                    // chosen, and the view model is built afterwards so
                                                    // the Lazy and the post-init action can reach it.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        // Displayed and current values are the raw strings,
                                                        // while the setter works on DateTime. What the user
                                                        // sees is raw history text, but what gets written
                                                        // comes from the parsed metadata.
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditDateFieldViewModel.Date,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditDateFieldViewModel, DateTime>(
                                                                input: issueEditDateFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // Only date metadata with a value is copied. A null
                                                                    // history, other metadata or an empty Date clears
                                                                    // the edit field instead.
                                                                    if ((h?.MetaData is IDateIssueFieldHistoryMetaData mt) && mt.Date.HasValue)
                                                                    {
                                                                        return ValueWrapper.Set(mt.Date.Value);
                                                                    }

                                                                    return ValueWrapper.Clear<DateTime>();
                                                                }));

                                                        // Deferred like the other copiable fields so Init
                                                        // sees the assigned view model.
                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused date field displays the edit field's
                                                            // current Date string.
                                                            fieldViewModel.Value = issueEditDateFieldViewModel.Date; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillDateFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditDateTimeFieldViewModel issueEditDateTimeFieldViewModel)
                                                {
                                                    // The date only resets when the date resets. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillDateTimeFieldViewModel fieldViewModel = null;
                                                    // Same pattern as the date field, with DateTime
                                                    // metadata and the edit field's DateTime string.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditDateTimeFieldViewModel.DateTime,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditDateTimeFieldViewModel, DateTime>(
                                                                input: issueEditDateTimeFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // Requires date-time metadata with a value; anything
                                                                    // else, including a null history, becomes a clear.
                                                                    if ((h?.MetaData is IDateTimeIssueFieldHistoryMetaData mt) && mt.DateTime.HasValue)
                                                                    {
                                                                        return ValueWrapper.Set(mt.DateTime.Value);
                                                                    }

                                                                    return ValueWrapper.Clear<DateTime>();
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused date-time field shows the edit field's
                                                            // current DateTime string.
                                                            fieldViewModel.Value = issueEditDateTimeFieldViewModel.DateTime; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillDateTimeFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditDecimalFieldViewModel issueEditDecimalFieldViewModel)
                                                {
                                                    // The decimal only resets when cleared out. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillDecimalFieldViewModel fieldViewModel = null;
                                                    // Decimal fields follow the same pattern; display
                                                    // uses the raw string, the setter a decimal.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditDecimalFieldViewModel.Value,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditDecimalFieldViewModel, decimal>(
                                                                input: issueEditDecimalFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // Parsing is delegated to the template helper with
                                                                    // this field's own template, and a value it cannot
                                                                    // extract clears the field. The lambda captures the
                                                                    // loop variable f, which in C# is a fresh variable
                                                                    // on each foreach iteration, so every converter uses
                                                                    // its own field's template.
                                                                    return !_issueFieldTemplateHelper.TryExtractFieldHistoryValue(f.IssueFieldTemplate, h, out decimal val) ? ValueWrapper.Clear<decimal>() : ValueWrapper.Set(val);
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused decimal field shows the edit field's
                                                            // current string Value.
                                                            fieldViewModel.Value = issueEditDecimalFieldViewModel.Value; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillDecimalFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditImageFieldViewModel issueEditImageFieldViewModel)
                                                {
                                                    // Image fields always get the cannot-fill-type
                                                    // refusal, even when editable and compatible; the
                                                    // edit field's async loader is passed for display.
                                                    var fieldViewModel = _issueAutoFillImageFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetIncompatibleFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditImageFieldViewModel.AsyncImageLoader);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditIntegerFieldViewModel issueEditIntegerFieldViewModel)
                                                {
                                                    // The integer only resets when cleared out. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillIntegerFieldViewModel fieldViewModel = null;
                                                    // Integer fields follow the same pattern as decimal
                                                    // fields.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditIntegerFieldViewModel.Value,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditIntegerFieldViewModel, int>(
                                                                input: issueEditIntegerFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // A value that fails extraction becomes a clear, not
                                                                    // zero, even though the out variable holds the int
                                                                    // default.
                                                                    return !_issueFieldTemplateHelper.TryExtractFieldHistoryValue(f.IssueFieldTemplate, h, out int val) ? ValueWrapper.Clear<int>() : ValueWrapper.Set(val);
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused integer field shows the edit field's
                                                            // current string Value.
                                                            fieldViewModel.Value = issueEditIntegerFieldViewModel.Value; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillIntegerFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditLinkFieldViewModel issueEditLinkFieldViewModel)
                                                {
                                                    // Link fields are refused the same way as image
                                                    // fields; their current Value is only displayed.
                                                    var fieldViewModel = _issueAutoFillLinkFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetIncompatibleFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditLinkFieldViewModel.Value);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditPassFailNaFieldViewModel issueEditPassFailNaFieldViewModel)
                                                {
                                                    // The PassFailNA only resets when cleared out. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillPassFailNaFieldViewModel fieldViewModel = null;
                                                    // PassFailNa fields can reach this point with an
                                                    // empty source value, because they are exempt from
                                                    // the no-value refusal.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        // Unlike the string kinds, the displayed value is
                                                        // the PassFailNa enum. A history of the pass/fail/NA
                                                        // type has its Value converted with
                                                        // ToPresentationEnumType; any other history, null
                                                        // included, shows None.
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, PassFailNa>(
                                                            _errorTracker,
                                                            issueEditPassFailNaFieldViewModel.Value,
                                                            history,
                                                            h => (h is IPassFailNaIssueFieldHistory hp) ? hp.Value.ToPresentationEnumType() : PassFailNa.None,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<PassFailNa>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditPassFailNaFieldViewModel, string>(
                                                                input: issueEditPassFailNaFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // The raw value string itself is written when the
                                                                    // metadata is of the pass/fail/NA kind and the raw
                                                                    // value is non-empty; otherwise the field is
                                                                    // cleared.
                                                                    return (h.MetaData is IPassFailNaIssueFieldHistoryMetaData hm) && !string.IsNullOrEmpty(h.RawValue) ? ValueWrapper.Set(h.RawValue) : ValueWrapper.Clear<string>();
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused PassFailNa field shows the edit field's
                                                            // current enum Value.
                                                            fieldViewModel.Value = issueEditPassFailNaFieldViewModel.Value; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillPassFailNaFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyDateFieldViewModel issueEditReadOnlyDateFieldViewModel)
                                                {
                                                    // Each read-only kind from here on is built the same
                                                    // way, differing only in which current value of the
                                                    // edit field is displayed.
                                                    var fieldViewModel = _issueAutoFillReadOnlyDateFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyDateFieldViewModel.Date);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyDateTimeFieldViewModel issueEditReadOnlyDateTimeFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillReadOnlyDateTimeFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyDateTimeFieldViewModel.DateTime);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyDecimalFieldViewModel issueEditReadOnlyDecimalFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillReadOnlyDecimalFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyDecimalFieldViewModel.Value);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyImageFieldViewModel issueEditReadOnlyImageFieldViewModel)
                                                {
                                                    // Image may be null, in which case a null loader
                                                    // reaches the factory.
                                                    var fieldViewModel = _issueAutoFillReadOnlyImageFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyImageFieldViewModel.Image?.AsyncResourceLoader);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyIntegerFieldViewModel issueEditReadOnlyIntegerFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillReadOnlyIntegerFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyIntegerFieldViewModel.Value);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyTextFieldViewModel issueEditReadOnlyTextFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillReadOnlyTextFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyTextFieldViewModel.Text);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditReadOnlyTimeFieldViewModel issueEditReadOnlyTimeFieldViewModel)
                                                {
                                                    var fieldViewModel = _issueAutoFillReadOnlyTimeFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditReadOnlyTimeFieldViewModel.Time);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditSignatureFieldViewModel issueEditSignatureFieldViewModel)
                                                {
                                                    // Signature fields, like image fields, are never
                                                    // copied; the edit field's async signature loader is
                                                    // passed for display.
                                                    var fieldViewModel = _issueAutoFillSignatureFieldViewModelFactory(
                                                        f.IssueFieldTemplate,
                                                        GetIncompatibleFieldNotCopiableIssueFieldAutoFillBehavior(),
                                                        f.IsEditable,
                                                        issueEditSignatureFieldViewModel.AsyncSignatureLoader);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditTeamListFieldViewModel issueEditTeamListFieldViewModel)
                                                {
                                                    // The list only resets when cleared out. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillTeamListFieldViewModel fieldViewModel = null;
                                                    // Team lists follow the same pattern; display uses
                                                    // the raw string and the setter writes a team id.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditTeamListFieldViewModel.Team,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditTeamListFieldViewModel, string>(
                                                                input: issueEditTeamListFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // The team id from the metadata is what gets
                                                                    // written. An empty id, other metadata or a null
                                                                    // history clears the field.
                                                                    if ((h?.MetaData is ITeamListIssueFieldHistoryMetaData mt) && !string.IsNullOrEmpty(mt.TeamId))
                                                                    {
                                                                        return ValueWrapper.Set(mt.TeamId);
                                                                    }

                                                                    return ValueWrapper.Clear<string>();
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused team list shows the edit field's current
                                                            // Team.
                                                            fieldViewModel.Value = issueEditTeamListFieldViewModel.Team; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillTeamListFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditTextFieldViewModel issueEditTextFieldViewModel)
                                                {
                                                    // The date only resets when the date resets. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillTextFieldViewModel fieldViewModel = null;
                                                    // Text fields read and mirror PropertyContainer.Text
                                                    // rather than a top-level property of the edit view
                                                    // model.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditTextFieldViewModel.PropertyContainer.Text,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditTextFieldViewModel, string>(
                                                                input: issueEditTextFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // Text metadata is required only as a type check;
                                                                    // the raw value itself is written, and an empty one
                                                                    // clears the field.
                                                                    return (h?.MetaData is ITextIssueFieldHistoryMetaData ht) && !string.IsNullOrEmpty(h.RawValue) ? ValueWrapper.Set(h.RawValue) : ValueWrapper.Clear<string>();
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused text field shows the edit field's
                                                            // current PropertyContainer.Text.
                                                            fieldViewModel.Value = issueEditTextFieldViewModel.PropertyContainer.Text; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillTextFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditTimeFieldViewModel issueEditTimeFieldViewModel)
                                                {
                                                    // The date only resets when the date resets. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillTimeFieldViewModel fieldViewModel = null;
                                                    // Time fields follow the date pattern, with time
                                                    // metadata and the edit field's Time string.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditTimeFieldViewModel.Time,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditTimeFieldViewModel, DateTime>(
                                                                input: issueEditTimeFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // Requires time metadata with a value; otherwise the
                                                                    // field is cleared.
                                                                    if ((h?.MetaData is ITimeIssueFieldHistoryMetaData mt) && mt.Time.HasValue)
                                                                    {
                                                                        return ValueWrapper.Set(mt.Time.Value);
                                                                    }

                                                                    return ValueWrapper.Clear<DateTime>();
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the date
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused time field shows the edit field's
                                                            // current Time string.
                                                            fieldViewModel.Value = issueEditTimeFieldViewModel.Time; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillTimeFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else if (f is IssueEditUserListFieldViewModel issueEditUserListFieldViewModel)
                                                {
                                                    // The list only resets when cleared out. This will ensure that the Field is always sync'ed with the current value
                                                    IssueAutoFillUserListFieldViewModel fieldViewModel = null;
                                                    // User lists follow the team-list pattern, writing a
                                                    // user id.
                                                    if (issueFieldAutoFillBehavior == null)
                                                    {
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                            _errorTracker,
                                                            issueEditUserListFieldViewModel.User,
                                                            history,
                                                            h => h?.RawValue,
                                                            new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => fieldViewModel),
                                                            new FieldValueSetter<IssueEditUserListFieldViewModel, string>(
                                                                input: issueEditUserListFieldViewModel,
                                                                issueFieldViewModelsToClear: issueFields,
                                                                resolver: _issueFieldValueSetterResolver,
                                                                fromCopyableHistoryValueConverter: h =>
                                                                {
                                                                    // The user id from the metadata is written. A
                                                                    // missing id, other metadata or a null history
                                                                    // clears the field.
                                                                    return (h?.MetaData is IUserListIssueFieldHistoryMetaData ht) && !string.IsNullOrEmpty(ht.UserId) ? ValueWrapper.Set(ht.UserId) : ValueWrapper.Clear<string>();
                                                                }));

                                                        postInitializationFunctions.Add(() => copiableFieldBehavior.Init(false));

                                                        issueFieldAutoFillBehavior = copiableFieldBehavior;
                                                    }
                                                    else
                                                    {
                                                        // Post auto-fill behavior initalization, you may update the user
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            // A refused user list shows the edit field's current
                                                            // User.
                                                            fieldViewModel.Value = issueEditUserListFieldViewModel.User; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Build the fieldViewModel
                                                    fieldViewModel = _issueAutoFillUserListFieldViewModelFactory(f.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, f.IsEditable);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                                else
                                                {
                                                    // Unrecognised edit field kinds are logged and get
                                                    // no auto-fill view model, so the emitted list can
                                                    // be shorter than the input. The type tests run in
                                                    // order, so a subtype of a class tested earlier is
                                                    // handled by the earlier branch.
                                                    _logger.Warn($"Unknown BaseIssueEditFieldViewModel: {f?.GetType().Name}");
                                                }
                                            }

                                            // Register List fields next so that they have the references to the registered parent view models
                                            var currentIssueListFieldTemplates = currentIssueListFieldTemplatesByParentId.Values.ToList();
                                            // When the current issue has no list-template nodes,
                                            // this whole phase is skipped.
                                            if (currentIssueListFieldTemplates.Any())
                                            {
                                                // Filled by the loop further down, with one entry
                                                // per list view model keyed by template Id. The
                                                // copiable list behaviors look up their view model
                                                // here lazily, so those lookups only succeed after
                                                // that loop has run.
                                                var issueAutoFillListFieldViewModelByIssueFieldTemplateId = new Dictionary<string, IssueAutoFillListFieldViewModel>();
                                                // Only roots are walked, because each root's tree
                                                // produces one behavior shared by the tree's
                                                // editable fields.
                                                var rootListFieldTemplateNodes = currentIssueListFieldTemplates.Where(n => n.IsRoot).ToList();
                                                // List edit view models are picked by their
                                                // template's ContentType. The two indexes below keep
                                                // the first view model when a version reference or
                                                // template Id repeats.
                                                var currentListFieldViewModels = issueFieldViewModels.Where(f => f.IssueFieldTemplate.ContentType == IssueFieldTemplateContentType.List).ToList();
                                                var currentListFieldViewModelByVersionReference = currentListFieldViewModels.DistinctBy(w => w.IssueFieldTemplate.VersionReference).ToDictionary(w => w.IssueFieldTemplate.VersionReference, w => w);
                                                var currentListFieldViewModelByTemplateId = currentListFieldViewModels.DistinctBy(w => w.IssueFieldTemplate.Id).ToDictionary(w => w.IssueFieldTemplate.Id, w => w);

                                                // Each root template tree is mirrored into a tree of
                                                // edit view models by looking up every node's
                                                // version reference. A template node without a list
                                                // edit view model makes the indexer throw, which
                                                // ends this build through the catch. The result maps
                                                // each root template Id to its tree's shared
                                                // behavior.
                                                var issueAutoFillListFieldViewModelByParentId = rootListFieldTemplateNodes
                                                .Select(rootListFieldNode => rootListFieldNode.Transform(n => currentListFieldViewModelByVersionReference[n.VersionReference]))
                                                .ToDictionary<TreeNode<BaseIssueEditFieldViewModel>, string, IIssueFieldAutoFillBehavior>(node => node.Data.IssueFieldTemplate.Id, node =>
                                                {
                                                    // Attempt to find the value(s) to copy, any parent currently found in the heirarchy is locked (not editable, now copiable)
                                                    var editableListFieldViewModels = node.Where(n => n.Data.IsEditable).ToList();
                                                    // If no node anywhere in the tree is editable, the
                                                    // whole tree is refused as not editable.
                                                    if (!editableListFieldViewModels.Any())
                                                    {
                                                        return GetUneditableFieldNotCopiableIssueFieldAutoFillBehavior();
                                                    }

                                                    // Verify that all field in the preset match in order
                                                    if (node.Any(n => !compatibleIssueFieldTemplatesByVersionReference.ContainsKey(n.Data.IssueFieldTemplate.VersionReference)))
                                                    {
                                                        // One node of the tree lacking a compatible template
                                                        // refuses the entire tree, editable or not, so a
                                                        // list hierarchy is copied all or nothing.
                                                        return GetNoMatchingFieldNotCopiableIssueFieldAutoFillBehavior();
                                                    }

                                                    // Find the first value that is capable of copying in heirarchy order
                                                    var incompatibleListFieldViewModels = editableListFieldViewModels.Where(n =>
                                                    {
                                                        // Each editable node's source history is checked
                                                        // against the current root's preset and against any
                                                        // locked parent's current selection.
                                                        var vm = n.Data;
                                                        historiesToCopyFromByFieldVersionReference.TryGetValue(vm.IssueFieldTemplate.VersionReference, out var history);
                                                        // A node with an empty source history counts as
                                                        // compatible, so levels with nothing to copy never
                                                        // block the tree.
                                                        return !FieldHistoryIsCompatibleWithListFieldTemplatePreset(vm, history, currentIssueListFieldTemplatesByParentId, currentListFieldViewModelByTemplateId);
                                                    });
                                                    // One incompatible editable node refuses the whole
                                                    // tree. Any stops at the first incompatible node, so
                                                    // later nodes are not checked.
                                                    if (incompatibleListFieldViewModels.Any())
                                                    {
                                                        return GetIncompatibleListPresetValueNotCopiableIssueFieldAutoFillBehavior();
                                                    }

                                                    // Editable nodes are ordered by Level. Select is
                                                    // deferred, so the per-level behaviors are created
                                                    // when the composite enumerates the sequence, not at
                                                    // this point.
                                                    var copiableBehaviors = editableListFieldViewModels
                                                    .OrderBy(n => n.Level)
                                                    .Select(n =>
                                                    {
                                                        // The list edit view model behind this node; its
                                                        // template Id keys the lazy view-model lookup below.
                                                        var vm = n.Data as IssueEditListFieldViewModel;
                                                        historiesToCopyFromByFieldVersionReference.TryGetValue(vm.IssueFieldTemplate.VersionReference, out var history);

                                                        // Each editable level gets its own copiable
                                                        // behavior. Display and current value are the raw
                                                        // strings, while the setter writes the list of item
                                                        // ids.
                                                        var copiableFieldBehavior = new CopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                                _errorTracker,
                                                                vm.Value,
                                                                history,
                                                                h => h?.RawValue,
                                                                new Lazy<BaseIssueAutoFillFieldViewModel<string>>(() => issueAutoFillListFieldViewModelByIssueFieldTemplateId[vm.IssueFieldTemplate.Id]),
                                                                new FieldValueSetter<IssueEditListFieldViewModel, IEnumerable<string>>(
                                                                    input: vm,
                                                                    issueFieldViewModelsToClear: issueFields,
                                                                    resolver: _issueFieldValueSetterResolver,
                                                                    fromCopyableHistoryValueConverter: h =>
                                                                    {
                                                                        // Only a non-empty item list from list history
                                                                        // metadata is written; other metadata, or a null or
                                                                        // empty Items, clears the field instead.
                                                                        if (h.MetaData is IListIssueFieldHistoryMetaData mt && mt.Items?.Any() == true)
                                                                        {
                                                                            return ValueWrapper.Set<IEnumerable<string>>(mt.Items);
                                                                        }

                                                                        return ValueWrapper.Clear<IEnumerable<string>>();
                                                                    }));

                                                        return copiableFieldBehavior;
                                                    });

                                                    // The composite wraps the per-level behaviors so the
                                                    // tree is copied as one unit. Every editable list
                                                    // field of the tree receives this same instance.
                                                    return new CompositeCopiableIssueFieldAutoFillBehavior<IIssueFieldHistory, string>(
                                                    _errorTracker,
                                                        copiableBehaviors);
                                                });

                                                // One auto-fill view model is built per distinct
                                                // list version reference.
                                                foreach (var issueEditListFieldViewModel in currentListFieldViewModelByVersionReference.Values)
                                                {
                                                    IssueAutoFillListFieldViewModel fieldViewModel = null;
                                                    // An editable field takes its tree's shared
                                                    // behavior, found by walking parent links up to the
                                                    // root template. That root's Id must be a key of the
                                                    // root map, otherwise the indexer throws and the
                                                    // build ends in the catch. Non-editable fields each
                                                    // get their own not-editable refusal, even inside a
                                                    // copiable tree.
                                                    var issueFieldAutoFillBehavior = issueEditListFieldViewModel.IsEditable ? issueAutoFillListFieldViewModelByParentId[GetListRootFieldTemplate(issueEditListFieldViewModel.IssueFieldTemplate).Id]
                                                        : GetUneditableFieldNotCopiableIssueFieldAutoFillBehavior();

                                                    // Create empty viewmodel due to sync loop issue. Sync(enumerable) loops into Child sync(select value) loops into parent sync; resulting in sync loop
                                                    // Child.PostInitFunc(Sync(Enumerable [Child]) --> Enumerable.PostInitFunc(Sync(SelectValue(Child))) --> Child.PostInitFunc(Sync(Enumerable [Child]))

                                                    // By creating an instance empty prior to assignment we can elimate this issue

                                                    if (issueFieldAutoFillBehavior is IInitializableIssueFieldAutoFillBehavior initPostInitBehavior)
                                                    {
                                                        // Because editable fields of a tree share one
                                                        // behavior, Init(false) is queued once per such
                                                        // field on the same instance. For example, an
                                                        // editable parent and an editable child queue two
                                                        // calls on one composite.
                                                        postInitializationFunctions.Add(() => initPostInitBehavior.Init(false));
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the view model mirrors the edit field's
                                                        // current list value once everything is built. The
                                                        // as cast yields null for a view model that is not
                                                        // IssueEditListFieldViewModel, and ?. then assigns
                                                        // null.
                                                        postInitializationFunctions.Add(() =>
                                                        {
                                                            fieldViewModel.Value = (issueEditListFieldViewModel as IssueEditListFieldViewModel)?.Value; // Set the value to the bound ViewModel to ensure it is refreshed when selected
                                                        });
                                                    }

                                                    // Built after its post-init action is queued but
                                                    // before any action runs, so the captured
                                                    // fieldViewModel is set by the time the action
                                                    // executes.
                                                    fieldViewModel = _issueAutoFillListFieldViewModelFactory(issueEditListFieldViewModel.IssueFieldTemplate,
                                                        issueFieldAutoFillBehavior, issueEditListFieldViewModel.IsEditable);

                                                    // Registered by template Id so the copiable
                                                    // behaviors' Lazy lookups resolve. Add throws if two
                                                    // list view models with different version references
                                                    // share a template Id, ending this build through the
                                                    // catch.
                                                    issueAutoFillListFieldViewModelByIssueFieldTemplateId.Add(issueEditListFieldViewModel.IssueFieldTemplate.Id, fieldViewModel);

                                                    issueFieldAutoFillViewModels.Add(fieldViewModel);
                                                }
                                            }

                                            // Post view model generation, we will call all the post initializations in order
                                            foreach (var postInitializationFunction in postInitializationFunctions)
                                            {
                                                // Runs in queue order: non-list fields first, in
                                                // field order, then list fields. This order ensures
                                                // every Lazy target and dictionary entry exists
                                                // before any Init or value assignment reads it.
                                                postInitializationFunction();
                                            }

                                            // Issue new set in the subscription
                                            observer.OnNext(issueFieldAutoFillViewModels);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed rebuild emits nothing, so subscribers are
                                            // left with the set they last received, if any.
                                            _errorTracker.NotifyAndTrackError(ex);
                                        }
                                    }
                                })
                                .DisposeWith(disposables);
                        }
                        catch (Exception e)
                        {
                            // Errors caught here happen before the history subscription exists, so
                            // this subscription never emits.
                            _errorTracker.NotifyAndTrackError(e);
                        }
                    });

                    // Returned while the background task is still running; the history
                    // subscription added to it later is disposed together with it.
                    return disposables;
                });
        }

        #region Helpers

        /// <summary>
        /// Decides which current fields can receive values from the source issue. A current
        /// template is kept, keyed by version reference and paired with the source template of the
        /// same reference, when both share ContentType and DataType. Their list trees must also
        /// compare equal when both have list metadata, and their metadata otherwise. The out
        /// dictionary indexes every current list-tree node by template Id. Example: a current field
        /// whose counterpart differs in metadata other than Weighting is left out and later gets
        /// the no-matching refusal.
        /// </summary>
        private IDictionary<string, (IIssueFieldTemplate current, IIssueFieldTemplate issueToCopyFrom)> BuildFieldTemplateCompatibilityMap(IEnumerable<IIssueFieldTemplate> currentIssueFieldTemplates, IEnumerable<IIssueFieldTemplate> issueToCopyFromFieldTemplates, out IDictionary<string, TreeNode<IIssueFieldTemplate>> currentIssueListFieldTemplatesByTemplateId)
        {
            // Handle Field template metadata matching
            var currentIssueFieldTemplatesByVersionReference = currentIssueFieldTemplates
                .DistinctBy(t => t.VersionReference)
                  .ToDictionary(
                    t => t.VersionReference,
                    t => t);
            
            // Repeated version references keep the first template on each side, matching the
            // current side above.
            var issueToCopyFromFieldTemplatesByVersionReference = issueToCopyFromFieldTemplates
                .DistinctBy(t => t.VersionReference)
                  .ToDictionary(
                    t => t.VersionReference,
                    t => t);

            // Every node of every list tree built from the current templates, keyed by template
            // Id; a repeated Id makes ToDictionary throw, and the caller's catch reports it. It is
            // copied to the out parameter afterwards because an out parameter cannot be used
            // inside the lambda below.
            var _currentIssueListFieldTemplatesByTemplateId = currentIssueFieldTemplates.BuildListFieldTrees().SelectMany(rootNode => rootNode).ToDictionary(n => n.Data.Id, n => n);
            currentIssueListFieldTemplatesByTemplateId = _currentIssueListFieldTemplatesByTemplateId;
            
            // The same index for the source issue's templates, used only for the tree comparison.
            var issueToCopyFromListFieldTemplatesByTemplateId = issueToCopyFromFieldTemplates.BuildListFieldTrees().SelectMany(rootNode => rootNode).ToDictionary(n => n.Data.Id, n => n);

            // Tree comparer built from a comparer on template Id and an equality based on
            // FieldTemplateMetaAreEqual; TreeNodeEqualityComparer decides how the two are applied
            // across the trees.
            var listFieldTreeNodeEqualityComparer = new TreeNodeEqualityComparer<IIssueFieldTemplate>(
                    LambdaComparer.Create<IIssueFieldTemplate, string>(t => t.Id),
                    LambdaEqualityComparer.Create<IIssueFieldTemplate>(FieldTemplateMetaAreEqual));

            var fieldMetaMap = currentIssueFieldTemplatesByVersionReference
                .Where(kvp =>
                {
                    // Find the issue to copy field template using the same vesion reference identifier
                    var issueToCopyFieldTemplateVersionReference = kvp.Key;
                    // The key is the current field's version reference; a current field with no
                    // source template under the same reference is dropped.
                    if (!issueToCopyFromFieldTemplatesByVersionReference.TryGetValue(issueToCopyFieldTemplateVersionReference, out var issueToCopyFieldTemplate))
                    {
                        return false;
                    }

                    var currentIssueFieldTemplate = kvp.Value;
                    // Content type and data type must both agree before any metadata is compared.
                    if (currentIssueFieldTemplate.ContentType != issueToCopyFieldTemplate.ContentType ||
                        currentIssueFieldTemplate.DataType != issueToCopyFieldTemplate.DataType)
                    {
                        return false;
                    }

                    // List field type needs to match the root node
                    if (currentIssueFieldTemplate.MetaData is IListFieldTemplateMetaData && issueToCopyFieldTemplate.MetaData is IListFieldTemplateMetaData)
                    {
                        // Each list template's node is looked up by Id in its own issue's index,
                        // and a node missing on either side excludes the field.
                        var currentListFieldTemplateTreeNode = GetListFieldTemplateTreeNode(currentIssueFieldTemplate, _currentIssueListFieldTemplatesByTemplateId);
                        var issueToCopyFieldTemplateTreeNode = GetListFieldTemplateTreeNode(issueToCopyFieldTemplate, issueToCopyFromListFieldTemplatesByTemplateId);

                        if (currentListFieldTemplateTreeNode == null || issueToCopyFieldTemplateTreeNode == null)
                        {
                            return false;
                        }

                        // Comparison is made on the tree nodes with the comparer above rather than
                        // on the templates alone.
                        if (!listFieldTreeNodeEqualityComparer.Equals(currentListFieldTemplateTreeNode, issueToCopyFieldTemplateTreeNode))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Non-list templates, and pairs where only one side has list metadata,
                        // fall through to the flat metadata comparison.
                        if (!FieldTemplateMetaAreEqual(currentIssueFieldTemplate, issueToCopyFieldTemplate))
                        {
                            return false;
                        }
                    }

                    return true;
                })
                .ToDictionary(
                    kvp => kvp.Key, // Identifier for the current issue field
                    kvp =>
                    {
                        // The source template is read again by key; the filter above has already
                        // found it, so the lookup cannot miss.
                        return (kvp.Value, issueToCopyFromFieldTemplatesByVersionReference[kvp.Key]);
                    });

            return fieldMetaMap;
        }

        /// <summary>
        /// Looks a list-template node up by template Id in the given index and returns null when
        /// that Id is not present.
        /// </summary>
        private TreeNode<IIssueFieldTemplate> GetListFieldTemplateTreeNode(IIssueFieldTemplate fieldTemplate, IDictionary<string, TreeNode<IIssueFieldTemplate>> dictionary)
        {
            if (dictionary.TryGetValue(fieldTemplate?.Id, out var node))
            {
                return node;
            }

            return null;
        }

        /// <summary>
        /// Walks ParentIssueFieldTemplate links upward and returns the topmost template reached.
        /// Example: child C whose parent is B, whose parent is A, returns A. A root list template,
        /// or a template without list metadata, returns itself, and a null input returns null.
        /// </summary>
        private IIssueFieldTemplate GetListRootFieldTemplate(IIssueFieldTemplate node)
        {
            var current = node;
            IIssueFieldTemplate lastNotNull = current;

            // The loop stops at a template with no list metadata or no parent, so lastNotNull ends
            // as the last template of the chain.
            while (current != null)
            {
                lastNotNull = current;
                current = (current.MetaData as IListFieldTemplateMetaData)?.ParentIssueFieldTemplate;
            }

            return lastNotNull;
        }

        /// <summary>
        /// Treats two templates' metadata as equal when both metadata objects have the same runtime
        /// type and their ToDictionary pairs match once Weighting and ParentIssueFieldTemplate are
        /// removed. Any exception inside the comparison yields false.
        /// </summary>
        private bool FieldTemplateMetaAreEqual(IIssueFieldTemplate issueFieldTemplateA, IIssueFieldTemplate issueFieldTemplateB)
        {
            var metaA = issueFieldTemplateA.MetaData;
            var metaB = issueFieldTemplateB.MetaData;

            // Metadata of different classes never match, whatever their contents.
            if (metaA.GetType() != metaB.GetType())
            {
                return false;
            }

            try
            {
                // Do not consider the weighting OR parent data a factor in the matching
                var fieldTemplateMetaDataToIgnore = new HashSet<string>() { "Weighting", nameof(IListFieldTemplateMetaData.ParentIssueFieldTemplate) };

                // Validate that they contain the same data except for the ones above
                var metaADataSorted = metaA.ToDictionary().Where(kvp => !fieldTemplateMetaDataToIgnore.Contains(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                // Both sides are filtered the same way and nothing is sorted. SequenceEqual below
                // compares pairs position by position in the order the dictionaries enumerate
                // them, and a different number of remaining keys alone makes them unequal.
                var metaBDataSorted = metaB.ToDictionary().Where(kvp => !fieldTemplateMetaDataToIgnore.Contains(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // Each pair needs equal keys and equal JSON serialisations of the values, so
                // collections compare by contents and order. For example, two separate option
                // lists ["Yes","No"] serialise to the same text and match, while ["No","Yes"] does
                // not.
                return metaADataSorted.SequenceEqual(metaBDataSorted, LambdaEqualityComparer.Create<KeyValuePair<string, object>>(
                    (kvp1, kvp2) =>
                    {
                        // Handle comparing of complex lists etc: each template's metadata is read anew, so a
                        // list (a checkbox's options) is compared by its serialized data
                        return kvp1.Key.Equals(kvp2.Key) && Newtonsoft.Json.JsonConvert.SerializeObject(kvp1.Value) == Newtonsoft.Json.JsonConvert.SerializeObject(kvp2.Value);
                    }));
            }
            catch
            {
                // Something wrong happened attempting to serialize data
                return false;
            }
        }

        /// <summary>
        /// Refusal for fields the user cannot edit. Each refusal helper builds a new
        /// NotCopiableIssueFieldAutoFillBehavior from the error tracker, the snackbar service and
        /// configuration factory, and a localised warning message. No instance is cached, so every
        /// call returns a separate object.
        /// </summary>
        private INotCopiableIssueFieldAutoFillBehavior GetUneditableFieldNotCopiableIssueFieldAutoFillBehavior()
        {
            return new NotCopiableIssueFieldAutoFillBehavior(
            _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                global::Presentation.Resources.i18n.Strings.AutoFillNotEditableFieldWarningMessage
                );
        }

        /// <summary>
        /// Refusal when the current field has no compatible template in the source issue, or, for
        /// lists, when any node of the tree lacks one.
        /// </summary>
        private INotCopiableIssueFieldAutoFillBehavior GetNoMatchingFieldNotCopiableIssueFieldAutoFillBehavior()
        {
            return new NotCopiableIssueFieldAutoFillBehavior(
            _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                global::Presentation.Resources.i18n.Strings.AutoFillNoMatchingFieldWarningMessage
                );
        }

        /// <summary>
        /// Refusal for an editable, compatible non-list field whose source history has an empty raw
        /// value; checkbox and PassFailNa fields never get it.
        /// </summary>
        private INotCopiableIssueFieldAutoFillBehavior GetNoFieldValueNotCopiableIssueFieldAutoFillBehavior()
        {
            return new NotCopiableIssueFieldAutoFillBehavior(
            _errorTracker, 
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                global::Presentation.Resources.i18n.Strings.AutoFillNoFieldValueWarningMessage
                );
        }

        /// <summary>
        /// Refusal given to image, link and signature fields, whatever their editability or
        /// compatibility.
        /// </summary>
        private INotCopiableIssueFieldAutoFillBehavior GetIncompatibleFieldNotCopiableIssueFieldAutoFillBehavior()
        {
            return new NotCopiableIssueFieldAutoFillBehavior(
            _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                global::Presentation.Resources.i18n.Strings.AutoFillCannotFillFieldTypeWarningMessage
                );
        }

        /// <summary>
        /// Refusal for a list tree in which some editable field's source path does not fit the
        /// current preset or a locked parent's selection.
        /// </summary>
        private INotCopiableIssueFieldAutoFillBehavior GetIncompatibleListPresetValueNotCopiableIssueFieldAutoFillBehavior()
        {
            return new NotCopiableIssueFieldAutoFillBehavior(
            _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                global::Presentation.Resources.i18n.Strings.AutoFillIncompatibleListPresetValueWarningMessage
                );
        }

        /// <summary>
        /// Refusal given to created and read-only fields, whatever their editability or
        /// compatibility.
        /// </summary>
        private INotCopiableIssueFieldAutoFillBehavior GetReadOnlyFieldNotCopiableIssueFieldAutoFillBehavior()
        {
            return new NotCopiableIssueFieldAutoFillBehavior(
                _errorTracker,
                _snackbarMessageService,
                _snackbarMessageConfigurationFactory,
                global::Presentation.Resources.i18n.Strings.AutoFillCannotFillReadOnlyFieldWarningMessage
                );
        }

        /// <summary>
        /// Checks whether a list field's source history could be applied to the current list field.
        /// It returns true when there is nothing to copy. Otherwise the history's item path must
        /// continue any locked parent's current selection and exist as a path in the preset of the
        /// current tree's root template. It returns false when the history is not list history, the
        /// field has no node in the current tree index, or the root has no preset.
        /// </summary>
        private bool FieldHistoryIsCompatibleWithListFieldTemplatePreset(BaseIssueEditFieldViewModel currenIssueFieldViewModel, IIssueFieldHistory issueFieldHistoryToCopyFrom, IDictionary<string, TreeNode<IIssueFieldTemplate>> currentIssueListFieldTemplatesByTemplateId, IDictionary<string, BaseIssueEditFieldViewModel> currentIssueFieldViewModelsIndexedByTemplateId)
        {
            // No raw value means nothing will be copied, so the field never blocks its tree.
            if (string.IsNullOrEmpty(issueFieldHistoryToCopyFrom?.RawValue))
            {
                return true;
            }

            // Both conditions must hold to continue; otherwise the method falls through to the
            // final false.
            if (issueFieldHistoryToCopyFrom.MetaData is IListIssueFieldHistoryMetaData listFieldHistoryMetaData && currentIssueListFieldTemplatesByTemplateId.TryGetValue(currenIssueFieldViewModel.IssueFieldTemplate.Id, out var currentIssueListFieldTemplateTreeNode))
            {
                // A null item list is treated as empty.
                var historyValue = listFieldHistoryMetaData.Items ?? Enumerable.Empty<string>();
                if (historyValue.Any() == false)
                {
                    return true; // No need to compare
                }

                // Does the field template have a list field parent? If so we can find if the list field is a child or not of the parent
                var currentListFieldTemplate = currenIssueFieldViewModel.IssueFieldTemplate.MetaData as IListFieldTemplateMetaData;
                // Only a parent that the current field's list metadata links to, and that is
                // present among the current list view models, is checked.
                if (currentListFieldTemplate != null && currentListFieldTemplate.ParentIssueFieldTemplate != null && currentIssueFieldViewModelsIndexedByTemplateId.TryGetValue(currentListFieldTemplate.ParentIssueFieldTemplate.Id, out var parentIssueFieldViewModel))
                {
                    // The history length should match the length of the parents id's list
                    if (parentIssueFieldViewModel is IssueEditListFieldViewModel parentIssueEditListFieldViewModel && parentIssueEditListFieldViewModel.IsEditable == false)
                    {
                        // A locked parent's selected path must equal the history path without its
                        // last item. Example: a child history [A, B, C] requires the parent path
                        // [A, B], so a parent path [A, X] returns false. A null parent path counts
                        // as empty, which matches only a one-item history. An editable parent is
                        // not checked.
                        var parentValue = parentIssueEditListFieldViewModel.PropertyContainer.SelectedValuePath ?? Enumerable.Empty<string>();

                        if(parentValue.SequenceEqual(historyValue.SkipLast(1)) == false)
                        {
                            return false;
                        }
                    }
                }

                // If we get here now we need to compare the value path of the presetValue to the history value
                var fieldTemplate = currentIssueListFieldTemplateTreeNode.GetRoot().Data;
                // The preset comes from the root of the current field's tree, not from the field
                // itself, so every level of a hierarchy is checked against the same nested
                // structure.
                var listPreset = (fieldTemplate?.MetaData as IListFieldTemplateMetaData)?.Preset;
                if (listPreset != null)
                {
                    // Walks the preset as nested dictionaries, one level per history item.
                    // Example: with a preset {A: {B: {...}}}, history [A, B] passes and [A, X]
                    // fails at X. A path deeper than the preset fails once a level's value is not
                    // a read-only dictionary, since next then becomes null.
                    var next = listPreset.Value;
                    foreach (var nodeIdToCopy in historyValue)
                    {
                        if (next == null) { return false; }
                        if (!next.TryGetValue(nodeIdToCopy, out var child)) { return false; }
                        next = child as IReadOnlyDictionary<string, object>;
                    }

                    // Every item named an existing key along the way; the path need not end at a
                    // leaf of the preset.
                    return true;
                }

            }

            // Reached when the history is not list metadata, the field has no current tree node,
            // or the root template has no preset.
            return false;
        }

        #endregion

        #endregion
    }
}
