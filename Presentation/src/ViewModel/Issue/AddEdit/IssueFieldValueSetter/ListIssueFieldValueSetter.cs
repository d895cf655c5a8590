using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Common.Collection;
using Common.Extension;
using Common.Extension.Collection;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    /// <summary>
    /// Sets a hierarchical list selection, where each ancestor list field holds a prefix of the
    /// selected path and the field itself holds the full path.
    /// </summary>
    public class ListIssueFieldValueSetter : BaseIssueFieldValueSetter<IEnumerable<string>>
    {
        /// <summary>
        /// Clearing is a set with a null path, which takes the branch that touches only this field
        /// and not its ancestors.
        /// </summary>
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            IEnumerable<string> value, IDataInputInfo dataInputInfo)
        {
            var listIssueField = CheckTypeAndCast<IssueEditListFieldViewModel>(issueField);

            var result = false;

            if (value != null)
            {
                // The tree node for this field is looked up among all fields, so allIssueFields
                // must contain it; template ids must be unique or the dictionary build throws.
                var listFieldTree = GetListFieldTree(issueField, allIssueFields);
                var parentListFields = listFieldTree.GetParents(true).ToList();
                var selectedPath = value.ToList();

                // IOS Views are built upon IOS UITableViews, which have a mechanism that allows us
                // to not have valueless cells if we don't end up populating all the rows we
                // requested. The Dropdown list selector has a comma separated, single selection label
                // that is fulfilled by the SelectedValuePath, but for ios previous SelectedValuePaths
                // up to the desmured depth, do not match the parent's rows, but contain the
                // Label of the currently selected ListItem AND the value-less, unmeant
                // child row, which is fixed here to be at SelectedValuePath Depth
                if (listFieldTree.Children.Any())
                {
                    // When this field has children, the path is cut to one entry per ancestor plus
                    // one for this field. For example, with two ancestors a four-entry path keeps
                    // its first three.
                    selectedPath = selectedPath.Take(parentListFields.Count + 1).ToList();
                }

                for (var i = 0; i < parentListFields.Count; i++)
                {

                    var parentListField = parentListFields[i];
                    // Ancestor i receives the first i + 1 entries of the path, so the first
                    // ancestor gets one entry and the next gets two.
                    var parentSelectedPath = selectedPath.Take(i + 1).ToList();

                    // update value...note this alters the orginal Issue Field Value List
                    result |= !(parentSelectedPath != null ?
                                 parentSelectedPath.SequenceEqual(parentListField.PropertyContainer.SelectedValuePath ?? Enumerable.Empty<string>()) :
                                 // ReSharper disable once PossibleMultipleEnumeration
                                 parentListField.PropertyContainer.SelectedValuePath?.Any() != true);

                    parentListField.PropertyContainer.SelectedValuePath = parentSelectedPath;
                    parentListField.IsolationContainer.DataInputInfo = dataInputInfo;
                }

                // This field's own value is written only when the path reaches past the ancestors.
                // A path no longer than the ancestor count updates the ancestors only.
                if (selectedPath.Count > parentListFields.Count)
                {
                    result |= !(selectedPath != null ?
                                 // ReSharper disable once PossibleNullReferenceException
                                 selectedPath.SequenceEqual(listIssueField.PropertyContainer.SelectedValuePath ?? Enumerable.Empty<string>()) :
                                 listIssueField.PropertyContainer.SelectedValuePath?.Any() != true);

                    listIssueField.PropertyContainer.SelectedValuePath = selectedPath;
                    listIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
                }
            }
            else
            {
                // ReSharper disable once PossibleNullReferenceException
                result = !(value != null ?
                             value.SequenceEqual(listIssueField.PropertyContainer.SelectedValuePath ?? Enumerable.Empty<string>()) :
                             listIssueField.PropertyContainer.SelectedValuePath?.Any() != true);

                // A copy of the incoming sequence is stored, so later changes to the caller's
                // collection do not reach the field.
                listIssueField.PropertyContainer.SelectedValuePath = value != null? new List<string>(value) : null;
                listIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Returns the node for this field with its data mapped to the list view models. Returns
        /// null when no tree contains the field.
        /// </summary>
        private TreeNode<IssueEditListFieldViewModel> GetListFieldTree(
            BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields)
        {
            var issueFieldsByFieldTemplateId =  allIssueFields.ToDictionary(w => w.IssueFieldTemplate.Id, w => w);
            var treeOfIssueListFields = allIssueFields.Select(w => w.IssueFieldTemplate).BuildListFieldTrees().ToList();

            foreach (var tree in treeOfIssueListFields)
            {
                // The cast yields null for any field that is not a list view model, and the
                // indexer throws if a tree refers to a template id that is absent from
                // allIssueFields.
                var foundNode = tree.Transform(d => issueFieldsByFieldTemplateId[d.Id] as IssueEditListFieldViewModel).
                    FindTreeNode(t =>t.Data.IssueFieldTemplate.Id == issueField.IssueFieldTemplate.Id);

                if (foundNode != null)
                {
                    return foundNode;
                }
            }

            return null;
        }


    }

}
