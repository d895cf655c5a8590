/*
 * Derives editing and computing rules for form field templates and assembles List-type templates
 * into parent/child trees. CanBeEdited checks a template's tags against a form status, or against
 * the status held by a history entry. BuildListFieldTrees indexes the List templates by Id.
 * BuildNode then recursively creates each parent before attaching the child, sharing one Id-keyed
 * dictionary so each Id gets a single node. GetFunctionalAttributes maps each content type to a
 * fixed pair of flags held in a small read-only struct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Common.Collection;
using Common.Extension;

namespace Business.Contract.Extension.Model.Form
{
    public static class FormFieldTemplateExtensions
    {
        /// <summary>
        /// The checks run in order. No status denies editing, and a status without conditional
        /// editing allows every field. Otherwise both the status's editable tags and the field's
        /// tags must be non-empty before the tag comparison runs. For example, conditional editing
        /// with editable tags {A} and a field with no tags returns false.
        /// </summary>
        public static bool CanBeEdited(this IFormFieldTemplate formFieldTemplate, IFormStatus? formStatus)
        {
            if (formStatus == null) return false;
            if (!formStatus.ConditionalEditing) return true;
            if (formStatus.EditableFormFieldTags.Count == 0) return false;
            if (formFieldTemplate.Tags.Count == 0) return false;
            return formStatus.EditableFormFieldTags.IntersectsOrIsEmpty(formFieldTemplate.Tags);
        }

        /// <summary>
        /// A null history gives a null status, which the overload above turns into false.
        /// </summary>
        public static bool CanBeEdited(this IFormFieldTemplate formFieldTemplate, IFormStatusHistory? formStatusHistory)
        {
            return formFieldTemplate.CanBeEdited(formStatusHistory?.FormStatus);
        }

        /// <summary>
        /// Returns the nodes that stay roots once every List template is placed. Templates of other
        /// content types appear only when List metadata names them as a parent.
        /// </summary>
        public static IEnumerable<TreeNode<IFormFieldTemplate>> BuildListFieldTrees(
            this IEnumerable<IFormFieldTemplate> fieldTemplates
        )
        {
            // ToDictionary throws ArgumentException if two List templates share an Id, and
            // ArgumentNullException for a null Id.
            Dictionary<string, IFormFieldTemplate> listFieldTemplatesByTemplateId =
                fieldTemplates.Where(t => t.ContentType == FormFieldTemplateContentType.List)
                              .ToDictionary(t => t.Id, t => t);

            // Groups List templates by parent Id. The empty string is the key for templates with
            // no parent, or with a parent whose Id is null.
            Dictionary<string, IEnumerable<IFormFieldTemplate>> listFieldTemplatesByParentTemplateId =
                listFieldTemplatesByTemplateId.Values.GroupBy(t => t.MetaData is IListFieldTemplateMetaData metaData
                                                                   && metaData.ParentFormFieldTemplate != null
                                                    ? metaData.ParentFormFieldTemplate.Id ?? string.Empty
                                                    : string.Empty)
                                  .ToDictionary(g => g.Key, g => (IEnumerable<IFormFieldTemplate>)g.ToList());

            // Cache filled by BuildNode and AddNode. Once an Id is present its node is reused, so
            // a parent reached from several children is created only once.
            Dictionary<string, TreeNode<IFormFieldTemplate>> nodesIndexedByFieldTemplateId = new();
            foreach (IFormFieldTemplate formFieldTemplate
                     in listFieldTemplatesByTemplateId.Values)
            {
                BuildNode(formFieldTemplate, listFieldTemplatesByParentTemplateId, nodesIndexedByFieldTemplateId);
            }

            // Example: A with no parent and B with parent A give one root A with child B, in
            // either iteration order. B's call builds A first, and A's own call then hits the
            // cache.
            return nodesIndexedByFieldTemplateId.Values.Where(n => n.IsRoot).ToList();
        }

        /// <summary>
        /// Recursive, memoized builder: returns the cached node for the template's Id, and
        /// otherwise builds the parent chain first so the child can hang under an existing node.
        /// </summary>
        private static TreeNode<IFormFieldTemplate> BuildNode(
            IFormFieldTemplate formFieldTemplate,
            IDictionary<string, IEnumerable<IFormFieldTemplate>> listFieldTemplatesByParentTemplateId,
            IDictionary<string, TreeNode<IFormFieldTemplate>> nodesIndexedByFieldTemplateId)
        {
            // On a cache hit, returns the node already built for this Id, including one created
            // earlier as another template's parent.
            if (nodesIndexedByFieldTemplateId.TryGetValue(formFieldTemplate?.Id ?? string.Empty,
                    out TreeNode<IFormFieldTemplate>? existingTreeNode))
            {
                return existingTreeNode;
            }

            TreeNode<IFormFieldTemplate>? rootNode = null;

            // The parent comes from the metadata object itself, not from the filtered List set, so
            // it may be of any content type.
            if (formFieldTemplate.MetaData is IListFieldTemplateMetaData
                {
                    ParentFormFieldTemplate: not null
                } listMetaData)
            {
                rootNode = BuildNode(listMetaData.ParentFormFieldTemplate, listFieldTemplatesByParentTemplateId,
                    nodesIndexedByFieldTemplateId);
                AddNode(rootNode, nodesIndexedByFieldTemplateId);
                // AddChild on the parent produces the child's node, so the link exists before the
                // child is registered.
                existingTreeNode = rootNode.AddChild(formFieldTemplate);
            }
            else
            {
                // A template without a parent becomes a node built with a null parent.
                existingTreeNode = new TreeNode<IFormFieldTemplate>(rootNode)
                {
                    Data = formFieldTemplate
                };
            }

            // Registers the node under the template Id so later lookups and the final root filter
            // see it.
            AddNode(existingTreeNode, nodesIndexedByFieldTemplateId);
            return existingTreeNode;
        }

        /// <summary>
        /// Keeps the first node stored for an Id and ignores later ones, so registering the same
        /// node twice has no effect.
        /// </summary>
        private static void AddNode(TreeNode<IFormFieldTemplate> node,
            IDictionary<string, TreeNode<IFormFieldTemplate>> nodesIndexedByFieldTemplateId)
        {
            string key = node.Data.Id;
            if (nodesIndexedByFieldTemplateId.ContainsKey(key)) return;
            nodesIndexedByFieldTemplateId.Add(key, node);
        }

        /// <summary>
        /// Fixed lookup from content type to (IsEditable, IsComputable). For example, Text gives
        /// (true, true), ReadOnlyText (false, true), Signature (true, false) and CreatedDate
        /// (false, false).
        /// </summary>
        public static FieldTemplateFunctionalAttributes GetFunctionalAttributes(
            this IFormFieldTemplate fieldTemplate)
        {
            switch (fieldTemplate.ContentType)
            {
                case FormFieldTemplateContentType.Checkbox:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.CreatedByTeam:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.CreatedByUser:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.CreatedDate:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.Date:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case FormFieldTemplateContentType.DateTime:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case FormFieldTemplateContentType.Decimal:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case FormFieldTemplateContentType.Drawing:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.ExternalReference:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.Image:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.Integer:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case FormFieldTemplateContentType.Link:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.List:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.Location:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.PassFailNa:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.ProcessClientId:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.ReadOnlyDate:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case FormFieldTemplateContentType.ReadOnlyDateTime:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case FormFieldTemplateContentType.ReadOnlyDecimal:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case FormFieldTemplateContentType.ReadOnlyImage:
                    return new FieldTemplateFunctionalAttributes(false, false);
                case FormFieldTemplateContentType.ReadOnlyInteger:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case FormFieldTemplateContentType.ReadOnlyText:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case FormFieldTemplateContentType.ReadOnlyTime:
                    return new FieldTemplateFunctionalAttributes(false, true);
                case FormFieldTemplateContentType.Signature:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.TeamList:
                    return new FieldTemplateFunctionalAttributes(true, false);
                case FormFieldTemplateContentType.Text:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case FormFieldTemplateContentType.Time:
                    return new FieldTemplateFunctionalAttributes(true, true);
                case FormFieldTemplateContentType.UserList:
                    return new FieldTemplateFunctionalAttributes(true, false);
                // Any content type without a case of its own gets neither flag.
                default:
                    return new FieldTemplateFunctionalAttributes(false, false);
            }
        }

        /// <summary>
        /// Immutable pair of flags. default(FieldTemplateFunctionalAttributes) matches the fallback
        /// case, with both flags false.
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
