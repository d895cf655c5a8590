/*
 * Provides the same rules for issue field templates: tag-based edit permission from an issue
 * status, tree building for List-type templates, and a content-type flag table. CanBeEdited
 * resolves a status, directly or from a history entry, and compares tags. BuildListFieldTrees
 * collects the List templates by Id, and BuildNode recursively places parents before children in a
 * shared Id-keyed cache. The roots of that cache are returned. GetFunctionalAttributes returns an
 * immutable pair saying whether a content type is editable and computable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Common.Collection;
using Common.Extension;

namespace Business.Contract.Extension.Model.Issue
{
    public static class IssueFieldTemplateExtensions
    {
        /// <summary>
        /// A missing status means not editable, and a status without conditional editing means
        /// every field is editable. Under conditional editing, an empty editable-tag set or an
        /// untagged field means false before IntersectsOrIsEmpty is consulted. For example, status
        /// tags {X} with field tags {} gives false.
        /// </summary>
        public static bool CanBeEdited(this IIssueFieldTemplate issueFieldTemplate, IIssueStatus? issueStatus)
        {
            if (issueStatus == null) return false;
            if (!issueStatus.ConditionalEditing) return true;
            if (issueStatus.EditableIssueFieldTags.Count == 0) return false;
            if (issueFieldTemplate.Tags.Count == 0) return false;
            return issueStatus.EditableIssueFieldTags.IntersectsOrIsEmpty(issueFieldTemplate.Tags);
        }

        /// <summary>
        /// Unwraps the history's status; a null history leads to the false branch for a null
        /// status.
        /// </summary>
        public static bool CanBeEdited(this IIssueFieldTemplate issueFieldTemplate, IIssueStatusHistory? issueStatusHistory)
        {
            return issueFieldTemplate.CanBeEdited(issueStatusHistory?.IssueStatus);
        }

        /// <summary>
        /// Yields the trees formed by List templates; a non-List template shows up only when it is
        /// named as a parent in List metadata.
        /// </summary>
        public static IEnumerable<TreeNode<IIssueFieldTemplate>> BuildListFieldTrees(
            this IEnumerable<IIssueFieldTemplate> fieldTemplates
        )
        {
            // Duplicate or null Ids among the List templates make ToDictionary throw.
            Dictionary<string, IIssueFieldTemplate> listFieldTemplatesByTemplateId =
                fieldTemplates.Where(t => t.ContentType == IssueFieldTemplateContentType.List)
                              .ToDictionary(t => t.Id, t => t);

            // Maps parent Id to child List templates. Parentless templates, and those whose parent
            // Id is null, share the empty-string key.
            Dictionary<string, IEnumerable<IIssueFieldTemplate>> listFieldTemplatesByParentTemplateId =
                listFieldTemplatesByTemplateId.Values.GroupBy(t =>
                                      t.MetaData is IListFieldTemplateMetaData metaData
                                      && metaData.ParentIssueFieldTemplate != null
                                          ? metaData.ParentIssueFieldTemplate.Id ?? string.Empty
                                          : string.Empty)
                                  .ToDictionary(g => g.Key, g => (IEnumerable<IIssueFieldTemplate>)g.ToList());

            // One node per Id; both the recursive calls and the outer loop consult and fill this
            // dictionary.
            Dictionary<string, TreeNode<IIssueFieldTemplate>> nodesIndexedByFieldTemplateId = new();
            foreach (IIssueFieldTemplate issueFieldTemplate
                     in listFieldTemplatesByTemplateId.Values)
            {
                BuildNode(issueFieldTemplate, listFieldTemplatesByParentTemplateId, nodesIndexedByFieldTemplateId);
            }

            // Roots are taken after all templates are placed. With C whose parent is B, and B
            // whose parent is A, only A is returned, and it holds the chain A→B→C.
            return nodesIndexedByFieldTemplateId.Values.Where(n => n.IsRoot).ToList();
        }

        /// <summary>
        /// Returns the cached node for the template's Id if one exists. Otherwise it recurses up
        /// the parent chain, attaches this template under the parent's node and caches the result.
        /// </summary>
        private static TreeNode<IIssueFieldTemplate> BuildNode(
            IIssueFieldTemplate issueFieldTemplate,
            IDictionary<string, IEnumerable<IIssueFieldTemplate>> listFieldTemplatesByParentTemplateId,
            IDictionary<string, TreeNode<IIssueFieldTemplate>> nodesIndexedByFieldTemplateId)
        {
            // Stops the recursion and avoids building a second node when the Id was reached
            // earlier as a parent or in the loop.
            if (nodesIndexedByFieldTemplateId.TryGetValue(issueFieldTemplate?.Id ?? string.Empty,
                    out TreeNode<IIssueFieldTemplate>? existingTreeNode))
            {
                return existingTreeNode;
            }

            TreeNode<IIssueFieldTemplate>? rootNode = null;

            // Only metadata of the List type with a non-null parent leads to a parent link; every
            // other template becomes a parentless node.
            if (issueFieldTemplate.MetaData is IListFieldTemplateMetaData
                {
                    ParentIssueFieldTemplate: not null
                } listMetaData)
            {
                rootNode = BuildNode(listMetaData.ParentIssueFieldTemplate, listFieldTemplatesByParentTemplateId,
                    nodesIndexedByFieldTemplateId);
                AddNode(rootNode, nodesIndexedByFieldTemplateId);
                // The child node is created through the parent's AddChild, so it is already linked
                // when cached below.
                existingTreeNode = rootNode.AddChild(issueFieldTemplate);
            }
            else
            {
                // The parentless branch builds the node directly, with a null parent reference.
                existingTreeNode = new TreeNode<IIssueFieldTemplate>(rootNode)
                {
                    Data = issueFieldTemplate
                };
            }

            // Caches the new node by Id for later lookups and the final IsRoot filter.
            AddNode(existingTreeNode, nodesIndexedByFieldTemplateId);
            return existingTreeNode;
        }

        /// <summary>
        /// Adds only if the Id is absent, so the first node cached for an Id stays in place.
        /// </summary>
        private static void AddNode(TreeNode<IIssueFieldTemplate> node,
            IDictionary<string, TreeNode<IIssueFieldTemplate>> nodesIndexedByFieldTemplateId)
        {
            string key = node.Data.Id;
            if (nodesIndexedByFieldTemplateId.ContainsKey(key)) return;
            nodesIndexedByFieldTemplateId.Add(key, node);
        }

        /// <summary>
        /// Constant table: the first flag marks editable and the second computable. For example,
        /// Integer is (true, true), ReadOnlyInteger (false, true), Image (true, false) and
        /// ReadOnlyImage (false, false).
        /// </summary>
        public static FieldTemplateFunctionalAttributes GetFunctionalAttributes(
            this IIssueFieldTemplate fieldTemplate)
        {
            switch (fieldTemplate.ContentType)
            {
                case IssueFieldTemplateContentType.Checkbox:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.CreatedByTeam:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case IssueFieldTemplateContentType.CreatedByUser:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case IssueFieldTemplateContentType.CreatedDate:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case IssueFieldTemplateContentType.Date:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case IssueFieldTemplateContentType.DateTime:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case IssueFieldTemplateContentType.Decimal:
                    return new FieldTemplateFunctionalAttributes(true, true);

                case IssueFieldTemplateContentType.Image:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.Integer:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case IssueFieldTemplateContentType.Link:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.List:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.PassFailNa:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.ReadOnlyDate:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case IssueFieldTemplateContentType.ReadOnlyDateTime:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case IssueFieldTemplateContentType.ReadOnlyDecimal:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case IssueFieldTemplateContentType.ReadOnlyImage:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case IssueFieldTemplateContentType.ReadOnlyInteger:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case IssueFieldTemplateContentType.ReadOnlyText:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case IssueFieldTemplateContentType.ReadOnlyTime:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case IssueFieldTemplateContentType.Signature:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.TeamList:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case IssueFieldTemplateContentType.Text:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case IssueFieldTemplateContentType.Time:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case IssueFieldTemplateContentType.UserList:
                    return new FieldTemplateFunctionalAttributes(true, false);
                // Content types with no case of their own are treated as neither editable nor
                // computable.
                default:
                    return new FieldTemplateFunctionalAttributes(false, false);
            }
        }

        /// <summary>
        /// Read-only value pair; its default value has both flags false, the same as the fallback
        /// branch.
        /// </summary>
        public readonly struct FieldTemplateFunctionalAttributes
        {
            public FieldTemplateFunctionalAttributes(bool isEditable, bool isComputable)
            {
                IsEditable = isEditable;
                IsComputable = isComputable;
            }

            public bool IsEditable { get; }
            public bool IsComputable { get; }
        }
    }
}
