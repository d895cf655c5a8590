/*
 * Wraps each form field template in an adapter that presents it as a link-field template, with the
 * template's Property as the title and its metadata as link-format metadata.
 */
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Converter;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Form
{
    public partial class FormLinkFieldTemplateConverter : IConverter<IFormFieldTemplate, ILinkFieldTemplate<IFormFieldTemplate>>
    {
        public ILinkFieldTemplate<IFormFieldTemplate> Convert(IFormFieldTemplate template)
        {
            return new LinkFieldTemplateAdapter(template);
        }

        private partial class LinkFieldTemplateAdapter : ILinkFieldTemplate<IFormFieldTemplate>
        {
            private readonly IFormFieldTemplate _formFieldTemplate;

            public LinkFieldTemplateAdapter(IFormFieldTemplate formFieldTemplate)
            {
                _formFieldTemplate = formFieldTemplate;
                // A soft cast: metadata of any other type leaves Meta null instead of throwing.
                Meta = formFieldTemplate.MetaData as ILinkFormatProviderFieldTemplateMetaData;
            }

            /// <summary>
            /// Read through on each access, unlike Meta, which is fixed at construction.
            /// </summary>
            public string Title => _formFieldTemplate.Property;
            public IFormFieldTemplate Template => _formFieldTemplate;
            public ILinkFormatProviderFieldTemplateMetaData Meta { get; }
        }
    }
}
