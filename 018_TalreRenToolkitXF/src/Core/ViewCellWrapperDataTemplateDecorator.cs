using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Core
{
    /// <summary>
    /// Wraps the inner template's view in a ViewCell for lists that need cells. XAML content sets
    /// InnerDataTemplate.
    /// </summary>
    [ContentProperty(nameof(InnerDataTemplate))]
    public class ViewCellWrapperDataTemplateDecorator : DataTemplateSelector
    {
        public DataTemplate InnerDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if(InnerDataTemplate == null)
                return null;
            
            // A new template is built on every call. An inner selector is consulted when content
            // is created, not at selection time.
            return new DataTemplate(() =>
            {
                var selectedTemplate = InnerDataTemplate;
                if (InnerDataTemplate is DataTemplateSelector selector)
                {
                    selectedTemplate = selector.SelectTemplate(item, container);
                }
                // Content that is not a View leaves the cell's View null.
                return new ViewCell
                {
                    View = selectedTemplate.CreateContent() as View,
                };
            });
        }
    }
}
