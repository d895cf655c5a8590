/*
 * Builds the item template for category link types, where each item is a label showing an icon, a
 * title and a count badge inside a styled container view. The container style is looked up on the
 * page first and then in the application resources.
 */
using Presentation.ViewModel.LinkField.ViewEdit;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    public partial class ViewEditAllTypeLinkContentPage : BaseWithBannerContentPage<ViewEditAllTypeLinkViewModel>
    {
        private const string CategoryItemStyleKey = "ExpandableCollectionItemContainerView";

        private DataTemplate CreateCategoryLinkTypeTemplate()
        {
            // The factory runs once for each item the template creates, so every item gets its own
            // label, converter and container.
            return new DataTemplate(() =>
            {
                // ProvideValue is called with no service provider, which gives the converter for
                // use outside XAML.
                IMarkupExtension<IValueConverter> iconConverter = new IFontBasedIconToFontIconConverter();

                var label = new LabelWithIconAndBadge();
                label.SetBinding(LabelWithIconAndBadge.IconProperty,
                    new Binding(nameof(LinkTypeViewModel.Icon), converter: iconConverter.ProvideValue(null)));
                label.SetBinding(LabelWithIconAndBadge.TextProperty, nameof(LinkTypeViewModel.Title));
                // The Count value is shown as the badge text.
                label.SetBinding(LabelWithIconAndBadge.BadgeTextProperty, nameof(LinkTypeViewModel.Count));

                return new BaseContentView<CategoryLinkTypeViewModel>
                {
                    Style = FindStyle(CategoryItemStyleKey),
                    Content = label
                };
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources. The result is null when
        /// neither holds the key or the value found is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
