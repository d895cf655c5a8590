/*
 * Orders link field wrappers by delegating to an injected comparer of their link field templates,
 * so wrapper sorting follows whatever order that template comparer defines.
 */
using System.Collections.Generic;
using Common.Extension;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField
{
    public class LinkFieldWrapperComparer : IComparer<LinkFieldWrapper>
    {
        private readonly IComparer<ILinkFieldTemplate> _linkFieldTemplateComparer;

        public LinkFieldWrapperComparer(IComparer<ILinkFieldTemplate> linkFieldTemplateComparer)
        {
            // The template comparer is checked with AssertNotNull before it is stored.
            linkFieldTemplateComparer.AssertNotNull(nameof(linkFieldTemplateComparer));
            _linkFieldTemplateComparer = linkFieldTemplateComparer;
        }
        
        public int Compare(LinkFieldWrapper? x, LinkFieldWrapper? y)
        {
            // Only the templates are compared, so two wrappers whose templates compare as equal
            // give 0.
            return _linkFieldTemplateComparer.Compare(x.LinkFieldTemplate, y.LinkFieldTemplate);
        }
    }
}
