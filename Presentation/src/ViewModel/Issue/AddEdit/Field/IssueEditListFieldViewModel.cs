/*
 * Backs an issue form field whose value is picked from a nested list preset: each level of the
 * preset dictionary is one step of a selected path, and list fields can be chained as parent and
 * child. The selected path lives in a small reactive container, and Value, HasValue and the
 * missing-parent label are derived from it once the view model is activated. ChangeValueCommand
 * walks the preset down through the parents' values, opens a filterable picker with barcode
 * scanning, and then stores the resulting path or clears it. A constructor subscription clears
 * this field's path when an editable parent's new path no longer starts it. History records carry
 * the preset id, the path and its end value, and are compared item by item to decide whether a new
 * record is needed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Extension.Model.Preset;
using Business.Contract.Helper.Field;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Preset;
using Business.Contract.Service.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Extension.Collection;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Newtonsoft.Json;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Sorter.Preset;
using Presentation.Extension;
using Presentation.Extension.Entity.Issue;
using Presentation.Extension.Entity.Preset;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using static Presentation.ViewModel.Picker.PickerWithBarcodeScanningViewModel;
using I18NStrings = Presentation.Resources.i18n.Strings;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditListFieldViewModel : BaseIssueEditFieldViewModel, IMultiLineTextField
    {
        private readonly ReactiveUI.ReactiveCommand<Unit, Unit> _changeValueCommand;
        private readonly IPresetListSorter _presetListSorter;
        /// <summary>
        /// Shared map from field template id to every related list field view model; it is used to
        /// find this field's parent, to build the parent tree, and its count changes make the
        /// parent lookup run again.
        /// </summary>
        private readonly ObservableDictionary<string, IssueEditListFieldViewModel> _relatedListFields;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly INavigationService _navigationService;
        private readonly IIssueFieldValueSetterResolver _issueFieldValueSetterResolver;
        /// <summary>
        /// Builds the picker from its options and the read-only option collection bound in
        /// ChangeValueCommand.
        /// </summary>
        private readonly Func<PickerWithBarcodeScanningOptions?, ReadOnlyObservableCollection<ListOption>, PickerWithBarcodeScanningViewModel<ListOption>>
            _listPickerViewModelFactory;
            
        /// <summary>
        /// Holds SelectedValuePath; child fields read and observe it directly through the parent's
        /// instance.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        public IssueEditListFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            Business.Contract.Factory.Issue.Field.History.MetaData.IIssueFieldHistoryMetaDataFactory
                issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            IPresetListSorter presetListSorter,
            ObservableDictionary<string, IssueEditListFieldViewModel>
                relatedListFields,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            INavigationService navigationService,
            IIssueFieldValueSetterResolver issueFieldValueSetterResolver,
            Func<PickerWithBarcodeScanningOptions?, ReadOnlyObservableCollection<ListOption>,
                    PickerWithBarcodeScanningViewModel<ListOption>>
                listPickerViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate,
                issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            presetListSorter.AssertNotNull(nameof(presetListSorter));
            relatedListFields.AssertNotNull(nameof(relatedListFields));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            navigationService.AssertNotNull(nameof(navigationService));
            issueFieldValueSetterResolver.AssertNotNull(nameof(issueFieldValueSetterResolver));
            listPickerViewModelFactory.AssertNotNull(nameof(listPickerViewModelFactory));
                
            _propertyIsolationContainer = new PropertyIsolationContainer();
            
            _presetListSorter = presetListSorter;
            _relatedListFields = relatedListFields;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _navigationService = navigationService;
            _issueFieldValueSetterResolver = issueFieldValueSetterResolver;
            _listPickerViewModelFactory = listPickerViewModelFactory;
            // The cast result is dereferenced with !, so a template whose metadata is not list
            // metadata throws here.
            var multiLineProviderFieldTemplateMetaData = (IssueFieldTemplate.MetaData as IListFieldTemplateMetaData);
            IsMultiLine = multiLineProviderFieldTemplateMetaData!.MultiLine;

            // When parent is not null, then a change in parent field only matters when we are inserting a new value or replacing a non empty value.
            IDisposable parentFieldListTreeValueObserverDisposable = this
                .WhenAnyValue(x => x.IssueFieldTemplate.MetaData, x => x.IsEditable,
                    (meta, isEditable) => new { Meta = meta, IsEditable = isEditable })
                .Where(x => x.IsEditable)
                .Select(m => (m.Meta as IListFieldTemplateMetaData)?.ParentIssueFieldTemplate)
                .Where(parent => parent != null)
                .CombineLatest(relatedListFields.ObserveCount(), (parent, count) => parent!)
                .Select(parentFieldTemplate =>
                {
                    // The parent may not be registered yet; returning Never leaves the switch idle
                    // until the count observed above changes and the lookup runs again.
                    if (relatedListFields.TryGetValue(parentFieldTemplate.Id, out var parentVM))
                    {
                        // Emits the parent whenever its path changes while it is editable, but
                        // only once its value first differs from its latest history; loading the
                        // parent from history therefore does not clear this child. After the first
                        // difference, SkipWhile lets every later change through.
                        return parentVM
                            .WhenAnyValue(x => x._propertyIsolationContainer.SelectedValuePath, x => x.IsEditable, (path, isEditable) => new {Path = path, IsEditable = isEditable})
                            .Where(x => x.IsEditable)
                            .Select(_ => parentVM)
                            .CombineLatest(parentVM.CurrentValueIsDifferentFromLatestHistory)
                            .SkipWhile(x => !x.Item2)
                            .Select(x => x.Item1);
                    }

                    // No parent view model found, so nothing is emitted for this template.
                    return Observable.Never<IssueEditListFieldViewModel>();
                })
                .Switch()
                .DistinctUntilChanged(vm => vm._propertyIsolationContainer.SelectedValuePath)
                .Subscribe(parentVM =>
                {
                    // An empty child has nothing that could contradict the parent.
                    if (_propertyIsolationContainer.SelectedValuePath == null || !_propertyIsolationContainer.SelectedValuePath.Any())
                    {
                        return;
                    }

                    // The child keeps its path only if the parent's path is a prefix of it. For
                    // example, parent [Europe] and child [Europe, France] match on Take(1); if the
                    // parent changes to [Asia], the prefix differs and the child is cleared.
                    bool isChildValueStillDefinedByParent = parentVM._propertyIsolationContainer.SelectedValuePath != null &&
                                             parentVM._propertyIsolationContainer.SelectedValuePath.Any() &&
                                             parentVM._propertyIsolationContainer.SelectedValuePath.SequenceEqual(
                                                 _propertyIsolationContainer.SelectedValuePath.Take(
                                                     parentVM._propertyIsolationContainer
                                                         .SelectedValuePath.Count));

                    if (!isChildValueStillDefinedByParent)
                    {
                        _propertyIsolationContainer.SelectedValuePath = null;
                        // Reset directly so HasValue reflects the cleared path even before the
                        // Value binding catches up.
                        HasValue = false;
                    }
                });
            // Tied to the view model's lifetime rather than to activation, so the parent link
            // stays active while the view is inactive.
            parentFieldListTreeValueObserverDisposable.DisposeWith(Disposables);

            _changeValueCommand = ReactiveUI.ReactiveCommand
                .CreateFromTask(async () =>
                    {
                        // A fresh option list, dismiss signal, filter and barcode stream are
                        // created for each run of the command.
                        EventTracker.UserEvent($"Picking value for field {IssueFieldTemplate.ToLogString()}");

                        // Create list picker view model
                        var optionSourceList = new SourceList<ListOption>();
                        var listPickerDismissSubject = new Subject<Unit>();
                        var filterSubject = new BehaviorSubject<string>(string.Empty);
                        var viewBarcodeSubject = new Subject<string>();
                        // Matches options whose text contains the filter text, ignoring case; an
                        // empty filter keeps every option. For example, "par" matches "Paris".
                        Func<string, Func<ListOption, bool>> optionFilter = filterText =>
                            (ListOption o) => string.IsNullOrEmpty(filterText) ||
                                              o.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase);

                        // The filter is applied again on each filter emission, options are ordered
                        // by their Order index, and the result is bound on the main thread into
                        // the collection handed to the picker.
                        optionSourceList.Connect()
                            .Filter(filterSubject.Select(optionFilter))
                            .Sort(SortExpressionComparer<ListOption>.Ascending(c => c.Order))
                            .ObserveOn(SchedulerProvider.MainThreadScheduler)
                            .Bind(out var optionList)
                            .Subscribe()
                            .DisposeWith(Disposables);
                        var listPickerViewModel = _listPickerViewModelFactory(PickerWithBarcodeScanningOptions.From(
                            title: string.Empty,
                            filteringObserver: filterSubject,
                            dismissObservable: listPickerDismissSubject,
                            barcodeScanningObserver: viewBarcodeSubject,
                            allowClearAction: true,
                            setWhenValueSelected: true,
                            clearFilteringWhenDismiss: true,
                            barcodeFormat: BarcodeFormat.TwoDimensions), optionList);
                            
                        // A scanned code goes through the field value setter for this field type
                        // instead of the picker path, and then the picker is closed. Failures are
                        // only logged because they happen inside an async subscription callback.
                        var barcodeScanningDisposable = viewBarcodeSubject
                            .Where(code => !string.IsNullOrEmpty(code))
                            .Subscribe(async code =>
                            {
                                try
                                {
                                    await _issueFieldValueSetterResolver.GetIssueFieldValueSetter<string>(this)
                                        .SetFieldValueAsync(
                                            this,
                                            _relatedListFields.Values,
                                            code,
                                            DataInputInfo.FromQRCodeScanning(code));

                                    await listPickerViewModel.CloseCommand.Execute().FirstAsync().ToTask();
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error(ex);
                                }
                            });

                        // The tree links this field to its parent fields; the preset comes from
                        // the tree's root, which is the top field of the chain.
                        var templateTree = GetListFieldTree(this, _relatedListFields.Values);
                        IEnumerable<IssueEditListFieldViewModel> varyingFields = templateTree.GetParents(true);
                        var listFieldTemplateMetaData = templateTree
                            .GetRoot()
                            .Data
                            .IssueFieldTemplate;
                        IListPreset? preset = (listFieldTemplateMetaData.MetaData as IListFieldTemplateMetaData)!.Preset;
                        if (preset == null)
                        {
                            // Thrown before the picker opens; the command's exception handling
                            // attached below receives it.
                            throw new Exception(
                                $"Preset not found for root field template {listFieldTemplateMetaData.ToLogString()}");
                        }

                        if (preset.ContentType != PresetContentType.List)
                        {
                            throw new Exception($"Incorrect preset content type. [Id : {preset.Id}, ContentType: {preset.ContentType}]");
                        }

                        // The walk starts at the preset's top level and descends one dictionary
                        // per parent value.
                        IReadOnlyDictionary<string, object> list = preset.Value!;
                        foreach (var varyingField in varyingFields)
                        {
                            // Every parent must have a value before this level's options can be
                            // known. If one is empty, a warning is shown and the command ends
                            // without opening the picker.
                            if (!varyingField.HasValue)
                            {
                                // Required parent not filled out. Requirement: User should see toast message
                                var requiredParentPropertyLabel = varyingField.IssueFieldTemplate?.Property;
                                var snackbarMessageText = string.Format(
                                    I18NStrings.FieldEditListFieldRequiredParentPropertyLabel,
                                    requiredParentPropertyLabel ?? string.Empty);
                                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory
                                    .CreateWarningSnackbarMessage(snackbarMessageText));
                                return;
                            }

                            // Each parent's Value is the key of its level. If that key is missing
                            // or does not lead to a nested dictionary, a warning is logged and the
                            // walk ends with an empty option set.
                            if (list.TryGetValue(varyingField.Value!, out var v) &&
                                v is IReadOnlyDictionary<string, object> hierarchyOptions)
                            {
                                list = hierarchyOptions;
                            }
                            else
                            {
                                Logger.Warn(
                                    $"Cannot find parent defined path [{string.Join(",", varyingField._propertyIsolationContainer.SelectedValuePath!)}] in current preset [{preset.ToLogString()}]");
                                list = new Dictionary<string, object>();
                            }
                        }

                        // Options are added in the order the preset sorter returns, and the index
                        // becomes Order, so the Sort step above keeps that order.
                        optionSourceList.Edit(l =>
                        {
                            l.Clear();
                            if (list != null)
                            {
                                var options = _presetListSorter.Sort(list);
                                l.AddRange(options.Keys.Select((x, i) => new ListOption(x, i)));
                            }
                        });

                        // The path starts with the parents' values. For example, with one parent
                        // holding Europe, it starts as [Europe], and a picked France makes it
                        // [Europe, France].
                        var valuePath = varyingFields.Select(x => x.Value!).ToList();
                        string? lastPicked = null;
                        DataInputResultAction action = DataInputResultAction.Set;
                        // Only a field with no child fields may drill into deeper levels inside
                        // one picker session.
                        var isLast = templateTree.IsLeaf;

                        // Created, and so subscribed, before the modal is presented, so an action
                        // raised while the modal is opening is not missed. The first action that
                        // passes the predicate completes the task.
                        var listPickerTask = listPickerViewModel.ActionObservable
                            .Where(x =>
                            {
                                if (x.Action == DataInputResultAction.Cancel ||
                                    x.Action == DataInputResultAction.Clear)
                                {
                                    // The recorded action decides the outcome after the picker
                                    // closes; a pick leaves it at Set.
                                    action = x.Action;
                                    return true;
                                }
                                else
                                {
                                    lastPicked = x.Value.Text;
                                    valuePath.Add(lastPicked);
                                    // A leaf field whose picked entry is another dictionary
                                    // reloads the options with that level and keeps waiting. For
                                    // example, picking France whose entry holds Paris and Lyon
                                    // shows those two, and picking an entry that is not a
                                    // dictionary completes with the full path.
                                    list = list[lastPicked] as IReadOnlyDictionary<string, object>;
                                    if (isLast && lastPicked != null && list != null)
                                    {
                                        var sortedOptions = _presetListSorter.Sort(list);
                                        optionSourceList.Edit(l =>
                                        {
                                            l.Clear();
                                            l.AddRange(sortedOptions.Keys.Select((a, i) =>
                                                new ListOption(a, i)));
                                        });
                                        return false;
                                    }

                                    return true;
                                }
                            })
                            .FirstAsync()
                            .ToTask();
                        await _navigationService.PresentModalAsync(listPickerViewModel);

                        // Wait for user action
                        await listPickerTask;
                        // Signals the picker through its dismiss observable, then stops the
                        // barcode subscription for this run.
                        listPickerDismissSubject.OnNext(Unit.Default);
                        barcodeScanningDisposable.Dispose();

                        // Cancel leaves the previous path as it was.
                        if (action == DataInputResultAction.Cancel)
                        {
                            return;
                        }

                        if (action == DataInputResultAction.Set)
                        {
                            // Writing the path drives Value, HasValue, ValueChanged and any child
                            // fields watching this one.
                            _propertyIsolationContainer.SelectedValuePath = valuePath;
                        }
                        else if (action == DataInputResultAction.Clear)
                        {
                            _propertyIsolationContainer.SelectedValuePath = null;
                        }
                    },
                    this.WhenAnyValue(x => x.IsEditable))
                .HandleException(this);
        }

        /// <summary>
        /// Holds the last element of the selected path, via the activation binding, or the raw
        /// history value set in SetValueFromHistory.
        /// </summary>
        [Reactive] public string? Value { get; private set; }

        /// <summary>
        /// Non-empty only while the field has a parent template and no value; it is then set to the
        /// localized required-parent prompt.
        /// </summary>
        [Reactive] public string? RequiredParentFieldLabel { get; private set; }

        public bool IsMultiLine { get; }

        public ReactiveUI.ReactiveCommand<Unit, Unit> ChangeValueCommand => _changeValueCommand;
        
        /// <summary>
        /// Lets other types in the assembly read and set this field's selected path.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// WhenAnyValue emits the current path at once; Skip(1) drops it, so only later changes
        /// count as value changes.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedValuePath)
                .Skip(1)
                .Select(_ => Unit.Default);

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // As long as the value is not empty, it is considered as valid
            this
                .WhenAnyValue(x => x.Value)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            this
                .WhenAnyValue(x => x.IssueFieldTemplate.MetaData, x => x.Value,
                    (m, v) => new
                    {
                        ParentIssueFieldTemplate = (m as IListFieldTemplateMetaData)?.ParentIssueFieldTemplate,
                        Value = v
                    })
                .Select(x =>
                {
                    // Fields without a parent, or that already have a value, show no label.
                    if (x.ParentIssueFieldTemplate == null || !string.IsNullOrEmpty(x.Value))
                    {
                        return string.Empty;
                    }
                    
                    return string.Format(
                        I18NStrings.FieldEditListFieldRequiredParentPropertyLabel,
                        x.ParentIssueFieldTemplate.Property ?? string.Empty);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.RequiredParentFieldLabel)
                .DisposeWith(disposables);
            // Value follows the deepest selected item, and becomes null when the path is null or
            // empty.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.SelectedValuePath)
                .Select(option => option?.LastOrDefault())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Value)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Restores the raw value and, when the history carries list metadata, the path. Without
        /// list metadata, Value can be set while the path stays as it was.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // Set before the path so Value is filled even when the metadata is not list metadata.
            Value = issueFieldHistory.RawValue;
            if (issueFieldHistory.MetaData is IListIssueFieldHistoryMetaData listIssueFieldHistoryMetaData)
            {
                _propertyIsolationContainer.SelectedValuePath =
                    listIssueFieldHistoryMetaData.Items == null
                        ? null
                        : listIssueFieldHistoryMetaData.Items.ToList();
            }

            return true;
        }
        
        #region History related
        
        /// <summary>
        /// Returns true only when a valid path exists and the value or list metadata differs from
        /// the latest history record.
        /// </summary>
        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // A value with no path, as after restoring history without list metadata, cannot
            // produce list metadata, so no record is made.
            if (_propertyIsolationContainer.SelectedValuePath == null && !string.IsNullOrEmpty(Value))
            {
                // Require valid selection path
                return false;
            }

            var (value, _, metaData) = ExtractFieldValue();

            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData!, metaData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when nothing changed, and also when the field is empty and never had
        /// history. An empty field that did have history produces an empty record that clears it.
        /// </summary>
        internal override IIssueFieldHistoryInfo? GenerateIssueFieldHistoryInfo()
        {
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            var (value, _, metaData) = ExtractFieldValue();

            if (string.IsNullOrEmpty(value))
            {
                return IsolationContainer.LatestFieldHistory == null
                    ? null
                    : GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(
                IssueFieldTemplate,
                value!,
                metaData);
        }

        /// <summary>
        /// Besides the base check, the preset id, end value and path items must all match. A
        /// missing items list counts as empty, so two records without list metadata compare equal
        /// here.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData,
            IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentIssueFieldHistoryMetaData, newIssueFieldHistoryMetaData))
            {
                return false;
            }

            var currentMetaData = currentIssueFieldHistoryMetaData as IListIssueFieldHistoryMetaData;
            var newMetaData = newIssueFieldHistoryMetaData as IListIssueFieldHistoryMetaData;
            if (currentMetaData?.PresetId != newMetaData?.PresetId)
            {
                return false;
            }

            if (currentMetaData?.Value != newMetaData?.Value)
            {
                return false;
            }

            IEnumerable<string> currentItems = currentMetaData?.Items ?? Enumerable.Empty<string>();
            IEnumerable<string> newItems = newMetaData?.Items ?? Enumerable.Empty<string>();
            return currentItems.SequenceEqual(newItems);
        }
        
        /// <summary>
        /// Builds the history value from the last path item and, for a non-empty path, list
        /// metadata holding the root preset id, a copy of the path, the preset's end value for that
        /// path and the current data input info. An empty path gets empty metadata.
        /// </summary>
        private (string? Value, IList<string>? Path, IIssueFieldHistoryMetaData MetaData) ExtractFieldValue()
        {
            var path = _propertyIsolationContainer.SelectedValuePath ?? Enumerable.Empty<string>();
            var value = IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, path.LastOrDefault());
            IIssueFieldHistoryMetaData metaData;
            if (path.Any())
            {
                var tree = GetListFieldTree(this, _relatedListFields.Values);
                IEnumerable<IssueEditListFieldViewModel> parents = tree.GetParents(true);
                var listFieldTemplateMetaData = tree.GetRoot().Data.IssueFieldTemplate.MetaData as IListFieldTemplateMetaData;
                // Uses the root field's preset, the same one ChangeValueCommand walks.
                var preset = listFieldTemplateMetaData!.Preset!;

                // The success result is ignored, so endValue may stay at its default when the path
                // is not in the preset.
                preset.TryGetListPresetEndValue(path, out var endValue);
                var pathList = path.ToList();
                metaData = IssueFieldHistoryMetaDataFactory.CreateListIssueFieldHistoryMetaData(preset.Id,
                    pathList,
                    endValue,
                    IsolationContainer.DataInputInfo);
                
                return (value, pathList, metaData);
            }

            metaData = IssueFieldHistoryMetaDataFactory.CreateEmptyIssueFieldHistoryMetaData();
            return (value, path.ToList(), metaData);
        }
        #endregion
            
        #region List Expansion helper methods
        
        /// <summary>
        /// Groups the given fields' templates into list field trees, maps each node to its view
        /// model by template id, and returns the node of issueField. It returns null when no tree
        /// holds that field; ToDictionary throws if two fields share a template id.
        /// </summary>
        private TreeNode<IssueEditListFieldViewModel> GetListFieldTree(
            IssueEditListFieldViewModel issueField,
            IEnumerable<IssueEditListFieldViewModel> issueFields)
        {
            var issueFieldsByFieldTemplateId = issueFields.ToDictionary(
                w => w.IssueFieldTemplate.Id,
                w => w);

            foreach (var subsetTree in issueFields
                .Select(w => w.IssueFieldTemplate)
                .BuildListFieldTrees()
                .ToList())
            {
                var tree = subsetTree
                    .Transform(d => issueFieldsByFieldTemplateId[d.Id])
                    .FindTreeNode(t => t.Data.IssueFieldTemplate.Id == issueField.IssueFieldTemplate.Id);
                if (tree != null)
                {
                    return tree;
                }
            }

            return null!;
        }
        
        #endregion

        /// <summary>
        /// This class contains all state properties isolated in this ViewModel only.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveUI.ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// The chosen preset keys from the top level down; null or empty means no selection.
            /// </summary>
            [Reactive] public IList<string>? SelectedValuePath { get; set; }
        }
        
        /// <summary>
        /// Carries an optional message for a missing parent.
        /// </summary>
        private class MissingParentException : Exception
        {
            public MissingParentException(string? message = null) : base(message)
            {
            }
        }

        /// <summary>
        /// Carries an optional message for a parent list value that cannot be found.
        /// </summary>
        private class MissingParentListValueException : Exception
        {
            public MissingParentListValueException(string? message = null) : base(message)
            {
            }
        }

        /// <summary>
        /// One picker entry: the preset key serves as both Id and Text, and Order holds its
        /// position from the preset sorter.
        /// </summary>
        public sealed class ListOption : BaseOptionViewModel
        {
            private readonly string _text;
            private readonly int _order;

            internal ListOption(string text, int order)
            {
                _text = text;
                _order = order;
            }

            public override string Id => _text;

            public override string Text => _text;

            internal int Order => _order;
        }
    }
}
