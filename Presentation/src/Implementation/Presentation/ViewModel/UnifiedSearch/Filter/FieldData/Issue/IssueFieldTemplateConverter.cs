/*
 * Turns one issue field template, seen among all templates of its context, into a search
 * FieldTemplate whose entity type is IIssue. The injected content type converter picks the field
 * type. List fields also get PresetInfo. Their node is looked up in list field trees built from
 * all templates of the context. The preset id comes from that tree's root and the level from the
 * node's depth.
 */
using System.Linq;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;
using Common.Collection;
using Common.Contract.Converter;
using Common.Extension;
using Common.Extension.Collection;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    public class IssueFieldTemplateConverter :
        IConverter<IssueFieldTemplateContext, FieldTemplate>
    {
        /// <summary>
        /// Supplied by the constructor, which rejects null through AssertNotNull.
        /// </summary>
        private readonly IConverter<IssueFieldTemplateContentType, FieldType>
            _issueFieldTemplateContentTypeConverter;

        public IssueFieldTemplateConverter(
            IConverter<IssueFieldTemplateContentType, FieldType> issueFieldTemplateContentTypeConverter)
        {
            issueFieldTemplateContentTypeConverter.AssertNotNull(nameof(issueFieldTemplateContentTypeConverter));
            _issueFieldTemplateContentTypeConverter = issueFieldTemplateContentTypeConverter;
        }

        /// <summary>
        /// The template inside the context must not be null; the context itself is dereferenced
        /// without a check.
        /// </summary>
        public FieldTemplate Convert(IssueFieldTemplateContext issueFieldTemplateContext)
        {
            var issueFieldTemplate = issueFieldTemplateContext.IssueFieldTemplate;
            issueFieldTemplate.AssertNotNull(nameof(issueFieldTemplate));

            // Stays null for non-list fields and for list fields whose id is found in none of the
            // built trees.
            PresetInfo? presetInfo = null;
            if (issueFieldTemplate.MetaData is IListFieldTemplateMetaData
                && GetListFieldTree(issueFieldTemplateContext) is TreeNode<IIssueFieldTemplate> listIssueFieldTree)
            {
                // The preset id is read from the root, not the matched node, so every level of one
                // list tree carries the same id; it is null when the root's metadata is not list
                // metadata or has no preset.
                var listFieldTemplateMetaData =
                    listIssueFieldTree.GetRoot().Data.MetaData as IListFieldTemplateMetaData;
                var presetId = listFieldTemplateMetaData?
                    .Preset?.Id;

                // A node with children gets the level below its own: a node at Level 1 gives
                // presetLevel 2. A leaf has no level below it and gets int.MaxValue instead.
                if (listIssueFieldTree.Children.Any())
                {
                    int presetLevel = listIssueFieldTree.Level + 1;
                    presetInfo = new PresetInfo(presetId, presetLevel);
                }
                else
                {
                    presetInfo = new PresetInfo(presetId, int.MaxValue);
                }
            }

            var fieldType = _issueFieldTemplateContentTypeConverter.Convert(issueFieldTemplate.ContentType);

            var fieldId = issueFieldTemplate.Id;
            var versionReference = issueFieldTemplate.VersionReference;
            var propertyName = issueFieldTemplate.Property;

            var entityType = typeof(IIssue);
            
            return new FieldTemplate(fieldType,
                fieldId,
                versionReference,
                propertyName,
                entityType,
                presetInfo);
        }

        /// <summary>
        /// Rebuilds the trees from AllIssueFieldTemplates on every call and returns the first node
        /// whose data id equals the template's id. Roots are searched in enumeration order, so with
        /// duplicate ids the first matching tree wins; it returns null when nothing matches.
        /// </summary>
        private TreeNode<IIssueFieldTemplate> GetListFieldTree(
            IssueFieldTemplateContext issueFieldTemplateContext)
        {
            var issueFieldTemplate = issueFieldTemplateContext.IssueFieldTemplate;

            var allListFields = issueFieldTemplateContext.AllIssueFieldTemplates.BuildListFieldTrees();
            foreach (var fieldTreeRoot in allListFields.ToList())
            {
                var subcategoryNode = fieldTreeRoot.FindTreeNode(t => t.Data.Id == issueFieldTemplate.Id);
                if (subcategoryNode != null)
                {
                    return subcategoryNode;
                }
            }

            return null;
        }
    }
}
