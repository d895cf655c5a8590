/*
 * Builds, in code, the item template for the list of subcategory link types. Each item is a styled
 * container showing an icon, title and count badge, and tapping it runs the page view model's
 * ShowLinkTypeCommand with that item. The container style is looked up in the page's resources
 * first, then in the application's.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// Every read of this property returns a new DataTemplate.
        /// </summary>
        DataTemplate template => new DataTemplate(CreateLinkTypeItem);

        BaseContentView<SubcategoryLinkTypeViewModel> CreateLinkTypeItem()
        {
            var item = new BaseContentView<SubcategoryLinkTypeViewModel>
            {
                Style = (Style)FindStaticResource("ExpandableCollectionItemContainerView")
            };

            var tap = new TapGestureRecognizer();
            // The source is the page itself, so the command comes from the page's view model
            // rather than from the item's binding context.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.ShowLinkTypeCommand", source: this));
            // The "." path passes the item's whole binding context as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            item.GestureRecognizers.Add(tap);

            var label = new LabelWithIconAndBadge();
            label.SetBinding(LabelWithIconAndBadge.IconProperty, new Binding("Icon", converter: new IFontBasedIconToFontIconConverter()));
            label.SetBinding(LabelWithIconAndBadge.TextProperty, new Binding("Title"));
            label.SetBinding(LabelWithIconAndBadge.BadgeTextProperty, new Binding("Count"));
            item.Content = label;

            return item;
        }

        object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // If neither dictionary has the key, building an item throws.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
