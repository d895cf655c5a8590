/*
 * Turns a form field template, looked up in the context, into a search filter FieldTemplate bound
 * to IForm. The field type comes from the injected converter. Preset data is added only for list
 * fields that are found in one of the list field trees built from all of the context's templates.
 * Static values are added only for templates with more than one field box.
 */
using System.Linq;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form;
using Common.Collection;
using Common.Contract.Converter;
using Common.Extension.Collection;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;




namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form
{
    public class FormFieldTemplateConverter : IConverter<FormFieldTemplateContext, FieldTemplate>
    {
        private readonly IConverter<IFormFieldTemplate, FieldType> _formFieldTemplateFieldTypeConverter;




        public FormFieldTemplateConverter(
            IConverter<IFormFieldTemplate, FieldType> formFieldTemplateFieldTypeConverter)
        {
            formFieldTemplateFieldTypeConverter.AssertNotNull(nameof(formFieldTemplateFieldTypeConverter));
            _formFieldTemplateFieldTypeConverter = formFieldTemplateFieldTypeConverter;
        }




        public FieldTemplate Convert(FormFieldTemplateContext formFieldTemplateContext)
        {
            IFormFieldTemplate formFieldTemplate = formFieldTemplateContext.FormFieldTemplate;
            formFieldTemplate.AssertNotNull(nameof(formFieldTemplate));

            // Preset information for (sub-)list fields
            PresetInfo? presetInfo = null;
            // The && short-circuits, so the tree lookup, and with it the use of
            // AllFormFieldTemplates, only runs for list metadata. A null result fails the pattern
            // and leaves presetInfo null.
            if (formFieldTemplate.MetaData is IListFieldTemplateMetaData
                && GetListFieldTree(formFieldTemplateContext) is TreeNode<IFormFieldTemplate> listFieldTree)
            {
                // The preset id is read from the root of the matched tree, not from the matched
                // node. The null-forgiving operator lets a missing preset pass through as a null
                // id.
                string presetId = (listFieldTree.GetRoot().Data.MetaData as IListFieldTemplateMetaData)?.Preset?.Id!;
                if (listFieldTree.Children.Any())
                {
                    // A sub-list still has children
                    int maxDepth = listFieldTree.Level + 1;
                    // A node with Level 1 that has children gets a max depth of 2. A node without
                    // children gets int.MaxValue instead.
                    presetInfo = new PresetInfo(presetId, maxDepth);
                }
                else
                {
                    // This list field does not have children
                    presetInfo = new PresetInfo(presetId, int.MaxValue);
                }
            }

            StaticValues? staticValues = null;
            // With zero or one field box, staticValues stays null.
            if (formFieldTemplate.FieldBoxes.Count > 1)
            {
                // This is a multi field checkbox, the different options should be populated by the static value information in the field template.
                // Namely, the FieldTemplateFieldBox instances contain attribute information which needs to be assigned to the different options that
                // are shown in the UI
                staticValues = new StaticValues(
                    formFieldTemplate.FieldBoxes.Select(fb => fb.Attributes?.Value)
                    .Where(x => x != null));
            }

            FieldType fieldType = _formFieldTemplateFieldTypeConverter.Convert(formFieldTemplate);
            return new FieldTemplate(fieldType, formFieldTemplate.Id, formFieldTemplate.VersionReference, formFieldTemplate.Property, typeof(IForm), presetInfo, staticValues);
        }




        private TreeNode<IFormFieldTemplate> GetListFieldTree(FormFieldTemplateContext formFieldTemplateContext)
        {
            IFormFieldTemplate formFieldTemplate = formFieldTemplateContext.FormFieldTemplate;
            // Trees are searched in order, and the first node whose Id matches is returned.
            foreach (TreeNode<IFormFieldTemplate> listFieldTemplateTree in formFieldTemplateContext.AllFormFieldTemplates!.BuildListFieldTrees().ToList())
            {
                TreeNode<IFormFieldTemplate>? node = listFieldTemplateTree
                    .FindTreeNode(t => t.Data.Id == formFieldTemplate.Id);
                if (node != null)
                {
                    return node;
                }
            }

            // Null here tells Convert to skip the preset information.
            return null;
        }
    }
}
