/*
 * Converts a single text value into a full value path for a list issue field by searching the
 * field's preset. It finds the field's node in the tree of linked list fields built from every
 * field's template, and it takes the preset from the list metadata of that tree's root. It then
 * searches the preset depth-first for paths that end at the value, capping the depth at the node's
 * position unless the node is a leaf. One match is used directly, while several are offered in a
 * modal picker shown through the navigation service. A dismissed pick keeps the field's current
 * path, and a chosen path must be at least as long as the node's level.
 */
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Extension.Collection;
using EntitySynchronizer.Contract.Entity;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using IssueFieldValueSetterFunc = Func<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, string, Task<IEnumerable<string>>>;
    using PickerViewModelFactory = Func<PickerViewModel.PickerOptions?, ReadOnlyObservableCollection<ConvertedListIssueFieldValueSetterDecorator.ValuePathOption>, PickerViewModel<ConvertedListIssueFieldValueSetterDecorator.ValuePathOption>>;

    public class ConvertedListIssueFieldValueSetterDecorator : ConvertedIssueFieldValueSetterDecoratorBase<string, IEnumerable<string>>
    {
        private readonly ILogger _logger;
        private readonly ApplicationService.Contract.Navigation.INavigationService _navigationService;
        /// <summary>
        /// Builds the picker from an optional title option and the read-only list of candidate
        /// paths.
        /// </summary>
        private readonly PickerViewModelFactory _valuePathPickerViewModelFactory;

        public ConvertedListIssueFieldValueSetterDecorator(IIssueFieldValueSetter<IEnumerable<string>> issueFieldValueSetter,
            ILogger logger,
            ApplicationService.Contract.Navigation.INavigationService navigationService,
            PickerViewModelFactory valuePathPickerViewModelFactory)
            : base(issueFieldValueSetter)
        {
            // Each dependency is checked with AssertNotNull before it is stored.
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            valuePathPickerViewModelFactory.AssertNotNull(nameof(valuePathPickerViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _valuePathPickerViewModelFactory = valuePathPickerViewModelFactory;
        }

        protected override async Task<IEnumerable<string>> ConvertAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, string value)
        {
            // Only templates whose content type is List can be resolved to a path; any other type
            // throws before the tree is built.
            if (issueField.IssueFieldTemplate.ContentType != IssueFieldTemplateContentType.List)
            {
                throw new Exception("Wrong issue field content type.");
            }

            var terminalValue = value;
            var listFieldTreeNode = GetListFieldTree(issueField, allIssueFields);
            // The preset comes from the root of the linked tree, not from the field itself, so
            // child fields search their root's preset; if the root's metadata is not list metadata
            // the preset is null.
            var preset = listFieldTreeNode.GetRoot().Data.IssueFieldTemplate.MetaData is IListFieldTemplateMetaData listFieldMetaData
                ? listFieldMetaData.Preset
                : null;

            // A leaf node leaves the search depth uncapped; a non-leaf node at Level 1 passes 2 as
            // the maximum depth, limiting matches to the levels that node and its ancestors can
            // hold.
            var maxValuePathDepth = listFieldTreeNode.IsLeaf ? int.MaxValue : listFieldTreeNode.Level + 1;
            // ToList materializes the search once, so the count checks and indexing below do not
            // re-run the depth-first search.
            var matchingValuePaths = FindMatchingValuePaths(preset, terminalValue, maxValuePathDepth).ToList();
            if (matchingValuePaths.Count == 0)
            {
                // Zero matches is an error, and the message carries the preset Id and the value
                // for tracing.
                throw new Exception($"No value path found in preset [Id: {preset.Id}] for terminal value: {terminalValue}");
            }

            IEnumerable<string> valuePath;
            // A single match is applied without showing any UI.
            if (matchingValuePaths.Count == 1)
            {
                _logger.Debug("Exactly one value path matches the terminal value, setting the issue field value");
                valuePath = matchingValuePaths[0];
            }
            else
            {
                _logger.Debug("More than one value path match the terminal value, asking for the user to pick");
                // This is null when the user leaves the picker without a valid choice; the field
                // then keeps its current path.
                valuePath = await PickValuePathAsync(matchingValuePaths);
                if (valuePath == null)
                {
                    // The cast assumes list fields are IssueEditListFieldViewModel instances; the
                    // existing SelectedValuePath is returned in place of the null pick.
                    return ((IssueEditListFieldViewModel)issueField).PropertyContainer.SelectedValuePath;
                }
            }

            var valuePathCount = valuePath.Count();
            // A path shorter than the node's Level is rejected; for a node at Level 2, a
            // one-element path throws while a two-element path passes.
            if (valuePathCount < listFieldTreeNode.Level)
            {
                throw new Exception($"Incompatible valuePath [{string.Join(",", valuePath)}] for this field has it has not enough values [required value count: {listFieldTreeNode.Level + 1}]");
            }
            return valuePath;
        }

        private IEnumerable<IEnumerable<string>> FindMatchingValuePaths(IListPreset preset, string terminalValue, int maxDepth)
        {
            // Only presets whose content type is List are searched; any other content type throws
            // with its Id and type.
            if (preset.ContentType != PresetContentType.List)
            {
                throw new Exception($"Incorrect preset content type. [Id : {preset.Id}, ContentType: {preset.ContentType}]");
            }

            // A new searcher is created for each call, so no search state carries over between
            // conversions.
            var searcher = new DepthFirstSearcher();
            return searcher.DepthFirstSearch(preset.Value, terminalValue, maxDepth);
        }

        private async Task<IEnumerable<string>> PickValuePathAsync(IEnumerable<IEnumerable<string>> potentialMatch)
        {
            // Each candidate path is wrapped in its own option, and the read-only collection wraps
            // a fresh observable collection built from them.
            var options = new ReadOnlyObservableCollection<ValuePathOption>(new ObservableCollection<ValuePathOption>(potentialMatch.Select(vp => new ValuePathOption(vp))));

            var pickerViewModel = _valuePathPickerViewModelFactory.Invoke(PickerViewModel.PickerOptions.From(Strings.IssueEditListFieldValueFinderPickerTitle), options);
            // ToTask subscribes at once, so the picker's first action is captured even if it fires
            // while the modal is still being presented.
            var pickingTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

            // Show value path picker
            await _navigationService.PresentModalAsync(pickerViewModel);

            // Waits for the first action the user takes in the picker, whether a selection or any
            // other result.
            var result = await pickingTask;

            // Waits until IsShown turns false so the method returns only after the picker is
            // dismissed; WhenAnyValue emits the current value first, so an already-hidden picker
            // completes this at once.
            await pickerViewModel
                .WhenAnyValue(x => x.IsShown)
                .Where(x => x == false)
                .FirstAsync()
                .ToTask();

            // Only the Set action yields a path; any other action returns null, which the caller
            // treats as keeping the current value.
            return result.Action == ApplicationService.Contract.DataInput.DataInputResultAction.Set
                ? result.Value.Option
                : (IEnumerable<string>)null;
        }

        private TreeNode<BaseIssueEditFieldViewModel> GetListFieldTree(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields)
        {
            // Fields are keyed by template Id, so two fields sharing a template Id make
            // ToDictionary throw.
            var issueFieldsByFieldTemplateId = allIssueFields.ToDictionary(w => w.IssueFieldTemplate.Id, w => w);
            // Each template tree is mapped onto the matching field view models and searched for
            // this field's template Id; the first tree that contains it wins, and null is returned
            // when none does.
            foreach (var treeNode in allIssueFields.Select(w => w.IssueFieldTemplate).BuildListFieldTrees().ToList())
            {
                // Transform tree of issue fields
                var targetTreeNode = treeNode.Transform(d => issueFieldsByFieldTemplateId[d.Id])
                    .FindTreeNode(t => t.Data.IssueFieldTemplate.Id == issueField.IssueFieldTemplate.Id);
                if (targetTreeNode != null)
                {
                    return targetTreeNode;
                }
            }
            return null;
        }

        /// <summary>
        /// A picker option for one candidate path, showing the path as its text and carrying the
        /// original sequence back to the caller.
        /// </summary>
        public class ValuePathOption : BaseOptionViewModel
        {
            private readonly IEnumerable<string> _valuePath;

            public ValuePathOption(IEnumerable<string> valuePath)
            {
                // A new Guid is created for each option, so two options holding equal paths still
                // get distinct Ids.
                Id = Guid.NewGuid().ToString();
                // The segments are joined with an arrow, so the path ["A", "B", "C"] displays as
                // "A ➜ B ➜ C".
                Text = string.Join(" ➜ ", valuePath);
                _valuePath = valuePath;
            }

            public override string Id { get; }

            public override string Text { get; }

            /// <summary>
            /// Exposes the original sequence, not the joined text, to code in the same assembly.
            /// </summary>
            internal IEnumerable<string> Option => _valuePath;

            public override string ToString() => Text;
        }
    }
}
