/*
 * Wraps each view created by an inner template or selector in a ViewCell, so it can be used where
 * cells are required. One wrapper is reused per inner template.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Core
{
    [ContentProperty(nameof(InnerDataTemplate))]
    public class ViewCellWrapperDataTemplateDecorator : DataTemplateSelector
    {
        public DataTemplate InnerDataTemplate { get; set; }

        /// <summary>
        /// Keyed by inner template instance; entries are never removed.
        /// </summary>
        private readonly Dictionary<DataTemplate, DataTemplate> _wrappedTemplates = new Dictionary<DataTemplate, DataTemplate>();

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if(InnerDataTemplate == null)
                return null;
            
            // One wrapping template is kept per selected inner template. An inner selector is
            // consulted at selection time.
            var selectedTemplate = InnerDataTemplate;
            if (InnerDataTemplate is DataTemplateSelector selector)
            {
                // A null result here makes the dictionary lookup below throw
                // ArgumentNullException.
                selectedTemplate = selector.SelectTemplate(item, container);
            }
            if (!_wrappedTemplates.TryGetValue(selectedTemplate, out var wrappedTemplate))
            {
                // selectedTemplate is captured, so each wrapper always builds from the inner
                // template it was cached for. Content that isn't a View leaves the cell's View
                // null.
                wrappedTemplate = new DataTemplate(() =>
                {
                    return new ViewCell
                    {
                        View = selectedTemplate.CreateContent() as View,
                    };
                });
                // Caching means the same inner template always yields the same wrapper instance.
                _wrappedTemplates[selectedTemplate] = wrappedTemplate;
            }
            return wrappedTemplate;
        }
    }
}
