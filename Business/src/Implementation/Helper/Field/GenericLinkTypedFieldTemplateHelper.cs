/*
 * Writes a link field as a count of its links, in a shape the template chooses; reading is
 * inherited from the text helper. The value must be link history metadata and the template
 * metadata must carry a link format, or an exception is thrown. Issue, process and document ids
 * are all counted, and a missing id list counts as empty.
 */
using Business.Contract.Model;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Service.Process;
using Common.Extension;
using System;
using System.Linq;

namespace Business.Implementation.Helper.Field
{
    internal class GenericLinkTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData> : GenericTextTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private readonly Func<TFieldTemplate, TFieldTemplateMetaData> _templateMetaDataSelector;

        public GenericLinkTypedFieldTemplateHelper(
            TContentType handlingFieldContentType,
            Func<TFieldTemplate, TFieldTemplateMetaData> templateMetaDataSelector
        )
            : base(handlingFieldContentType)
        {
            templateMetaDataSelector.AssertNotNull(nameof(templateMetaDataSelector));

            _templateMetaDataSelector = templateMetaDataSelector;
        }

        public override string SerializeFieldHistoryValue<TValue>(
            TFieldTemplate fieldTemplate,
            TValue value
        )
        {
            // A null value fails this pattern as well and throws.
            if (!(value is ILinkFieldHistoryMetaData linkFieldHistoryMetaData))
            {
                throw new Exception($"The value should be of type {typeof(ILinkFieldHistoryMetaData)}");
            }

            if (!(_templateMetaDataSelector(fieldTemplate) is ILinkFormatProviderFieldTemplateMetaData linkFormatProviderFieldTemplateMetaData))
            {
                throw new Exception($"The field template meta should be of type {typeof(ILinkFormatProviderFieldTemplateMetaData)}");
            }

            var issueIds = linkFieldHistoryMetaData.IssueIds ?? Enumerable.Empty<string>();
            var processIds = linkFieldHistoryMetaData.ProcessIds ?? Enumerable.Empty<string>();
            var documentIds = linkFieldHistoryMetaData.DocumentIds ?? Enumerable.Empty<string>();

            var linkCount = issueIds.Concat(processIds).Concat(documentIds).Count();

            // No links gives an empty string, whatever the format.
            if (linkCount == 0)
                return string.Empty;

            var format = linkFormatProviderFieldTemplateMetaData.LinkFormat;

            switch (format)
            {
                // Combined writes the total. For example, 2 issues, 1 process and 3 documents give
                // "6".
                case LinkFormat.Combined:
                    return linkCount.ToString();
                case LinkFormat.Separate:
                    // Separate writes items (issues plus processes) and documents, each only when
                    // its template flag is set. With both flags the same example gives "3 · 3",
                    // with only the documents flag "3", and with neither flag an empty string.
                    return string.Join(
                        " · ",
                        new[]
                        {
                            (linkFormatProviderFieldTemplateMetaData.HasItems, issueIds.Count() + processIds.Count()),
                            (linkFormatProviderFieldTemplateMetaData.HasDocuments, documentIds.Count())
                        }.Where(t => t.Item1).Select(t => t.Item2.ToString())
                    );
                case LinkFormat.Blank:
                    return string.Empty;
                default:
                    // Any format not listed writes nothing, as Blank does.
                    return string.Empty;
            }
        }
    }
}
