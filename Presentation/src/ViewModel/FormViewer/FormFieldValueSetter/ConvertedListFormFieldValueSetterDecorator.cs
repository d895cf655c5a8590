/*
 * Turns one terminal value into the full value path of a list field that sits in a tree of
 * dependent list fields. ConvertAsync finds the field's tree node with GetListFieldTree, reads the
 * preset from the tree root's template, and collects candidate paths through
 * FindMatchingValuePaths. A single candidate is used directly. Several candidates go to
 * PickValuePathAsync, which presents a modal picker through the navigation service and waits for
 * the user's choice. Each parent field is then set through the wrapped setter to a prefix of the
 * chosen path, and the path is returned as the converted value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Preset;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Extension.Collection;
using EntitySynchronizer.Contract.Entity;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ConvertedListFormFieldValueSetterDecorator : BaseConvertedFormFieldValueSetterDecorator<string, IEnumerable<string>>
    {
        /// <summary>
        /// Picker entry for one candidate path; its Text joins the steps with an arrow, so the path
        /// A, B, C reads "A ➜ B ➜ C".
        /// </summary>
        public class ValuePathOption : BaseOptionViewModel
        {
            private readonly IEnumerable<string> _valuePath;

            public override string Id { get; }

            public override string Text { get; }

            internal IEnumerable<string> Option => _valuePath;

            public ValuePathOption(IEnumerable<string> valuePath)
            {
                // A fresh GUID per instance keeps ids distinct even when two options carry equal
                // paths.
                Id = Guid.NewGuid().ToString();
                Text = string.Join(" ➜ ", valuePath);
                _valuePath = valuePath;
            }
        }

        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly Func<ReadOnlyObservableCollection<ValuePathOption>, PickerViewModel.PickerOptions?, PickerViewModel<ValuePathOption>> _valuePathPickerViewModelFactory;

        public ConvertedListFormFieldValueSetterDecorator(
            IFormFieldValueSetter<IEnumerable<string>> formFieldValueSetter,
            ILogger logger,
            INavigationService navigationService,
            Func<ReadOnlyObservableCollection<ValuePathOption>, PickerViewModel.PickerOptions?, PickerViewModel<ValuePathOption>> valuePathPickerViewModelFactory
        ) : base(formFieldValueSetter)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            valuePathPickerViewModelFactory.AssertNotNull(nameof(valuePathPickerViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _valuePathPickerViewModelFactory = valuePathPickerViewModelFactory;
        }

        /// <summary>
        /// Throws when the field is not a list field, when no preset path ends at the value, or
        /// when the chosen path is shorter than the node's Level. It returns null only when the
        /// user leaves the picker without setting a value, and then no parent field is touched.
        /// </summary>
        protected override async Task<IEnumerable<string>?> ConvertAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, string? value, IDataInputInfo dataInputInfo)
        {
            if (formField.FormFieldTemplate.ContentType != FormFieldTemplateContentType.List)
            {
                throw new Exception("Wrong form field content type.");
            }

            var terminalValue = value;
            var listFieldTreeNode = GetListFieldTree(formField, allFormFields)!;
            // The preset comes from the root field of the tree rather than from the field being
            // set, so every field in one tree searches the same preset.
            var root = listFieldTreeNode.GetRoot().Data;
            var preset = (root.FormFieldTemplate.MetaData as IListFieldTemplateMetaData)?.Preset;
            // The list field tree root parent is present in valuePath and thus not accessible in the preset.
            var maxDepth = listFieldTreeNode.IsLeaf ? int.MaxValue : listFieldTreeNode.Level + 1;
            // For example, a leaf node searches with no depth limit, while a non-leaf node at
            // Level 1 passes a maximum depth of 2.
            var potentialMatch = FindMatchingValuePaths(preset!, terminalValue!, maxDepth).ToList();

            if (potentialMatch.Count == 0)
            {
                throw new Exception($"No value path found in preset [Id: {preset!.Id}] for terminal value: {terminalValue}");
            }

            IEnumerable<string>? valuePath;

            if (potentialMatch.Count == 1)
            {
                _logger.Debug("Exactly one value path matches the terminal value, setting the form field value");
                valuePath = potentialMatch[0];
            }
            else
            {
                _logger.Debug("More than one value path match the terminal value, asking for the user to pick");
                // Conversion stays suspended here until the modal has closed.
                valuePath = await PickValuePathAsync(potentialMatch);
            }

            if (valuePath != null && valuePath.Count() < listFieldTreeNode.Level)
            {
                throw new Exception($"Incompatible valuePath [{string.Join(",", valuePath)}] for this field has it has not enough values [required value count: {listFieldTreeNode.Level + 1}]");
            }

            // Recursively set parent fields value. Skip the last item of the tree, which is the list field exposed by the caller.
            if (valuePath?.Any() == true)
            {
                var valuePathAsList = valuePath.ToList();
                // Keyed by template id so each parent tree node can be mapped back to its wrapper;
                // duplicate template ids make ToDictionary throw.
                var allFieldsDic = allFormFields.ToDictionary(f => f.FormFieldTemplate.Id);
                var listFieldParents = listFieldTreeNode.GetParents().ToList();

                // The i-th parent receives the first i + 1 path values. With two parents and the
                // path X, Y, Z, the first parent is set to X and the second to X, Y. Each call is
                // awaited, so the parents are set one after another in list order.
                for (var i = 0; i < listFieldParents.Count; ++i)
                {
                    var currentFieldParent = listFieldParents[i];
                    await InnerFormFieldValueSetter.SetFieldValueAsync(form, allFieldsDic[currentFieldParent.FormFieldTemplate.Id], allFormFields, valuePathAsList.Take(i + 1), dataInputInfo!);
                }
            }

            return valuePath;
        }

        /// <summary>
        /// Only list presets can be searched; any other content type, or a preset that is not an
        /// IListPreset, throws.
        /// </summary>
        private IEnumerable<IEnumerable<string>> FindMatchingValuePaths(IPreset preset, string terminalValue, int maxDepth)
        {
            if (preset.ContentType != PresetContentType.List || !(preset is IListPreset listPreset))
            {
                throw new Exception($"Incorrect preset content type. [Id : {preset.Id}, ContentType: {preset.ContentType}]");
            }

            var depthFirstSearcher = new DepthFirstSearcher();

            return depthFirstSearcher.DepthFirstSearch(listPreset.Value!, terminalValue, maxDepth);
        }

        private async Task<IEnumerable<string>?> PickValuePathAsync(IEnumerable<IEnumerable<string>> potentialMatch)
        {
            var valuePathOptions = new ReadOnlyObservableCollection<ValuePathOption>(new ObservableCollection<ValuePathOption>(potentialMatch.Select(vp => new ValuePathOption(vp))));
            var valuePathPickerViewModel = _valuePathPickerViewModelFactory(
                valuePathOptions, PickerViewModel.PickerOptions.From(
                    title: Strings.FormViewerListFieldValueFinderPickerTitle
                )
            );
            // Subscribing to the first picker action before presenting the modal means an action
            // raised while the modal opens is still caught.
            var pickingTask = valuePathPickerViewModel.ActionObservable.FirstAsync().ToTask();
            await _navigationService.PresentModalAsync(valuePathPickerViewModel);
            var result = await pickingTask;

            // Waits until the picker reports it is no longer shown, so the caller continues only
            // after the modal has been dismissed.
            await valuePathPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x!).FirstAsync();

            // Any action other than Set yields null.
            return result.Action == DataInputResultAction.Set ? result.Value.Option : null;
        }

        /// <summary>
        /// Builds list field trees from all field templates and swaps each tree's template data for
        /// the matching wrapper. It returns the node from the first tree that holds the field's
        /// template id, or null when no tree holds it.
        /// </summary>
        private TreeNode<FormFieldWrapper>? GetListFieldTree(FormFieldWrapper formField, IEnumerable<FormFieldWrapper> formFields)
        {
            // Every template placed in a built tree needs a wrapper under its id here, or the
            // lookup inside Transform fails.
            var formFieldsByFieldTemplateId = formFields.ToDictionary(w => w.FormFieldTemplate.Id, w => w);
            var listFieldTrees = formFields.Select(w => w.FormFieldTemplate).BuildListFieldTrees().ToList();

            foreach (var listFieldTree in listFieldTrees)
            {
                var transformedListFieldTree = listFieldTree.Transform(d => formFieldsByFieldTemplateId[d.Id]);
                var neededTreeNode = transformedListFieldTree.FindTreeNode(t => t.Data.FormFieldTemplate.Id == formField.FormFieldTemplate.Id);

                if (neededTreeNode != null)
                {
                    return neededTreeNode;
                }
            }

            return null;
        }
    }
}
