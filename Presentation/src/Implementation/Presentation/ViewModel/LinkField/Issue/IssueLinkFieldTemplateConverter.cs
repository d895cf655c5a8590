/*
 * Each conversion wraps the given issue field template in a private adapter that exposes it
 * through the link field template interface, reading the title from the template on every access
 * but taking the metadata once when the adapter is built.
 */
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Issue
{
    /// <summary>
    /// Presents an issue field template as a link field template, using the template's Property as
    /// the title.
    /// </summary>
    public class IssueLinkFieldTemplateConverter : IConverter<IIssueFieldTemplate, ILinkFieldTemplate<IIssueFieldTemplate>>
    {
        /// <summary>
        /// Each call returns a new adapter, so two conversions of the same template give distinct
        /// objects.
        /// </summary>
        public ILinkFieldTemplate<IIssueFieldTemplate> Convert(IIssueFieldTemplate template) => new LinkFieldTemplateAdapter(template);

        private class LinkFieldTemplateAdapter : ILinkFieldTemplate<IIssueFieldTemplate>
        {
            private readonly IIssueFieldTemplate _issueFieldTemplate;

            public LinkFieldTemplateAdapter(IIssueFieldTemplate issueFieldTemplate)
            {
                _issueFieldTemplate = issueFieldTemplate;
                // Meta is null when the template's metadata is not link format metadata.
                Meta = issueFieldTemplate.MetaData as ILinkFormatProviderFieldTemplateMetaData;
            }

            public string Title => _issueFieldTemplate.Property;

            public IIssueFieldTemplate Template => _issueFieldTemplate;

            public ILinkFormatProviderFieldTemplateMetaData Meta { get; }
        }
    }
}
