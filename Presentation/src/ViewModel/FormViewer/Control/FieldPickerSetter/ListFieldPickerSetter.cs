/*
 * Lets the user pick a value for a list form field that can sit in a cascade of dependent list
 * fields. The options come from a nested-dictionary preset on the root field of the cascade. The
 * method first walks the preset down through the values already chosen in the ancestor fields,
 * then loads the sorted keys at that level into a filtered source list. It shows a reusable modal
 * picker and waits for its first final action, then writes the chosen path, clears the field or
 * does nothing. A barcode scan made while the picker is open writes the scanned text straight to
 * the field.
 */
namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using ApplicationService.Contract.DataInput;
    using ApplicationService.Contract.Message;
    using ApplicationService.Contract.Navigation;
    using Business.Contract.Extension.Model.Form;
    using Business.Contract.Model.Common.Field.History.MetaData;
    using Business.Contract.Model.Form.Field;
    using Business.Contract.Model.Form.Field.MetaData;
    using global::Common.Collection;
    using global::Common.Contract.Logger;
    using global::Common.Extension;
    using global::Common.Extension.Collection;
    using global::Common.Reactive.Contract.Provider;
    using DynamicData;
    using EntitySynchronizer.Contract.Entity;
    using Presentation.ViewModel.Picker;
    using Presentation.Contract.Factory.ToastMessage;
    using Presentation.Contract.Sorter.Preset;
    using Presentation.Extension.Entity.Form;
    using Presentation.Extension.Entity.Preset;
    using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
    using ReactiveUI;
    using Resources.i18n;

    /// <summary>
    /// The picker view model, the option source list and the subjects are created once and reused
    /// by every PickAndSetAsync call. Their state therefore carries over between picks.
    /// </summary>
    public class ListFieldPickerSetter : BaseFieldPickerSetter
    {
        private readonly IPresetListSorter _presetListSorter;

        private readonly ISchedulerProvider _schedulerProvider;
        private readonly INavigationService _navigationService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly Func<PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions?, ReadOnlyObservableCollection<ListOption>, PickerWithBarcodeScanningViewModel<ListOption>> _listPickerViewModelFactory;

        // navigation
        private readonly PickerWithBarcodeScanningViewModel<ListOption> _listPickerViewModel;

        /// <summary>
        /// Holds every option for the current preset level. The picker only sees the filtered,
        /// main-thread-bound copy built in the constructor.
        /// </summary>
        private readonly SourceList<ListOption> _optionSourceList;

        /// <summary>
        /// Signalled after each pick finishes. It is handed to the picker as its dismiss
        /// observable.
        /// </summary>
        private readonly Subject<Unit> _listPickerDismissSubject;
        /// <summary>
        /// Receives scanned codes from the picker. PickAndSetAsync subscribes to it only while its
        /// own picker session is open.
        /// </summary>
        private readonly Subject<string> _barcodeScanningSubject;

        public ListFieldPickerSetter(
            ILogger logger,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IPresetListSorter presetListSorter,
            ISchedulerProvider schedulerProvider,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions?, ReadOnlyObservableCollection<ListOption>, PickerWithBarcodeScanningViewModel<ListOption>> listPickerViewModelFactory) : base(logger, formFieldValueSetterResolver)
        {
            _ = presetListSorter.AssertNotNull(nameof(presetListSorter));
            _ = schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            _ = navigationService.AssertNotNull(nameof(navigationService));
            _ = snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            _ = snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            _ = listPickerViewModelFactory.AssertNotNull(nameof(listPickerViewModelFactory));

            this._presetListSorter = presetListSorter;
            this._schedulerProvider = schedulerProvider;
            this._navigationService = navigationService;
            this._snackbarMessageService = snackbarMessageService;
            this._snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            this._listPickerViewModelFactory = listPickerViewModelFactory;

            this._optionSourceList = new SourceList<ListOption>();
            this._listPickerDismissSubject = new Subject<Unit>();

            // Starts empty, so all options show until the picker pushes filter text into it.
            var filterObservable = new BehaviorSubject<string>(string.Empty);
            this._barcodeScanningSubject = new Subject<string>();

            // Keeps an option when the filter is empty or appears anywhere in its text, ignoring
            // case. For example, the filter "ab" keeps "Cable".
            Func<string, Func<ListOption, bool>> filterPredicate = filterText => (x) => string.IsNullOrEmpty(filterText) || x.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase);

            // CalculateDiff re-filters by diffing when the text changes. The 1 passed to Bind is
            // DynamicData's reset threshold, so a change touching more than one item reaches the
            // bound collection as a reset.
            _optionSourceList
                .Connect()
                .Filter(filterObservable.Select(filterPredicate), ListFilterPolicy.CalculateDiff)
                .ObserveOn(this._schedulerProvider.MainThreadScheduler)
                .Bind(out var optionsForList, 1)
                .Subscribe()
                .DisposeWith(this.Disposables);

            this._listPickerViewModel = this._listPickerViewModelFactory
                .Invoke(PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions.From(
                            title: string.Empty,
                            filteringObserver: filterObservable,
                            dismissObservable: this._listPickerDismissSubject.AsObservable(),
                            barcodeScanningObserver: this._barcodeScanningSubject,
                            barcodeFormat: ApplicationService.Contract.Media.BarcodeFormat.OneDimension),
                        optionsForList)
                .DisposeWith(this.Disposables);
        }

        /// <summary>
        /// The checks live in an async local function, so their exceptions reach the caller as a
        /// faulted task instead of being thrown synchronously.
        /// </summary>
        public override Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper, IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            async Task<bool> PickAndSetAsync()
            {
                if (currentFieldWrapper.FormFieldTemplate.ContentType != FormFieldTemplateContentType.List)
                {
                    throw new Exception("Wrong form field content type.");
                }

                // Gets the node for this field inside its list-field tree. GetRoot on that node
                // then reaches the field that owns the preset.
                var tree = GetListFieldTree(currentFieldWrapper, allFieldWrappers);

                var root = tree.GetRoot().Data;
                var rootFormFieldTemplate = root.FormFieldTemplate;

                var preset = (rootFormFieldTemplate.MetaData as IListFieldTemplateMetaData).Preset;

                if (preset == null)
                {
                    throw new Exception($"Preset not found for root field template {rootFormFieldTemplate.ToLogString()}");
                }
                else if (preset.ContentType != Business.Contract.Model.Preset.PresetContentType.List)
                {
                    throw new Exception($"Incorrect preset content type. [Id : {preset.Id}, ContentType: {preset.ContentType}]");
                }

                // The preset value is a nested dictionary: each key is an option and its value may
                // be the dictionary for the next level.
                var list = preset.Value;

                // The loop descends one preset level per ancestor, so it relies on the ancestors
                // coming root first.
                var formFieldParents = tree.GetParents(true);

                foreach (var parent in formFieldParents)
                {
                    var items = (parent.LatestFormFieldHistory?.MetaData as IListFormFieldHistoryMetaData)?.Items ?? Enumerable.Empty<string>();

                    // An ancestor with no selected items stops the pick before the picker opens.
                    // The warning names the direct parent's property, or an empty string when that
                    // property is missing.
                    if (!items.Any())
                    {
                        var p = tree.Parent?.Data.FormFieldTemplate?.Property ?? string.Empty;
                        this._snackbarMessageService
                            .Show(this._snackbarMessageConfigurationFactory
                                      .CreateWarningSnackbarMessage(string.Format(Strings.FormViewerListFieldRequiredParentPropertyMessage, p)));

                        return false;
                    }
                    else if (list.TryGetValue(items.LastOrDefault(), out var value) && value is IReadOnlyDictionary<string, object> valueList)
                    {
                        list = valueList;
                    }
                    else
                    {
                        this.Logger.Warn($"Cannot find parent defined path [{string.Join(",", items)}] in current preset [{preset.ToLogString()}]");

                        // When the path is missing, an empty dictionary is used, so the picker
                        // opens with no options instead of failing.
                        list = new Dictionary<string, object>();
                    }
                }

                // Clear and refill run in one Edit, so subscribers get a single change set. Each
                // option's order is its index after sorting.
                this._optionSourceList.Edit(l =>
                {
                    l.Clear();

                    if (list != null)
                    {
                        var av = this._presetListSorter.Sort(list, false);

                        l.AddRange(av.Keys.Select((x, i) => new ListOption(x, i)));
                    }
                });

                // Scanning bypasses the option list: the scanned text is written as a single
                // string through the string value setter, and the picker is then closed.
                void HandleListPickerBarcodeScanningCode(string code)
                {
                    // An async void wrapper lets the synchronous subscription callback await. Any
                    // exception is therefore caught and logged here, because nothing else observes
                    // it.
                    async void HandleListPickerBarcodeScanningCodeInternal()
                    {
                        try
                        {
                            var valueSetter = this.FormFieldValueSetterResolver.GetFormFieldValueSetter<string>(currentFieldWrapper.FormFieldTemplate);

                            _ = await valueSetter.SetFieldValueAsync(currentFieldWrapper.Form,
                                                                     currentFieldWrapper,
                                                                     allFieldWrappers,
                                                                     code,
                                                                     dataInputInfo: DataInputInfo.FromQRCodeScanning(code));

                            await this._listPickerViewModel.CloseCommand
                                .Execute()
                                .FirstAsync();
                        }
                        catch (Exception exception)
                        {
                            this.Logger.Error(exception);
                        }
                    }

                    HandleListPickerBarcodeScanningCodeInternal();
                }

                // Empty codes are ignored. This subscription is disposed once the action task
                // completes, so scans from later sessions don't reach this field.
                var barcodeScanningSubscription = this._barcodeScanningSubject
                    .Where(_ => !string.IsNullOrEmpty(_))
                    .Subscribe(HandleListPickerBarcodeScanningCode);

                // The path starts with the raw values of the ancestors; each picked
                // option is then appended to it.
                var valuePath = formFieldParents
                    .Select(x => x.LatestFormFieldHistory.RawValue)
                    .ToList();

                // A leaf field has no dependent fields below it. It must resolve every remaining
                // preset level itself in this one picker session.
                var isLast = tree.IsLeaf;
                string lastPicked = null;
                // Stays Set for ordinary picks, because only Clear and Cancel overwrite it below.
                var action = DataInputResultAction.Set;

                // just for blocking
                var actionTask = this._listPickerViewModel.ActionObservable
                    .Where(x =>
                    {
                        // An ordinary pick appends its text to the path and descends into the
                        // preset under that key.
                        if (x.Action != DataInputResultAction.Clear
                            && x.Action != DataInputResultAction.Cancel)
                        {
                            lastPicked = x.Value.Text;

                            valuePath.Add(lastPicked);
                            list = list[lastPicked] as IReadOnlyDictionary<string, object>;

                            // On a leaf field, a pick whose value is a nested dictionary reloads
                            // the options with that level. Returning false keeps the session
                            // waiting. For example, with {A:{A1:1, A2:2}}, picking A shows A1 and
                            // A2, and picking A2 ends with a path ending in A, A2.
                            if (isLast && lastPicked != null && list != null)
                            {
                                var sortedList = this._presetListSorter.Sort(list, false);

                                this._optionSourceList.Edit(l =>
                                {
                                    l.Clear();
                                    l.AddRange(sortedList.Keys.Select((o, i) => new ListOption(o, i)));
                                });

                                // Returning false filters this pick out, so the task only
                                // completes on a deeper pick, a Clear or a Cancel.
                                return false;
                            }

                            // A non-leaf field finishes after one pick; its dependent fields
                            // choose the deeper levels.
                            return true;
                        }

                        action = x.Action;

                        return true;
                    })
                    .FirstAsync()
                    .ToTask();

                await this._navigationService.PresentModalAsync(this._listPickerViewModel, false);

                _ = await actionTask;

                // Told only after the action task completes, that is, after a final action.
                this._listPickerDismissSubject.OnNext(Unit.Default);

                barcodeScanningSubscription.Dispose();

                // Cancel leaves the field unchanged.
                if (action == DataInputResultAction.Cancel)
                {
                    return false;
                }

                // Set and Clear both go through the value setter typed as a sequence of strings,
                // which receives the whole path from the ancestors down.
                var picker = this.FormFieldValueSetterResolver.GetFormFieldValueSetter<IEnumerable<string>>(currentFieldWrapper.FormFieldTemplate);

                if (action == DataInputResultAction.Set)
                {
                    return await picker
                        .SetFieldValueAsync(currentFieldWrapper.Form,
                                            currentFieldWrapper,
                                            allFieldWrappers,
                                            valuePath,
                                            dataInputInfo: DataInputInfo.Manual);
                }

                if (action == DataInputResultAction.Clear)
                {
                    return await picker
                        .ClearFieldValueAsync(currentFieldWrapper.Form,
                                              currentFieldWrapper,
                                              allFieldWrappers,
                                              dataInputInfo: DataInputInfo.Manual);
                }

                // Any other action value leaves the field unchanged.
                return false;
            }

            return PickAndSetAsync();
        }

        /// <summary>
        /// Id and Text are both the preset key. Keys come from one dictionary level, so ids are
        /// unique within the list shown.
        /// </summary>
        public sealed class ListOption : BaseOptionViewModel
        {
            private readonly string _text;
            private readonly int _order;

            internal ListOption(string text, int order)
            {
                this._text = text;
                this._order = order;
            }

            public override string Id => this._text;

            public override string Text => this._text;

            /// <summary>
            /// The option's position after preset sorting at the moment it was loaded.
            /// </summary>
            internal int Order => this._order;
        }

        /// <summary>
        /// Maps each template id to its wrapper. ToDictionary throws on duplicate template ids. The
        /// method then builds the list-field trees from all templates, converts each to a tree of
        /// wrappers, and returns the first node holding the requested field, or null when no tree
        /// contains it.
        /// </summary>
        private TreeNode<FormFieldWrapper> GetListFieldTree(FormFieldWrapper formField, IEnumerable<FormFieldWrapper> formFields)
        {
            var formFieldsByFieldTemplateId = formFields.ToDictionary(w => w.FormFieldTemplate.Id, w => w);

            foreach (var t in formFields
                .Select(w => w.FormFieldTemplate)
                .BuildListFieldTrees()
                .ToList())
            {
                // The lookup finds every id, because the trees are built from the same wrappers'
                // templates.
                var tree = t.Transform(d => formFieldsByFieldTemplateId[d.Id])
                    .FindTreeNode(t => t.Data.FormFieldTemplate.Id == formField.FormFieldTemplate.Id);

                if (tree != null)
                {
                    return tree;
                }
            }

            return null;
        }
    }
}
