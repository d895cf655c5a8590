/*
 * Builds one percentage-complete evaluator per form field content type by walking every value of
 * the content-type enum. Each value is mapped to one of three rules: a non-empty raw value, link
 * targets present, or an image value present. The rule is then wrapped in a generic adaptor keyed
 * by that content type, so a caller can pick the rule for a field by its type. Unknown is left out
 * and has no evaluator in the result.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Form.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Form
{
    internal class FormTypedItemFieldHistoryPercentageCompleteEvaluatorFactory
    {
        public IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate,
            FormFieldTemplateContentType, IFormFieldHistory>> CreateEvaluators()
        {
            var evaluators =
                new List<ITypedItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate,
                    FormFieldTemplateContentType, IFormFieldHistory>>();
            // Enumerating the enum instead of listing types means every defined value reaches the
            // switch, in order of the underlying values.
            foreach (var contentType in typeof(FormFieldTemplateContentType).GetEnumValues()
                .Cast<FormFieldTemplateContentType>())
            {
                IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory> evaluator = null;
                switch (contentType)
                {
                    // Each of these counts as complete once the field history holds any non-empty
                    // raw value, whatever the field's content.
                    case FormFieldTemplateContentType.Text:
                    case FormFieldTemplateContentType.RichText:
                    case FormFieldTemplateContentType.Integer:
                    case FormFieldTemplateContentType.Decimal:
                    case FormFieldTemplateContentType.Date:
                    case FormFieldTemplateContentType.Time:
                    case FormFieldTemplateContentType.Barcode:
                    case FormFieldTemplateContentType.Percentage:
                    case FormFieldTemplateContentType.QrCode:
                    case FormFieldTemplateContentType.Signature:
                    case FormFieldTemplateContentType.ReadOnlyText:
                    case FormFieldTemplateContentType.DocumentAdder:
                    case FormFieldTemplateContentType.FileAdder:
                    case FormFieldTemplateContentType.Document:
                    case FormFieldTemplateContentType.File:
                    case FormFieldTemplateContentType.KeyValueTable:
                    case FormFieldTemplateContentType.KeyValueAdder:
                    case FormFieldTemplateContentType.ProcessCancellationControl:
                    case FormFieldTemplateContentType.Instruction:
                    case FormFieldTemplateContentType.ConditionalMerge:
                    case FormFieldTemplateContentType.Location:
                    case FormFieldTemplateContentType.Checkbox:
                    case FormFieldTemplateContentType.List:
                    case FormFieldTemplateContentType.MultipleChoice:
                        evaluator = new NotEmptyFieldHistoryPercentageCompleteEvaluator();
                        break;
                    case FormFieldTemplateContentType.Link:
                        evaluator = new LinkFieldHistoryPercentageCompleteEvaluator();
                        break;
                    // Image, photo and dynamic page fields are judged by the image value on the
                    // history, not by the raw string.
                    case FormFieldTemplateContentType.Image:
                    case FormFieldTemplateContentType.Photo:
                    case FormFieldTemplateContentType.DynamicPage:
                        evaluator = new ImageBasedFieldHistoryPercentageCompleteEvaluator();
                        break;
                    // continue skips the Add below, so Unknown gets no adaptor in the list.
                    case FormFieldTemplateContentType.Unknown:
                        continue;
                }

                // A fresh evaluator instance is made for each content type, and each adaptor pairs
                // that type with its rule.
                evaluators.Add(
                    new GenericItemFieldHistoryPercentageCompleteEvaluatorAdaptor<
                        IFormFieldTemplate, FormFieldTemplateContentType, IFormFieldHistory>(contentType, evaluator));
            }

            return evaluators;
        }
    }
}
